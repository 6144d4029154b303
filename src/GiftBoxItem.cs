/*
 * One gift row that holds its list index and gift type, and forwards receive clicks to GiftBoxUi.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GiftBoxItem : MonoBehaviour {
	public int index;
	public GiftType type;
	public GiftBoxUi gifBoxUi;

	public void SetGiftUi(GiftBoxUi gifUi,int idx)
	{
		gifBoxUi = gifUi;
		index = idx;
	}

	public void ClickBtnReceive()
	{
		gifBoxUi.ClickBtnReceiveGift(index,type);
	}
}
