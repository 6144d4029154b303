/*
 * Pages through a list of equipment ids in the inherited equipment preview, hiding the prev and
 * next buttons at the ends of the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GiftEquipPreview : TryEquipPush {
	public Button btnPrev;
	public Button btnNext;
	private List<int> equipIds;
	private int curIndex;

	public void InitContent(List<int> equips)
	{
		equipIds = equips;
		curIndex = 0;
		btnPrev.gameObject.SetActive (false);
		if (equips.Count == 1) {
			btnNext.gameObject.SetActive (false);
		}
		equipType = EquipDataManager.GetEquipData (equips [curIndex]).type;
		LoadEquipInfo (equipType);
	}

	/// <summary>
	/// Ignores type and loads the equipment at curIndex, so LoadEquipInfo shows the selected id.
	/// </summary>
	protected override void GetEquip (EquipType type)
	{
		equipData = EquipDataManager.GetEquipData (equipIds[curIndex]);
	}

	public void ClickBtnPrev()
	{
		curIndex--;
		if (curIndex <= 0) {
			curIndex = 0;
			btnPrev.gameObject.SetActive (false);
		}
		btnNext.gameObject.SetActive (true);
		equipType = EquipDataManager.GetEquipData (equipIds[curIndex]).type;
		LoadEquipInfo (equipType);
	}

	public void ClickBtnNext()
	{
		curIndex++;
		// Clamped to the last index; with 3 ids, moving to index 2 hides Next.
		if (curIndex >= equipIds.Count - 1) {
			curIndex = equipIds.Count - 1;
			btnNext.gameObject.SetActive (false);
		}
		btnPrev.gameObject.SetActive (true);
		equipType = EquipDataManager.GetEquipData (equipIds[curIndex]).type;
		LoadEquipInfo (equipType);
	}

	public override void ClickBtnClose()
	{
		// isClose stops repeated clicks from removing the popup more than once.
		if (isClose) {
			return;
		}
		isClose = true;
		MusicManager.PlaySoundWithEvent (SoundEvent.clickBtn);
		UIBaseManager.PopRemoveBorder ();
	}
}
