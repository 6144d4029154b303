/*
 * Spawns the balloon target rows for the current level. Init runs in Awake, so gameControl, found
 * through the SenceInit object, is ready before Start hands it to each balloon. Start reads the
 * level's special target data and creates rowCount row prefabs spaced 20 units apart along local
 * z. It puts a balloon on every child of each row's ChildArray and passes the total to SetPrize.
 */
using UnityEngine;
using System.Collections;

public class BalloonGroup : BridleManager
{
    void Awake()
    {
        Init();
    }

    protected override void Init()
    {
	    shooters = new System.Collections.ArrayList();
	    bridleFrame = this.gameObject;
	    
        GameSenceInitor senceInit = GameObject.Find("SenceInit").GetComponent<GameSenceInitor>();
        gameController = senceInit.gameController;

        gameControl = gameController.GetComponent<GameControl>();
        isVibrating = false;
	    hitCount = 0;
    }

    void Start()
    {
        SpecicalTargetData data = SpecicalTargetsData.GetSpecialData(TargetType.baloon, GameDataManager.GetGameLevData().specId);
        string targetName = "target/ballonrow"+ data.childArray;
        int groupCount = data.rowCount;
        int balloonCount = 0;

        for (int i = 0; i < groupCount; ++i)
        {
            GameObject groupitem = ResourceManager.CreateGameObj(targetName);
            groupitem.transform.SetParent(transform, false);
            // Rows sit at z 0, 20, 40 and so on; 3 rows of 5 slots yield 15 balloons.
            groupitem.transform.localPosition = new Vector3(0.0f, 0.0f, 20 * i);


            Transform itemGroup = groupitem.transform.Find("ChildArray");
            for (int j = 0; j < itemGroup.childCount; ++j)
            {
                Transform tf = itemGroup.GetChild(j);
                GameObject item = ResourceManager.CreateGameObj("target/qiqiu");
                item.transform.SetParent(tf, false);
                item.transform.localPosition = Vector3.zero;
                item.GetComponent<BalloonTargets>().Init(gameControl);
            }
            balloonCount += itemGroup.childCount;
        }
        SetPrize(balloonCount);
    }
}
