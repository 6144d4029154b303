/*
 * A FreeWayForEquip border that shows the unlock description, and whose two play buttons remove
 * the border and open classic or rush.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeMultIForEquip : FreeWayForEquip {

	public FreeMultIForEquip(){}
	
	protected override void SetDiffrentInf (EquipData equipData)
	{
		Text txtDesc = transform.Find("txtDesc").GetComponent<Text>();
		txtDesc.text = EquipDataManager.GetDescForUnlock (equipData, false);
	}
	
	public override void ClickBtnPlay1 ()
	{
		// The click sound plays before the isPlay check, so it sounds even on ignored repeat taps;
		// the latch is set here and ReleasePlay is started right after.
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
		if (isPlay)
			return;
		isPlay = true;
		
		StartCoroutine (ReleasePlay ());
		
		EquipData equip = EquipDataManager.GetEquipData (equipId);
		
		UIBaseManager.PopRemoveBorder ();
		GotoPlayClassic ();
	}
	
	public override void ClickBtnPlay2 ()
	{
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn, -1);
		if (isPlay)
			return;
		isPlay = true;
		
		StartCoroutine (ReleasePlay ());
		
		EquipData equip = EquipDataManager.GetEquipData (equipId);
		
		UIBaseManager.PopRemoveBorder ();
		GotoPlayRush ();
	}

}
