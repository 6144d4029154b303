/*
 * Chest preview popup. If the chest is already received, it shows an empty-state text. Otherwise
 * it fills up to two award slots with each award's sprite and amount. The OK button closes the
 * popup, and its press and cancel handlers scale the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestPreview : MonoBehaviour {

    public Button btnOk;

    public void ClickBtnOk()
    {
        UIBaseManager.PopRemoveBorder();
    }

    public void ClickBtnOkBegan()
    {
        UIBaseManager.MakeBtnScale(btnOk, true);
    }

    public void ClickBtnOkCancel()
    {
        UIBaseManager.MakeBtnScale(btnOk, false);
    }

    public void SetPreview(ChestData chestData)
    {
        GameObject txtEmpty = transform.Find("txtEmpty").gameObject;
        GameObject palAward = transform.Find("palAward").gameObject;
        // The bitmap uses index id - 1, the same mapping ChestDataManager uses when it marks a
        // chest received.
        if (ChestDataManager.GetChestReceiveBitMap(chestData.id - 1))
        {
            txtEmpty.SetActive(true);
            palAward.SetActive(false);
        }
        else 
        {
            txtEmpty.SetActive(false);
            palAward.SetActive(true);

            int requiredAwardCount = 2;
            GameObject[] award = new GameObject[requiredAwardCount];

            // Both slot objects, "award1" and "award2", are looked up before the count is capped,
            // so both must exist under palAward.
            for (int i = 0; i < requiredAwardCount; i++)
            {
                string tmpName = "award" + (i + 1);
                award[i] = palAward.transform.Find(tmpName).gameObject;
            }
            
            // A chest with one award fills only the first slot; a chest with three still shows
            // only two.
            if (chestData.awtype.Count < requiredAwardCount)
            {
                requiredAwardCount = chestData.awtype.Count;
            }
            
            // Only the first requiredAwardCount slots are activated; any other slot keeps its
            // current state.
            for (int i = 0; i < requiredAwardCount; i++)
            {
                award[i].SetActive(true);
                Image imgAward = award[i].transform.Find("imgAward").GetComponent<Image>();
                UIBaseManager.SetAwardTypeSprite(chestData.awtype[i], ref imgAward);

                //数量
                Text txtAward = award[i].transform.Find("txtAward").GetComponent<Text>();
                txtAward.text = chestData.award[i].ToString();
            }
        }
    }

}
