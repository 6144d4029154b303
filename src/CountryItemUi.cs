/*
 * Shows one country flag in the country picker and marks it when it is the player's current
 * country. A click on a different flag removes the old mark through the parent CountrySetUi,
 * stores the new country and refreshes the top bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountryItemUi : MonoBehaviour
{
    int index;
    CountrySetUi countrySetUi;

    public void SetContent(int idx, CountrySetUi parent)
    {
        index = idx;
        countrySetUi = parent;
        string countryName = "country/" + CountryManager.GetCountryPath(index);
        string picPath = UIBaseManager.GetUiSpritePath(countryName);
        transform.GetComponent<Image>().sprite = Resources.Load(picPath, typeof(Sprite)) as Sprite;
        // The "select" child is the highlight, shown only for the currently stored country.
        if (index == CountryManager.selectIndex)
        {
            transform.Find("select").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("select").gameObject.SetActive(false);
        }
    }

    public void ClickItem()
    {
        MusicManager.PlaySoundWithEvent(SoundEvent.clickItem, -1);
        // The order matters here. CancelLastSelect finds the old highlight by
        // CountryManager.selectIndex, so it must run before SetPlayerCountry changes that index.
        if (index != CountryManager.selectIndex)
        {
            countrySetUi.CancelLastSelect();
            CountryManager.SetPlayerCountry(index);
            transform.Find("select").gameObject.SetActive(true);
            countrySetUi.topUiManager.RefreshCountry();
        }
    }
}
