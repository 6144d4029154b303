/*
 * Handles a click on one equip shop list entry. It shows the "shipin"-tagged object only for
 * indexes up to 19, then has the shop UI select and show that index.
 */
using UnityEngine;

public class EquipItem: MonoBehaviour {
	private GameObject shipin;
	public int index;
	private EquipShopUiManager equipShopUi;

	void Start() {
		shipin = GameObject.FindGameObjectWithTag ("shipin");
	}

	public void SetEquipShopUI(EquipShopUiManager shopUi) {
		equipShopUi = shopUi;
	}

	public void ClickBtnItem() {
		// Clicking the entry that is already selected does nothing.
		if (equipShopUi.index == index) {
			return;
		}
		if (index > 19) {
			shipin.SetActive (false);
		} else {
			shipin.SetActive (true);
		}
		equipShopUi.SelectItem (index);
        equipShopUi.index = index;
		equipShopUi.ShowSpecEquip ();
	}
}
