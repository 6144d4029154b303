/*
 * Builds and tracks the bottle targets for bottle levels. giftsFlag has one entry per slot of the
 * first row. In fixed mode, Start fills rows of slots with regular or random bottles. In change
 * mode, it builds a single empty row that ChangeBottle, called from BottleChange, refills. A
 * refill first shrinks and destroys the current bottles. It then waits until every slot reads
 * empty, places three random bottles at distinct slots with zero height, and grows them in.
 * BottleTarget clears its slot when it is hit, which also counts toward that empty check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BottleTargetGroup : BridleManager {

    /// <summary>
    /// Per-slot state: 0 means empty, 1 to 3 is the bottle color. Every row writes the same entries
    /// by column, so with several rows the last row built decides each value.
    /// </summary>
    private List<int> giftsFlag;
    //1=Red,2=Yellow,3=White
    public int curIndicateType;

    /// <summary>
    /// Init runs in Awake so gameControl and the flag list exist before Start builds bottles.
    /// </summary>
    void Awake()
    {
        Init();
    }

    protected override void Init ()
    {
        giftsFlag = new List<int>();
        shooters = new ArrayList();
        bridleFrame = transform.parent.gameObject;
        // Requires a scene object named SenceInit carrying GameSenceInitor.
        GameSenceInitor senceInitor = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        gameController = senceInitor.gameController;
        gameControl = gameController.GetComponent<GameControl>();

        isVibrating = false;
        hitCount = 0;
    }

    void Start () {

        SpecicalTargetData targetData = SpecicalTargetsData.GetSpecialData(TargetType.bottlePlat, GameDataManager.GetGameLevData().specId);
        if (targetData.isChange == 0)
        {
            InitForNoChangeMode(targetData);
        }
       	else
       	{
       		InitForChangeMode(targetData);
       	}
        
    }

    //不换色
    void InitForNoChangeMode(SpecicalTargetData targetData)
    {
		string prefabPath = "target/bottleRow" + targetData.childArray;
		int giftCount = 0;
		for (int i = 0; i < targetData.rowCount; ++i)
        {
			GameObject bottleRow = ResourceManager.CreateGameObj(prefabPath);
        	bottleRow.transform.SetParent(transform, false);
        	// Rows are spaced 28 units apart on local z, so row 2 sits at z 56.
        	bottleRow.transform.localPosition = new Vector3(0, 0, 28f * i);
        	// giftCount ends as the child count of the last row, or 0 when rowCount is 0, and that
        	// is the value passed to SetPrize.
        	giftCount = bottleRow.transform.childCount;
        	if (i == 0)
        	{
	        	for (int j = 0; j < bottleRow.transform.childCount; ++j)
	        	{
	        		giftsFlag.Add(0);
	        	}
	        }
        	for (int j = 0; j < bottleRow.transform.childCount; ++j)
	        {
	        	CreateABottle(i, j, targetData.arrayType);
	        }
        }

		SetPrize(giftCount);
    }

    //换色
    void InitForChangeMode(SpecicalTargetData targetData)
    {
		string prefabPath = "target/bottleRow" + targetData.childArray;
        
    	GameObject bottleRow = ResourceManager.CreateGameObj(prefabPath);
    	bottleRow.transform.SetParent(transform, false);
    	bottleRow.transform.localPosition = new Vector3(0, 0, 0);
    	for (int j = 0; j < bottleRow.transform.childCount; ++j)
    	{
    		giftsFlag.Add(0);
    	}
    }

    //有规则
    void CreateABottoleRegular(int rowNum, int offsetNum)
    {
        // Colors cycle by column: columns 0, 1, 2, 3 get colors 1, 2, 3, 1. Every regular bottle
        // has size type 1.
        int type = offsetNum % 3 + 1;//1=Red,2=Yellow,3=White
        int scoreType = 1;
        GameObject gift = SpecicalTargetsData.CreateNewBottle((BottleTargetType)type);
        Transform row = transform.GetChild(rowNum);
        Transform container = row.transform.GetChild(offsetNum);
        if (gift != null)
        {
            gift.transform.SetParent(container, false);
            gift.transform.localPosition = new Vector3(0, 0, 0);
            gift.transform.GetComponent<BottleTarget>().Init(gameControl, this, (BottleTargetType)type, scoreType, offsetNum);
            giftsFlag[offsetNum] = type;
        }
    }

    //随机
    void CreateABottoleRandom(int rowNum, int offsetNum, bool isHide=false)
    {
        int type = Random.Range(1, 4);//1=Red,2=Yellow,3=White
        // Size is random too, so a random bottle scores 3, 6 or 9.
        int scoreType = Random.Range(1, 4);
        GameObject gift = SpecicalTargetsData.CreateNewBottle((BottleTargetType)type);
        Transform row = transform.GetChild(rowNum);
        Transform container = row.transform.GetChild(offsetNum);
        if (gift != null)
        {
            gift.transform.SetParent(container, false);
            gift.transform.localPosition = new Vector3(0, 0, 0);
            gift.transform.GetComponent<BottleTarget>().Init(gameControl, this, (BottleTargetType)type, scoreType, offsetNum);
			giftsFlag[offsetNum] = type;
            if (isHide)
            {
                // Height starts at 0, and ShowBottleDelay grows it back to bottleScale.
                gift.transform.localScale = new Vector3(GameConfig.bottleScale, 0, GameConfig.bottleScale);
            }
        }
    }

    //创建一个瓶子
    void CreateABottle(int rowNum, int offsetNum, TargetArrayType arrayType)
    {
        if (arrayType == TargetArrayType.random)
        {
            CreateABottoleRandom(rowNum, offsetNum);
        }
        else
        {
            CreateABottoleRegular(rowNum, offsetNum);
        }
    }


    //换色
    public void ChangeBottle()
    {
        // The old bottles take about 0.2 s to shrink. The refill also waits 0.2 s and then polls
        // until every slot is empty.
        HideAndRemoveBottles();
        StartCoroutine(GeneralBitchBottleRandom(0.2f));
    }

    void HideAndRemoveBottles()
    {
        for (int i = 0; i < giftsFlag.Count; ++i)
        {
			if (giftsFlag [i] > 0) 
        	{
				StartCoroutine(HideBottleDelay (0, i));
			}
        }
    }

	//随机生成
	IEnumerator GeneralBitchBottleRandom(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (CheckCanGeneralNewBitchBottles())
        {
            SpecicalTargetData targetData = SpecicalTargetsData.GetSpecialData(TargetType.gift, GameDataManager.GetGameLevData().specId);
            List<int> posList = new List<int>();
            // Draws three distinct slots, so row 0 needs at least three slots for this loop to
            // finish.
            while (posList.Count < 3)
            {
                int pos = Random.Range(0, giftsFlag.Count);
                if (posList.IndexOf (pos) < 0) 
                {
					posList.Add(pos);
				}
            }

            for (int i = 0; i < posList.Count; ++i)
            {
				// Only row 0 is used, matching the single row built in change mode.
				CreateABottoleRandom(0, posList[i], true);
			}
            // After the empty check, the only occupied slots are the three new ones, so only they
            // grow.
            ShowBitchBottle(0);
        }
        else
        {
            // Polls every 0.05 s until HideBottleDelay has cleared every slot.
            StartCoroutine(GeneralBitchBottleRandom(0.05f));
        }
    }


    //展示一个个的Gift出来
    void ShowBitchBottle(float delay)
    {
        
		for (int i = 0; i < giftsFlag.Count; ++i)
        {
            if (giftsFlag[i] > 0)
            {
				StartCoroutine(ShowBottleDelay(delay, i));
			}
        }
    }

    //判断是否可以产生新的瓶子
    bool CheckCanGeneralNewBitchBottles()
    {
        for (int i = 0; i < giftsFlag.Count; ++i)
        {
            if (giftsFlag[i] > 0)
            {
                return false;
            }
        }
        return true;
    }

    //展示一个个的Gift出来,pos指的是在中间展示的层的位置
	IEnumerator ShowBottleDelay(float delay, int pos)
    {
		yield return new WaitForSeconds(delay);
		Transform bottleRow = transform.GetChild(0);
		Transform container = bottleRow.GetChild(pos);
		// The newest bottle is the container's last child.
		GameObject bottle = container.GetChild(container.childCount - 1).gameObject;
		float lastShowTime = 0;
		float showTime = 0.2f;
		bool isShowOver = false;
		while(!isShowOver)
		{
			lastShowTime += Time.deltaTime;
			if(lastShowTime > showTime)
			{
				isShowOver = true;
				lastShowTime = showTime;
			}
			// Height lerps from 0 to bottleScale over 0.2 s, and the last frame clamps to exactly
			// full size.
			Vector3 scale = new Vector3(GameConfig.bottleScale, GameConfig.bottleScale * Mathf.Lerp(0, 1, (lastShowTime/showTime)), GameConfig.bottleScale);
			bottle.transform.localScale = scale;
			yield return null;
		}
    }

    //隐藏瓶子
	IEnumerator HideBottleDelay(float delay, int pos)
    {
		yield return new WaitForSeconds(delay);
		Transform bottleRow = transform.GetChild(0);
		// The slot is cleared only after the shrink ends and the bottle is destroyed; the refill
		// poll waits for that.
		GameObject bottle = bottleRow.GetChild(pos).GetChild(0).gameObject;
		Debug.LogWarning("HideBottleDelay pos="+pos);
		float lastShowTime = 0;
		float showTime = 0.2f;
		bool isShowOver = false;
		while(!isShowOver)
		{
			lastShowTime += Time.deltaTime;
			if(lastShowTime > showTime)
			{
				isShowOver = true;
				lastShowTime = showTime;
			}
			Vector3 scale = new Vector3(GameConfig.bottleScale, Mathf.Lerp(GameConfig.bottleScale, 0, (lastShowTime/showTime)), GameConfig.bottleScale);
			bottle.transform.localScale = scale;
			yield return null;
		}

		Object.Destroy(bottle);
		RemoveGiftAtPos (pos);
    }

        //往pos位置上添加gift
    public void AddGiftAtPos(int pos, int type)
    {
        giftsFlag[pos] = type;
    }

    //往pos位置上移除gift
    public void RemoveGiftAtPos(int pos)
    {
        // Called by BottleTarget on a hit and by HideBottleDelay after a shrink.
        giftsFlag[pos] = 0;
    }

    //获取屏幕上面的gift数量
    public int GetGiftCountOnTheTable()
    {
        // Counts occupied slots, for example flags 0, 2, 3 give 2.
        int result = 0;
        for (int i = 0; i < giftsFlag.Count; ++i)
        {
            if(giftsFlag[i]>0)
            {
                result += 1;
            }
        }
        return result;
    }
}
