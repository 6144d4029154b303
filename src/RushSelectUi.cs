/*
 * Level selection screen for rush mode. It builds one list item per loaded level, each showing the
 * fee, the doubled award, the reward, a map sprite, a scene name and a per-level particle effect.
 * Tapping an item records that level as curLevel and as the last played level. Matching starts
 * only if the player has the fee in gold and passes the equipment threshold. On the first visit,
 * when the guide flag is 0, the guide runs and the Escape key is ignored.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using Object=UnityEngine.Object;

/// <summary>
/// 挑战赛选择界面UI
/// </summary>
public class RushSelectUi : ClassicSleceUI {

	private void OnEnable()
	{
		if (isInit == false)
		{
			StartProc();
			isInit = true;
			if (GameDataManager.isGuidRush == 0)
			{
				GuidRush();
				isBanBack = true;
			}
		}else {
			OnEnableProc();
		}
	}
	
	private void OnDisable()
	{
		UIBaseManager.OnDisableProc();
	}

	private void Update()
	{
		UpdateProc();
	}
	
	/// <summary>
	/// 键盘监听，按下回退键，直接返回主界面
	/// </summary>
	protected override void UpdateProc()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (isBanBack)
			{
				return;
			}
			UIBaseManager.EspaseProc();
		}
	}

	/// <summary>
	/// 加载关卡
	/// </summary>
	protected override void LoadItems()
	{
		//先清空原有的关卡
		if (imgContent.transform.childCount > 0)
		{
			// Destroy is deferred to the end of the frame, so childCount stays fixed during the
			// loop and every old child is visited.
			for (int i = 0; i < imgContent.transform.childCount; i++)
			{
				Object.Destroy(imgContent.transform.GetChild(i).gameObject);
			}
		}
		
		List<RushData> clasicDatas = RushDataManager.GetRushDatas();
		
		// Items are built with 1-based ids because GetRushData subtracts one.
		for (int i = 0; i < clasicDatas.Count; i++)
		{
			LoadItem(i + 1);
		}
	}
	
	/// <summary>
	/// 加载一个挑战关卡的配置数据
	/// </summary>
	protected override void LoadItem(int index)
	{
		RushData classicData = RushDataManager.GetRushData(index);
		
		GameObject item = ResourceManager.CreateGameObjFullPath(ResourceManager.pathUiPref + "ClassicItem");
		item.transform.SetParent(imgContent.transform, false);
		item.GetComponent<ClassicSoloItem>().SetSelectUi(this);

		// The award text is the fee doubled, the same figure the match and finish screens show.
		item.transform.Find("palMap").Find("txtFee").GetComponent<Text>().text = classicData.fee.ToString();
		item.transform.Find("palMap").Find("txtAward").GetComponent<Text>().text = (classicData.fee * 2).ToString();
		item.transform.Find("palMap").Find("txtDimond").GetComponent<Text>().text = classicData.reward.ToString();
		
		//---------------加载地图--------------------------------------------
		string path = UIBaseManager.GetUiSpritePath("classicselect/"); // 获得地图存放的路径
		
		GameObject palMap = item.transform.Find("palMap").gameObject;
		Image imgMapBG = item.transform.Find("palMap").Find("imgMapBG").GetComponent<Image>();
		
		path += classicData.mapPath;
		
		// If the sprite is missing, the as cast yields null and the Image falls back to its own
		// sprite.
		imgMapBG.overrideSprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        
		//--------------------------------------------------------------------
		
		//---------------加载规则--------------------------------------------
		GameObject palRule = item.transform.Find("palRule").gameObject;
		Text txtRule = palRule.transform.Find("Text").GetComponent<Text>();
        // The rule text and the fee description are the same for every level, and the rule panel
        // starts hidden.
        txtRule.text = "在45秒内比对手得分高的玩家赢得比赛";
		Text txtFeeDesc = palRule.transform.Find("txtFeeDesc").GetComponent<Text>();
		txtFeeDesc.text = "没有租金";
		
        palRule.SetActive(false);
		
		//--------------------------------------------------------------------
		
		
		//---------------加载地图名称--------------------------------------------
		if (item.transform.Find("palMap").Find("imgName") != null)
		{
			// scene is 1-based, so it is shifted down by one to index GameConfig.senceName.
			Text txtName = item.transform.Find("palMap").Find("imgName").Find("txtName").GetComponent<Text>();
			txtName.text = GameConfig.senceName[classicData.scene - 1]; // 播放场景名bg
		}
		
		//--------------------------------------------------------------------
		
		//---------------实例化特效, 挑战赛的特效-----------------------------
	
		string path4 = ResourceManager.pathParticlePref + "multimode/"+"tx_dzcj_guangxiao" + index; // 都是关卡相关
		
		// The particle prefab name ends with the level index, so each level needs its own prefab.
		GameObject partiObj = ResourceManager.CreateGameObjFullPath(path4);
		partiObj.transform.SetParent(palMap.transform, false);
        partiObj.transform.localPosition = classicData.partiOffset;
		particleList.Add(partiObj);
		//--------------------------------------------------------------------
		
	}

	/// <summary>
	/// 点击关卡
	/// </summary>
	public override void ClickItemBtn()
	{
		if (isClickingShow)
			return;
		// While the rule panel is open, a tap closes it instead of selecting a level.
		if (isRulling)
		{
			ClickBackBtn();
		}
		else
		{
			// The slider index is used as a 1-based level id.
			int id = sliderControl.index;
			RushData data = RushDataManager.GetRushData(id);
			// The level is stored and saved before the gold and equipment checks, so even a failed
			// check changes curLevel and the remembered level.
			RushDataManager.curLevel = id;
			RushDataManager.SetLastGameLev();
			if (GameDataManager.gold >= data.fee)
			{
			    if (IsPlayerMeetTheLevRequest(id))
			    {
			        MatchGame();
			    }
			}
		}
	}
	
	/// <summary>
	/// 进入匹配界面
	/// </summary>
	public override void MatchGame()
	{
		// The play order is set before the match canvas opens, so its GetSelf reads self = 1.
		RushDataManager.GeneneralPlayOrder();
		UIBaseManager.PushAndGotoCvs("cvsRushMatch",true,false);

		Android_Unity_Ads.ChaPing_Id = 1002;
		Android_Unity_Ads.ChaPingShow();
	}
	
	/// <summary>
	/// 排行榜界面
	/// </summary>
	public override void ClickRankings()
	{
		GameSDKManager.s_instance.ShowGoogleLB (1);
	}
	
	/// <summary>
	/// 延时更新滑动位置，解决直接更新不起作用的问题
	/// </summary>
	protected override IEnumerator ScroolToItemDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		int toIndex = RushDataManager.lastGameLev;
		// A saved level of 0 is treated as level 1.
		if (toIndex == 0)
		{
			toIndex = 1;
		}
		sliderControl.ScrollToItem(toIndex, true);
	}

    /// <summary>
    /// 玩家是否拥有能玩这关的设备
    /// </summary>
    /// <param name="lev">玩家点击的挑战赛集</param>
    /// <returns></returns>
    protected override bool IsPlayerMeetTheLevRequest(int lev)
    {
        // Levels 1 and 2 have no equipment requirement; for later levels, the level's threshold is
        // passed to CheckMeetEquipLimit.
        if (lev <= 2)
        {
            return true;
        }
        RushData levData = RushDataManager.GetRushData(lev);
        int limit = levData.threshold;
        return UIBaseManager.CheckMeetEquipLimit(limit, this);
    }
}
