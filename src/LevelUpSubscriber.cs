/*
 * On a level-up check, looks up the equipment awarded for the current level and opens the
 * give-away border under cvsParent to show it. It then plays the unlock sound after 0.5 s and ends
 * the levup event.
 */
using UnityEngine;

public class LevPushData { public int lev; public int equipId;}

public class LevelUpSubscriber : GameEventSubscriber {

    public Canvas cvsParent;
    /// <summary>
    /// Nothing happens at notice time; all the work is done in the check.
    /// </summary>
    public override void DealWithEventWhenNotice(){

    }

    public override void DealWithEventWhenCheck()
    { 
        
        LevPushData pushData = EquipDataManager.GetEquipLevPushData(GameDataManager.lev);
        int equipId = pushData.equipId;

        EquipData equipData = EquipDataManager.GetEquipData(equipId);

        //show get gift ui

        GameObject go =  UIBaseManager.PushNewBorder("btmGiveAway",cvsParent.transform,BorderShowMode.scaleUp);

        go.GetComponent<GiveGiftBorder>().equipId = equipData.id;

        go.GetComponent<GiveGiftBorder>().SetContent();

        StartCoroutine(MusicManager.PlaySoundWithEvent(0.5f,SoundEvent.unlock));

        GameEventManager.OverEvent(GameEventType.levup);
    }

}
