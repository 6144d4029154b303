/*
 * When the event check reaches it, opens the equipment shop's threshold guide and marks that event
 * type over.
 */
using UnityEngine;

public class TresholdGuidSubscriber : GameEventSubscriber {
    public EquipShopUiManager equipShopUi;

    public override void DealWithEventWhenCheck()
    {
        equipShopUi.ThresholdGuidEvent();
        GameEventManager.OverEvent(GameEventType.ThresholdGuid);
    }
}
