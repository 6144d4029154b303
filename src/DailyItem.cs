/*
 * A panel row that forwards a reward click with its panel position to DailyUi; isReceiving blocks
 * a second collect from the same row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyItem : MonoBehaviour {
    /// <summary>
    /// Holds whichever row woke last.
    /// </summary>
    public static DailyItem m_DailyItem = null;
	public int index;
	public bool isReceiving;
	public DailyUi dailyUi;

	public void Awake(){
        m_DailyItem = this;
	}

	public void ClickBtnReceive(){
		if (isReceiving) {
			return;
		}
		MusicManager.PlaySoundWithEvent (SoundEvent.compeleteOnmeMission);
		isReceiving = true;
		dailyUi.ClickBtnReceive (index);
	}

    public void click() {
        dailyUi.ClickBtnReceive(index);
        Android_Unity_Ads.m_Android_Unity_Ads.TDstatisticsStart(null, null, null,"1");
        Debug.Log("成就");
    }
}
