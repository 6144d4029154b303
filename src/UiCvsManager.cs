/*
 * Switches between child canvases by name so that only one is active. Start shows a banner ad,
 * registers this manager with UIBaseManager, and opens the UI that UIBaseManager reports as
 * topmost. A name with no matching child leaves the current UI untouched.
 */
using UnityEngine;

public class UiCvsManager : MonoBehaviour
{

    private static UiCvsManager instance;

    private Canvas curUi;
    void Start()
    {
        //回到主界面加载横幅广告
        Android_Unity_Ads.HengFuShow(0);
        UIBaseManager.SetCvsManager(this);
        GotoUi(UIBaseManager.GetTopUiName());
    }

    public void GotoUi(string uiName)
    {
        Transform uiTransform = transform.Find(uiName);
        GameObject goObj = uiTransform != null ? uiTransform.gameObject : null;
        if (goObj != null)
        {
            if (curUi != null)
            {
                curUi.gameObject.SetActive(false);
            }
            goObj.SetActive(true);
            curUi = goObj.GetComponent<Canvas>();

        }
    }
}
