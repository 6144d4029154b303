/*
 * Describes one gift pack: its kind, texts, image path and the award lists it grants.
 */
using System.Collections.Generic;

public class RechargeGiftData
{
    public int id;
    public GiftType type;           //礼包类型
    public string desc;             //礼包描述
    public string priceDesc;        //礼包价格描述
    public string imgPath;          //礼包图片路径
    public List<RechargeAwardData> awardDatas;   
}
