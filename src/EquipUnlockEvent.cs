/*
 * Shows the free-unlock border for a newly unlocked equip that matches a given unlock condition,
 * then drops that equip from EquipDataManager's pending new-unlock list, one equip per call.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipUnlockEvent : MonoBehaviour
{

	public EquipUnlockEvent(){}

	/// <summary>
	/// Returns true only when a pending equip with this condition was found and consumed; the first
	/// match in list order wins.
	/// </summary>
	public bool CheckNewEquipUnlock (EquipUnlockCond cond) {
		int count = EquipDataManager.GetNewUnlockEquipsCount ();
		if (EquipDataManager.GetNewUnlockEquipsCount () == 0)
			return false;
	
		bool hasEquip = false;
		EquipData equip = null;
		for (int i = 0; i < count; i++) {
			equip = EquipDataManager.GetNewUnlockEquip(i);
			if(equip.unlockCond == cond){
				hasEquip=true;
				break;
			}
		}

		if (!hasEquip)
			return false;
		
		PushUnlock (equip);
		EquipDataManager.RemoveNewUnlockEquips (equip.id);
		
		return true;
	}
	
	protected void PushUnlock(EquipData equipData){
		string borderName = EquipDataManager.GetFreeUnlockBorderName (equipData.unlockCond);
		if (borderName != string.Empty) {
			GameObject unlockBorder = UIBaseManager.PushNewBorder (borderName, transform.parent, BorderShowMode.scaleUp, null);
			FreeWayForEquip freeUnlock = unlockBorder.GetComponent<FreeWayForEquip> ();
			freeUnlock.InitEquipInfoFinish (equipData.id);
		}
		
	}
}
