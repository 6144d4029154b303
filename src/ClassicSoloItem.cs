/*
 * Forwards a card's item, rules and back button clicks to the ClassicSleceUI that LoadItem assigns
 * through SetSelectUi right after creating the card.
 */
using UnityEngine;

public class ClassicSoloItem : MonoBehaviour {

    private ClassicSleceUI classicSlecetUI;

    public void SetSelectUi( ClassicSleceUI selectUi ) {
        classicSlecetUI = selectUi;
    }

    public void ClickItemBtn() {
        classicSlecetUI.ClickItemBtn();
    }

    public void ClickRulesBtn() {
        classicSlecetUI.ClickRulesBtn();
    }

    public void ClickBackBtn() {
        classicSlecetUI.ClickBackBtn();
    }

}
