/*
 * Builds the country picker. It shows the user id, deletes any old flag items and, after short
 * delays, creates one item per country before scrolling to the selected one. CancelLastSelect
 * looks items up by child index, so the order of children under content must match country
 * indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountrySetUi : MonoBehaviour
{
    public GameObject content;
    public Scrollbar scrollbar;

    public TopUiManager topUiManager;

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        transform.Find("btmCountry").Find("btmUserName").Find("txtName").GetComponent<Text>()
            .text = GameDataManager.showUserId;
        // Destroy takes effect at the end of the frame. The 0.05 s wait before loading lets the
        // old items disappear, so new items take child indices that match country indices.
        if (content.transform.childCount != 0)
        {
            for (int i = 0; i < content.transform.childCount; i++)
            {
                Destroy(content.transform.GetChild(i).gameObject);
            }
        }
        StartCoroutine(LoadItemsDelay(0.05f));
        StartCoroutine(SelectItemDelay(0.2f));
    }

    IEnumerator LoadItemsDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < CountryManager.GetCountryCount(); i++)
        {
            LoadItem(i);
        }
    }

    IEnumerator SelectItemDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Scrolls in proportion to the selected index. Index 5 of 20 countries gives 0.25. This
        // runs at 0.2 s, after the items have been created at 0.05 s.
        scrollbar.value = (float)(CountryManager.selectIndex) / (float)(CountryManager.GetCountryCount());
    }

    public void LoadItem(int index)
    {
        GameObject countryItem = ResourceManager.CreateUiObj("itemCountry");
        countryItem.transform.SetParent(content.transform, false);
        countryItem.GetComponent<CountryItemUi>().SetContent(index, this);
    }

    public void CancelLastSelect()
    {
        content.transform.GetChild(CountryManager.selectIndex).Find("select").gameObject.SetActive(false);
    }

    public void ClickBtnClose()
    {
        UIBaseManager.PopRemoveBorder();
    }

    public void SetTopUi(TopUiManager topUi)
    {
        topUiManager = topUi;
    }
}
