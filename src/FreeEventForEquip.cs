/*
 * A FreeWayForEquip border that fills its txtDesc child with the equip's unlock description.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeEventForEquip : FreeWayForEquip {

	public FreeEventForEquip(){}

	protected override void SetDiffrentInf (EquipData equipData)
	{
		Text txtDesc = transform.Find("txtDesc").GetComponent<Text>();

		txtDesc.text = EquipDataManager.GetDescForUnlock (equipData, false);
	}

}
