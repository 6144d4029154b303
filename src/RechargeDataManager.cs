/*
 * Holds the recharge catalogue in static lists. InitRechargeDataList parses all entries, splits
 * them into diamond, gold and gift lists, parses the strengthening data and starts loading store
 * products, so it must run before any getter. The platform hands product JSON to ProductsCallback,
 * and LoadProducts polls for it and then copies each local price onto the catalogue entries. The
 * split lists hold the same objects as the full list, so a price set through it shows in all of
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class RechargeAwardData {
	public List<AwardType> awtype;
	public List<int> award;
    public List<int> awardId;
}

public class RechargeData{
	public int id; //id
	public CurrencyType type; //类型
	public float rmb; //人民币
	public int	coins;//金币
	public int orgcount;//原值
	public string desc;//描述
	public int bonus;//赠送
	public string coinPath;//图片路径
	public string productid; //商品id
	public string price;//商品本地价格
    public int	giftId	= -1; //所属的礼包;默认为-1，为正数则表示归属于某个礼包
}

public class RechargeDataManager {

	private static List<RechargeData> rechargeDataList;
    private static List<RechargeData> goldDataList;
    private static List<RechargeData> diamondDataList;
    private static List<RechargeData> giftDataList;

    private static List<StrengthData> strengthDataList;

    public static SimpleJSON.JSONNode m_pruducts;
    /// <summary>
    /// Moves notStart, then loading, then either loadSuccess or loadFailed.
    /// </summary>
    public static LoadProductsStatus loadPriductsStatus;

	public static void InitRechargeDataList(MonoBehaviour whoDoTt){
		rechargeDataList = JsonUtil.ParseRechargeDatas();
        loadPriductsStatus = LoadProductsStatus.notStart;

        int i = 0;
        diamondDataList = new List<RechargeData>();
        goldDataList = new List<RechargeData>();
        giftDataList = new List<RechargeData>();
        for (int count = rechargeDataList.Count; i < count; ++i)
        {
            RechargeData data = rechargeDataList[i];
            // A negative giftId marks a direct item: diamond currency goes to the diamond list and
            // every other currency type to the gold list; a giftId of 0 or above goes to the gift
            // list.
            if (data.giftId < 0)
            {//直充普通商品
                if (data.type == CurrencyType.diamond)
                {//钻石
                    diamondDataList.Add(data);
                }
                else
                {//金币
                    goldDataList.Add(data);
                }
            }
            else
            {
                giftDataList.Add(data);
            }
        }

        strengthDataList = JsonUtil.ParseStrengthDatas();

        //加载product信息
        loadPriductsStatus = LoadProductsStatus.loading;
        // Status is set to loading before the coroutine starts, so a wait that ends without
        // products can be turned into loadFailed.
        whoDoTt.StartCoroutine(LoadProducts(3f, whoDoTt));
	}

    //产品加载成功
    public static  bool IsLoadProductsSuc()
    {
        // Needs both the success status and a non-empty product set.
        return loadPriductsStatus == LoadProductsStatus.loadSuccess && m_pruducts != null && m_pruducts.Count > 0;
    }
    //加载product
    public static IEnumerator LoadProducts(float maxWaitTime, MonoBehaviour whoDoTt)
    {
        float delay = 0;
        float interval = 0.5f;

        // Cleared first so only data that arrives after this request is used.
        m_pruducts = null;
        GameSDKManager.s_instance.RequestProducts(whoDoTt, 1, -1, 0);
        // With a 3 s limit and 0.5 s steps, products are checked at 0, 0.5, 1, 1.5, 2 and 2.5 s of
        // waiting before the loop ends.
        while (delay < maxWaitTime)
        {
            if (m_pruducts != null && m_pruducts.Count > 0)
            {//加载product成功
                //设置product数据
                int count = GetRechargeDataList().Count;
                for (int i = 0; i < count; ++i)
                {
                    RechargeData pData = GetRechargeData(i);
                    // Each entry is looked up by its productid; SimpleJSON's ToString quotes
                    // string values, so the quotes are stripped to leave the bare price text.
                    string productPrice = m_pruducts[pData.productid]["price"].ToString().Replace("\"", string.Empty);
                    SetPayDataLocalPrice(i, productPrice);
                }

                loadPriductsStatus = LoadProductsStatus.loadSuccess;
                break;
            }

            delay += interval;
            yield return new WaitForSeconds(interval);
        }

        if (loadPriductsStatus == LoadProductsStatus.loading)
        {//加载失败
            loadPriductsStatus = LoadProductsStatus.loadFailed;
        }
    }

    //获取强化建议数值
    public static StrengthData GetStrengthData(int index)
    {
        if (index < 0 || index >= strengthDataList.Count)
        {
            Debug.LogError("GetStrengthData failed, index=" + index);
            return null;
        }
        return strengthDataList[index];
    }
    public static int GetStrengthDataCount()
    {
        return strengthDataList.Count;
    }


	public static RechargeData GetRechargeData(CurrencyType type,int index){
		if (type == CurrencyType.gold) {
			return GetGoldData(index);
		}else{
			// Any currency type other than gold reads the diamond list.
			return GetDiamondData(index);
		}
	}

	public static RechargeData GetRechargeData(int index){
		return rechargeDataList [index];
	}

    //返回充值列表
    public static List<RechargeData> GetRechargeDataList()
    {
        return rechargeDataList;
    }

    //获取金币
	public static RechargeData GetGoldData(int index){
		if (index < 0 || index >= goldDataList.Count) {
			return null;
		}
		return goldDataList [index];
	}

	public static int GetGoldDatasCount(){
		return goldDataList.Count;
	}

    //设置本地金币信息
    public static void SetGoldDataLocalPrice(int index, string price)
    {
        if (index < 0 || index >= goldDataList.Count)
        {
            return;
        }

        goldDataList[index].price = price;
    }

    //设置充值列表本地信息
    public static void SetPayDataLocalPrice(int index, string price)
    {
        if (index < 0 || index >= rechargeDataList.Count)
        {
            return;
        }

        rechargeDataList[index].price = price;
    }

    //获取钻石
	public static RechargeData GetDiamondData(int index){
		if (index < 0 || index >= diamondDataList.Count) {
			return null;
		}
		return diamondDataList [index];
	}

	public static int GetDiamondDatasCount(){
		return diamondDataList.Count;
	}

    //设置本地钻石信息
    public static void SetDiamondDataLocalPrice(int index, string price)
    {
        if (index < 0 || index >= diamondDataList.Count)
        {
            return;
        }

        diamondDataList[index].price = price;

    }

    //提供给JAVA大平台调用，设置product数据
    public static void ProductsCallback(string products)
    {
        // Only stores the parsed result; LoadProducts picks it up on its next poll.
        m_pruducts = JSON.Parse(products);
    }

    public static RechargeData GetGiftData(int index)
    {
        if (index < 0 || index >= giftDataList.Count)
        {
            return null;
        }
        return giftDataList[index];
    }

    public static int GetGiftDatasCount()
    {
        return giftDataList.Count;
    }
}
