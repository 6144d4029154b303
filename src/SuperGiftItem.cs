/*
 * Fills a gift-pack card from RechargeGiftData. It shows a parsed description and one of two title
 * sprites chosen by id. It also splits the first award pack into a line of equipment names and
 * separate gold and diamond amounts.
 */
using UnityEngine;
using UnityEngine.UI;
public class SuperGiftItem : RechargetGiftItem
{
    protected override void SetEquipContent(RechargeGiftData data)
    {
        Text txtDesc = transform.Find("txtDesc").GetComponent<Text>();
        txtDesc.text = DescManager.ParseDescString(data.priceDesc);
       Image imgTitle = transform.Find("imgTitle").GetComponent<Image>();
       // Id 5 gets its own title sprite; every other id shares one.
       if (data.id== 5) {
            imgTitle.sprite = Resources.Load(UIBaseManager.GetUiSpritePath("rechargeGift/libao_14"),typeof(Sprite)) as Sprite;
        } else {
            imgTitle.sprite = Resources.Load(UIBaseManager.GetUiSpritePath("rechargeGift/libao_13"),typeof(Sprite)) as Sprite;
        }
         
        GameObject goContent = transform.Find("btmContent").gameObject;
        GameObject goLayout = goContent.transform.Find("contentLayout").gameObject;

        Text txtEquipContents = goLayout.transform.Find("txtEquipContents").GetComponent<Text>();
        GameObject btmCurrency = goLayout.transform.Find("btmCurrency").gameObject;
        Text txtCoins = btmCurrency.transform.Find("txtCoins").GetComponent<Text>();
        Text txtCashs = btmCurrency.transform.Find("txtCashs").GetComponent<Text>();
        // Only the first award pack is shown. awtype, awardId and award are read at the same
        // index, so they must line up.
        RechargeAwardData awardData = data.awardDatas[0];
        string content = string.Empty;
        int count = 0;
        for (int i = 0; i < awardData.awtype.Count; ++i)
        {
            if (awardData.awtype[i] == AwardType.equip)
            {
                EquipData equipData = EquipDataManager.GetEquipData(awardData.awardId[i]);
               
                if (count > 0)
                {
                    // Names are joined with "  +  ", so A, B, C become "A  +  B  +  C".
                    content += "  +  " + equipData.name;
                }
                else
                {
                    content += equipData.name;
                }
                ++count;
            }else if (awardData.awtype[i] == AwardType.diamond)
            {
                // If the pack has no diamond or gold entry, the text keeps its prefab value; if a
                // type repeats, the last amount wins.
                txtCashs.text = awardData.award[i].ToString();
            }else if (awardData.awtype[i] == AwardType.gold)
            {
                txtCoins.text = awardData.award[i].ToString(); 
            }
        
        }
        txtEquipContents.text = content;
    }
}
