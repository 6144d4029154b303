/*
 * Claim button for one achievement row: it plays a sound and passes its index to AchieveUi, and
 * isReceiving blocks repeat clicks while set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveItem : MonoBehaviour 
{
	public int index;
	public bool isReceiving = false;
	public AchieveUi achieveUi;	
	public void ClickBtnReceive()
	{
		if(isReceiving)
		{
			return;
		}
        MusicManager.PlaySoundWithEvent(SoundEvent.compeleteOnmeMission, -1);
        isReceiving = true;
		achieveUi.ClickBtnReceive(index);
	}
}
