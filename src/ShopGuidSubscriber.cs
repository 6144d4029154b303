/// <summary>
/// On its event check, runs the equipment shop guide and then marks the ShopGuid event as over.
/// </summary>
public class ShopGuidSubscriber : GameEventSubscriber
{
    public EquipShopUiManager equipShopUi;
    public override void DealWithEventWhenCheck()
    {
        equipShopUi.EquipShopGuidEvent();
        GameEventManager.OverEvent(GameEventType.ShopGuid);
    }
}
