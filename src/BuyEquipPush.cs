/*
 * The "buy this equipment" offer that the training, classic and mission select screens push once the
 * trial of the recommended bow is over: its buy button buys the recommended equipment through the
 * same path as the equipment shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyEquipPush : EquipPush {
	public Button btnBuy;

	public override bool CheckPush()
	{
		if (CDManager.IsNeedPushBuyEquip(EquipType.bow) && CDManager.CanPushEquip())
		{
			PushEquip(EquipType.bow);
			UIBaseManager.HideParticles(true);
			return true;
		}
		return false;
	}

	protected override void PushEquip(EquipType type)
	{
		equipType = type;
		LoadEquipInfo(equipType);
		if (palMask != null)
		{
			palMask.SetActive(true);
		}
		UIBaseManager.PushBorder("palPushBuyEquip", BorderShowMode.scaleUp);
		CDManager.RefreshPushEquipType();
		UmengTrack.Track(UmengTrack.TRACK_ID.tryEquip, 0, "buyopen", equipData.umengID, 0, 0);
	}

	public void ClickBtnBuyBegin()
	{
		UIBaseManager.MakeBtnScale(btnBuy, true);
	}

	public void ClickBtnBuyCancel()
	{
		UIBaseManager.MakeBtnScale(btnBuy, false);
	}

	public void ClickBtnBuy()
	{
		MusicManager.PlaySoundWithEvent(SoundEvent.clickBtn);
		if (EquipShopUiManager.BuyEquip(equipData.id))
		{
			MusicManager.PlaySoundWithEvent(SoundEvent.sale, -1);
			CloseBorder();
		}
	}
}
