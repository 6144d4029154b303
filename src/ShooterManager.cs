/*
 * Builds and animates one archer. Init reads the draw time from the gear stat and chooses bow,
 * arrow and sight data from one of three sources: the player's current equipment, a stored
 * opponent, or a random AI pick weighted by stage and AI level. It then creates their prefabs
 * under this transform and shifts every child so the sight lines up with the pivot. Each frame,
 * DrawArrow (player input) or OtherDrawArrow (opponent) pulls the arrow, bowstring, right arm and
 * elbow back in proportion to the draw time, and at full draw sets the GameControl to an aiming
 * status. NewRoundPrepare makes a fresh arrow between shots, and the Hide/Show helpers switch the
 * arrow's head and tail effect children.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class ShooterManager : MonoBehaviour
{

    public GameControl gameControl;//游戏控制器
    public Vector3 initRotation;//初始角度
    /// <summary>
    /// Seconds of draw built up so far; the draw methods divide it by timeDrawArrow to get the pull
    /// ratio, and reset it to 0 once a full draw is reached.
    /// </summary>
    private float curDrawtime = 0f;//当前蓄力时间
    /// <summary>
    /// Set to true by CreateNewArrow; DrawArrow does nothing while it is false.
    /// </summary>
    public bool isArrowNew = false;//箭新鲜与否
    public bool isDrawing = false;//是否正在拉弓
    /// <summary>
    /// Copied from GameConfig.bowOffset in InitEquips and used both to place the bow and to derive
    /// offsetForSight.
    /// </summary>
    private Vector3 bowOffset;//弓的位置
    public float drawDistance = 0.5f;//拉弓距离

    //装备模型
    private GameObject arrowModel;
    private GameObject bowModel;
    private GameObject sightModel;
    //装备数据
    public EquipData arrowData;
    public EquipData bowData;
    public EquipData sightData;

    //箭支初始位置和角度
    private Vector3 initArrowPos;
    private Vector3 initArrowEuler;
    //弓弦
    private GameObject bowString;
    //弓弦初始位置
    private Vector3 initBowstringPos;
    //右臂
    public GameObject rightArm;
    public GameObject rightElbow;
    //右臂初始位置
    private Vector3 initRightArmPos;
    //右臂肘初始位置
    public Vector3 inityRightElbowArmEuler;

    /// <summary>
    /// ReadConfData overwrites this, so the 0.5 only holds if Init is never called.
    /// </summary>
    private float timeDrawArrow = 0.5f; //设置拉弓时间
    //switch to game ui ctrl
    private GameUiBaseManager gameUiManager;

    public bool isSelf = true;

    public GameObject arrow;
    public GameObject bow;
    public GameObject sight;
    /// <summary>
    /// Computed in CreateNewBow and added once to every direct child and to initArrowPos in
    /// AdjustShooterChildOffset.
    /// </summary>
    private Vector3 offsetForSight;

    //根据装备数据当先初始化装备
    public void Init(int playerIndex = 0, bool isSelfOrOther = true)
    {
        // ReadConfData only reads static data, so it can run before gameControl is found; the
        // parent must carry a GameControl, otherwise the GetGameUi call below throws.
        ReadConfData();
        //检测获得游戏控制器
        gameControl = transform.parent.GetComponent<GameControl>();

        //是否自己的控制着
        isSelf = isSelfOrOther;
        //获得UI管理
        gameUiManager = gameControl.GetGameUi();
        //初始化装备
        InitEquips(playerIndex);

        //0 ---- 自己,色子水平位置=弓架+弓瞄+偏移,否则= 对方偏移
        GameObject aimOffsetObj = transform.Find("AimOffsetObj").gameObject;
        // The player's aim object sits at bow position + sight position + a config offset; an
        // opponent's aim object uses one fixed config offset.
        if (playerIndex == 0)
        {
            aimOffsetObj.transform.localPosition = bow.transform.localPosition + sight.transform.localPosition + GameConfig.distBtwSghtAndCame;
        }
        else
        {
            aimOffsetObj.transform.localPosition = GameConfig.ClassicViewOtherOffset;
        }
    }
    
    private void ReadConfData()
    {
        drawDistance = GameConfig.drawDistance;
        var arrowdata = EquipDataManager.GetCurEquipData(EquipType.gear);
        var drawPropitiency = EquipDataManager.GetEquipPropData(arrowdata, PropType.drawProficiency);
        // Draw proficiency shortens the draw: a proficiency of 0.2 gives 80% of
        // GameConfig.timeDrawArrow.
        timeDrawArrow = GameConfig.timeDrawArrow * (1 - drawPropitiency);
    } 
    
    //初始化弓，弓弦位置，瞄，箭，设置弓箭(包括手套)位置,初始化射击参数
    //更改射手装备皮肤
    void InitEquips(int shooterIdx)
    {
        bowOffset = GameConfig.bowOffset;

        //1.自己时,使用当前选中(背包里的)装备数据
        if (isSelf)
        {
            bowData = EquipDataManager.GetCurEquipData(EquipType.bow);
            arrowData = EquipDataManager.GetCurEquipData(EquipType.arrow);
            sightData = EquipDataManager.GetCurEquipData(EquipType.sight);
        }
        //2. 别人时需要另外判断
        //2.1 同device 同对手时使用本地存的对手装备id
        else if (IsSameOppent())
        {
            bowData = EquipDataManager.GetOpponentEquipData(EquipType.bow);
            arrowData = EquipDataManager.GetOpponentEquipData(EquipType.arrow);
            sightData = EquipDataManager.GetOpponentEquipData(EquipType.sight);
        }
        //2.2 别人时时机器人时,随机选装备装备
        else
        {
            bowData = GeneralAiEquipData(EquipType.bow);
            arrowData = GeneralAiEquipData(EquipType.arrow);
            sightData = GeneralAiEquipData(EquipType.sight);

            // The random ids are saved, so a rematch with the same opponent (IsSameOppent) loads
            // the same equipment again.
            EquipDataManager.SetOpponentEquipId(EquipType.bow, bowData.id);
            EquipDataManager.SetOpponentEquipId(EquipType.arrow, arrowData.id);
            EquipDataManager.SetOpponentEquipId(EquipType.sight, sightData.id);

        }
        //弓模型:入弓架 + 入弓瞄 + 入弓弦
        bowModel = ResourceManager.LoadEquipPrep(bowData.fileName[0]);
        // The arrow starts at the bow's own arrow offset plus the shared bow offset;
        // AdjustShooterChildOffset later adds offsetForSight to it.
        initArrowPos = bowData.arrowOffset + bowOffset;
        initArrowEuler = new Vector3(0, 0, 0);
        CreateNewBow();
        GameObject bowsight = bow.transform.Find("sight").gameObject;

        sightModel = ResourceManager.LoadEquipPrep(sightData.fileName[0]);
        // The bow prefab's own "sight" child is hidden, and the real sight model is placed at that
        // child's local position instead.
        bowsight.SetActive(false);
        CreateNewSight(bowsight.transform.localPosition);

        bowString = bow.transform.Find("bowstring").gameObject;
        // The bowstring is a child of the bow, so its rest position is bow-local and the later
        // shift of direct children leaves it unchanged.
        initBowstringPos = bowString.transform.localPosition;

        rightArm.transform.localPosition = bowData.armOffset;
        initRightArmPos = rightArm.transform.localPosition;
        // This rest pose is what DrawArrow and OtherDrawArrow offset from on every frame.
        inityRightElbowArmEuler = rightElbow.transform.localEulerAngles;
        arrowModel = ResourceManager.LoadEquipPrep(arrowData.fileName[0]);
        CreateNewArrow(shooterIdx);
        curDrawtime = 0;
        isDrawing = false;

        ChangeGlave(shooterIdx);
        
        // Order matters here: CreateNewBow must already have computed offsetForSight, and the
        // arrow must already exist so that it is shifted along with the bow.
        AdjustShooterChildOffset();
        ResetShootRotation();
    }

    //两次使用相同对手时使用本地对手信息(保存在本地,游戏重启还在)
    private bool IsSameOppent()
    {
        // Only classic solo and rush keep a persistent opponent; every other mode always counts as
        // a new opponent.
        if (GameDataManager.gameMode == GameMode.classicsolo)
        {
            return ClassicWelromexMatch.GetInstance().isSameOppent;
        }

        if (GameDataManager.gameMode == GameMode.rush)
        {
            return RushWelromexMatch.GetInstance().isSameOppent;
        }

        return false;
    }

    //手动调整瞄准器的偏移
    void AdjustShooterChildOffset()
    {
        //箭支初始位置和角度 += 偏移      
        initArrowPos += offsetForSight;
        //管理器初始化基准位置 += 偏移
        //弓的初始位置 += 偏移
        //弓弦的初始位置 += 偏移
        for (var i = 0; i < transform.childCount; i++)
        {
            // Every direct child, bow and arrow included, moves by the same offset; its z is zero,
            // so draw depth is unchanged.
            transform.GetChild(i).localPosition = transform.GetChild(i).localPosition + offsetForSight;
        }
    }

    private EquipData GeneralAiEquipData(EquipType type)
    {
        var randomNum = GetAiEquipIndex(type);
        int randomEquipIndex = EquipDataManager.GetEquipsByGrpType(type)[randomNum];
        var bowData = EquipDataManager.GetEquipData(randomEquipIndex);

        return bowData;
    }


    /// <summary>
    /// Returns an index into the type's group list, with the range set by the stage and the AI
    /// level; int Random.Range excludes the upper bound. For example, with 10 items in stage 2 or
    /// below: AI level 9+ gives 3..9, AI levels 4 to 8 give 0..5, and lower AI levels give 0..2. In
    /// later stages the same AI levels give 5..9, 3..7 and 3..4.
    /// </summary>
    private int GetAiEquipIndex(EquipType type)
    {
        var equipLen = EquipDataManager.GetEquipsByGrpType(type).Count;
        int randomNum = Random.Range(0, equipLen);

        const int levelNormal = 2;//关卡普通
        const int levelCrazy = 9;//狂人境界
        const int levelMedium = 4;//中级境界

        int curLevel;//当前关卡
        int curAiLev;//目前AI的关卡
        if (GameDataManager.gameMode == GameMode.classicsolo)
        {
            var curMatch = ClassicWelromexMatch.GetInstance();
            // Any mode other than classic solo reads its level and AI level from the rush
            // managers.
            curLevel = ClassicDataManager.curLevel;
            curAiLev = curMatch.GetAiLev();
        }
        else
        {
            curLevel = RushDataManager.curLevel;
            var curMatch = RushWelromexMatch.GetInstance();
            curAiLev = curMatch.GetAiLev();
        }

        if (curLevel <= levelNormal)
        {
            if (curAiLev >= levelCrazy)
            {
                randomNum = Random.Range(equipLen / 3, equipLen);
            }
            else if (curAiLev >= levelMedium)
            {
                randomNum = Random.Range(0, equipLen * 3 / 5);
            }
            else
            {
                randomNum = Random.Range(0, equipLen / 3);
            }
        }
        else
        {
            if (curAiLev >= levelCrazy)
            {
                randomNum = Random.Range(equipLen / 2, equipLen);
            }
            else if (curAiLev >= levelMedium)
            {
                randomNum = Random.Range(equipLen / 3, equipLen * 4 / 5);
            }
            else
            {
                randomNum = Random.Range(equipLen / 3, equipLen / 2);
            }
        }

        return randomNum;
    }

    //生成弓模型
    public void CreateNewBow()
    {
        bow = Object.Instantiate(bowModel);
        bow.transform.SetParent(transform, false);
        //设置弓的位置.
        bow.transform.localPosition = bowOffset;
        bow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

        //修正弓和准心关系
        Vector3 bowSightOffset = bow.transform.Find("sight").transform.localPosition;
        // Example: bowOffset (0.1, 0.2, 0.3) with the sight at (0.05, 0.1, 0) in the bow gives an
        // offset of (-0.15, -0.3, 0). After the shift the bow sits at (-0.05, -0.1, 0.3), so an
        // unscaled bow puts the sight's x and y on the shooter's pivot.
        Vector3 tmp = -bowSightOffset;
        offsetForSight = tmp - bowOffset;
        offsetForSight.z = 0;

    }

    //Just For Help Function
    //生成瞄模型
    public void CreateNewSight(Vector3 pos)
    {
        sight = Object.Instantiate(sightModel);
        sight.transform.SetParent(bow.transform, false);
        sight.transform.localPosition = pos;
    }

    //生成箭模型
    public void CreateNewArrow(int shooterIdx = 0)
    {
        arrow = Object.Instantiate(arrowModel);
        arrow.transform.SetParent(transform, false);
        //设置箭支的初始位置，和弓的位置自然关联.
        arrow.transform.localPosition = initArrowPos;
        arrow.transform.localRotation = Quaternion.Euler(0, 0, 0);

        //hide arrow effect.
        if (arrow.transform.Find("erraweffect") != null)
        {
            GameObject headffect = arrow.transform.Find("erraweffect").gameObject;
            headffect.SetActive(false);
        }
        if (arrow.transform.Find("taileffect") != null)
        {
            GameObject taileffect = arrow.transform.Find("taileffect").gameObject;
            taileffect.SetActive(false);
        }

        isArrowNew = true;
        //设置当前射手为箭支的父节点，用于获结果时计分。
        arrow.transform.GetComponent<ArrowObj>().SetShooter(shooterIdx);
        // An empty child at GameConfig.offsetCameraForStartShoot, created again for every new
        // arrow.
        GameObject followObj = new GameObject("followObj");
        followObj.transform.SetParent(arrow.transform);
        followObj.transform.localPosition = GameConfig.offsetCameraForStartShoot;
    }

    //初始射击时随机旋转
    public void ResetShootRotation()
    {
        //射手设置瞄准处的初始角度（椭圆）
        Vector2 dir = Random.insideUnitCircle * 2;
        // x falls in (-2, 2) and y in (-3, -1], because y is -1 minus a value of up to 2; z keeps
        // whatever initRotation already held.
        initRotation.x = dir.x;
        initRotation.y = -1.0f - Mathf.Abs(dir.y);
        transform.rotation = Quaternion.Euler(initRotation);
    }
    

    //射手根据激素选择模式,判断并改变射手的装备
    //非自己时且为机器人时为随机选择,否则重使用最近选择,保证相同
    private EquipData GetGearData(EquipType equipType)
    {
        EquipData bowData;
        //1.首次进入自己时为当前装备
        if (isSelf)
        {
            bowData = EquipDataManager.GetCurEquipData(equipType);
        }
        //2. 和同一对手比赛
        else if (IsSameOppent())
        {
            bowData = EquipDataManager.GetOpponentEquipData(EquipType.gear);
        }
        //3.首次打该对手时为随机选择,否则使用选择的装备
        else
        {
            var equipLen = EquipDataManager.GetEquipsByGrpType(equipType).Count;
            var randomNum = Random.Range(0, equipLen);
            int randomEquipIndex = EquipDataManager.GetEquipsByGrpType(equipType)[randomNum];
            bowData = EquipDataManager.GetEquipData(randomEquipIndex);
            EquipDataManager.SetOpponentEquipId(EquipType.gear, randomEquipIndex);
        }
        return bowData;
    }

    /// <summary>
    /// Glove slot i in gearData.fileName maps to child "Glaves" + (i + 1) under wolfarms_skin_new.
    /// An empty name hides that slot; otherwise the slot's material is loaded from the character
    /// Materials folder. Classic solo and rush choose the gear through GetGearData, and other modes
    /// use the player's current gear.
    /// </summary>
    public void ChangeGlave(int shooterIdx = 0)
    {
        EquipData gearData;
        if (GameDataManager.gameMode == GameMode.classicsolo)
        {
            var index = ClassicDataManager.GetCurClassicData().self;
            gearData = GetGearData(EquipType.gear);
        }
        else if (GameDataManager.gameMode == GameMode.rush)
        {
            var index = RushDataManager.GetCurRushData().self;
            gearData = GetGearData(EquipType.gear);
        }
        else
        {
            gearData = EquipDataManager.GetCurEquipData(EquipType.gear);
        }

        //更改射手装备皮肤,关闭的不修改图片
        for (var i = 0; i < gearData.fileName.Count; i++)
        {
            var glaveName = "Glaves"+(i+1);
            GameObject glave = transform.Find("wolfarms_skin_new").Find(glaveName).gameObject;
            if (gearData.fileName[i] == string.Empty)
            {
                glave.SetActive(false);
                continue;
            }
            glave.SetActive(true);
            string glavePath = ResourceManager.pathGamePref + "character/Materials/" + gearData.fileName[i];
            glave.GetComponent<SkinnedMeshRenderer>().material = Resources.Load(glavePath, typeof(Material)) as Material;
            
        }
    }

    //射手拉弓
    public void DrawArrow()
    {
        // Without a fresh arrow from CreateNewArrow there is nothing to draw.
        if (!isArrowNew)
        {
            return;
        }

        Vector3 arrowPos = initArrowPos;//箭头位置
        Vector3 arrowEuler = initArrowEuler;//箭头朝向
        Vector3 bowstringPos = initBowstringPos;//弓弦位置
        Vector3 rightArmPos = initRightArmPos;//右手臂
        Vector3 rightElbowEuler = inityRightElbowArmEuler;//右肘朝向

        var rigHandDeg = 9f;//右手臂最大角度偏移

        //如果是真机,按着鼠标拉弓
        if (Input.GetMouseButton(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            if (!isDrawing)
            {
                isDrawing = true;
                MusicManager.PlaySound("sound/BowDraw");
            }
            curDrawtime += Time.deltaTime;
            //箭支的角度
            float drawTime = curDrawtime <= timeDrawArrow ? timeDrawArrow : timeDrawArrow;
            float curRatio = curDrawtime / drawTime;
            // Example: with timeDrawArrow 0.5 and drawDistance 0.5, after 0.25 s the ratio is 0.5,
            // so the arrow, string and arm sit 0.25 back and the arrow and elbow turn 4.5 degrees.
            arrowPos.z = initArrowPos.z - drawDistance * curRatio;
            arrowEuler.z = initArrowEuler.z + rigHandDeg * curRatio;
            //设置弓弦，右臂，右肘的位置和角度
            bowstringPos.z = initBowstringPos.z - drawDistance * curRatio;
            rightArmPos.z = initRightArmPos.z - drawDistance * curRatio;
            rightElbowEuler.x = inityRightElbowArmEuler.x + rigHandDeg * curRatio;

            //蓄力完毕后瞄准
            if (curDrawtime >= timeDrawArrow)
            {
                // Reaching full draw resets the timer and switches to aiming; in classic solo,
                // mission and draw-prize modes the pause button is also hidden.
                curDrawtime = 0f;
                if (isDrawing)
                {
                    isDrawing = false;
                }
                gameControl.setShootStatus(ShootStatus.aiming);

                if (GameDataManager.gameMode == GameMode.classicsolo ||
                    GameDataManager.gameMode == GameMode.mission ||
                    GameDataManager.gameMode == GameMode.drawPrize)
                {
                    GameObject btnPauseGame = gameUiManager.btnPauseGame.gameObject;
                    btnPauseGame.SetActive(false);
                }
            }
        }
        else
        {
            if (isDrawing)
            {
                isDrawing = false;
                MusicManager.StopSound();
            }
            //减去蓄力中的时间
            curDrawtime -= 2f * Time.deltaTime;
            curDrawtime = curDrawtime < 0 ? 0 : curDrawtime;

            //箭支的角度
            float curRatio = curDrawtime / timeDrawArrow;
            arrowPos.z = initArrowPos.z - drawDistance * curRatio;
            arrowEuler.z = initArrowEuler.z + rigHandDeg * curRatio;
            //设置弓弦，右臂，右肘的位置和角度
            bowstringPos.z = initBowstringPos.z - drawDistance * curRatio;
            rightArmPos.z = initRightArmPos.z - drawDistance * curRatio;
            rightElbowEuler.x = inityRightElbowArmEuler.x + rigHandDeg * curRatio;
            if (arrowPos.z > initArrowPos.z)
            {
                arrowPos.z = initArrowPos.z;
            }
        }

        //射手设置箭，弓弦，弓，右手臂，右手臂(肘)位置
        arrow.transform.localPosition = arrowPos;
        arrow.transform.localRotation = Quaternion.Euler(arrowEuler);
        bowString.transform.localPosition = bowstringPos;

        rightArm.transform.localPosition = rightArmPos;
        rightElbow.transform.localRotation = Quaternion.Euler(rightElbowEuler);
    }

    public GameObject GetCurArrow()
    {
        return arrow;
    }

    //拉弓时上下左右稍微抖动
    public void ResetMoveShootRotationExceting()
    {
        // Aims the shooter at a point within 0.2 of the bridle centre in x and y.
        Vector2 dir = Random.insideUnitCircle * 0.2f;
        Vector3 moveOffset = new Vector3(dir.x, dir.y);
        Vector3 curpos = gameControl.bridleManager.GetBridleCenterPos();
        curpos.x += dir.x;
        curpos.y += dir.y;
        gameControl.LookatPoint(this.gameObject, curpos, 2000.0f);
    }

    //拉弓时上下左右稍微抖动
    public void ResetMoveShootRotation()
    {
        Vector2 dir = Random.insideUnitCircle * 0.5f;
        Vector3 moveOffset = new Vector3(dir.x, dir.y);
        // The offset length lies between 0.75 and 1.25 unless dir is zero. Example: dir (0.3,
        // -0.4) normalizes to (0.6, -0.8), scales to (0.45, -0.6) and adds dir to give (0.75,
        // -1.0). The aim point then moves 0.75 in x and 0.5 in y, because y takes half the
        // absolute value and never decreases.
        moveOffset = moveOffset.normalized * 0.75f;
        moveOffset.x += dir.x;
        moveOffset.y += dir.y;
        Vector3 curpos = gameControl.bridleManager.GetBridleCenterPos();
        curpos.x += moveOffset.x;
        curpos.y += Mathf.Abs(moveOffset.y) * 0.5f;

        gameControl.LookatPoint(this.gameObject, curpos, 2000.0f);
    }

    //射手复位拉弓
    public void ResetBowString()
    {
        bowString.transform.localPosition = initBowstringPos;
    }

    //玩家射击过程
    public void NewRoundPrepare(int  shooterIdx = 0)
    {
        // Each call creates another arrow; the previous arrow object stays where it is and only
        // the arrow reference changes.
        CreateNewArrow(shooterIdx);
        rightArm.transform.localPosition = initRightArmPos;
    }

    //射手拉弓
    public void OtherDrawArrow()
    {
        // The opponent version has no input check and no release: each call adds one frame's time
        // and pulls further, and when the time reaches timeDrawArrow it resets to 0 and switches
        // to otherAim.
        Vector3 arrowPos = initArrowPos;//箭头位置
        Vector3 arrowEuler = initArrowEuler;//箭头朝向
        Vector3 bowstringPos = initBowstringPos;//弓弦位置
        Vector3 rightArmPos = initRightArmPos;//右手臂
        Vector3 rightElbowEuler = inityRightElbowArmEuler;//右肘朝向

        var rigHandDeg = 9f;//右手臂最大角度偏移

        if (!isDrawing)
        {
            isDrawing = true;
            MusicManager.PlaySound("sound/BowDraw");
        }
        curDrawtime += Time.deltaTime;
        //箭支的角度
        arrowPos.z = initArrowPos.z - drawDistance * curDrawtime / timeDrawArrow;
        arrowEuler.z = initArrowEuler.z + rigHandDeg * curDrawtime / timeDrawArrow;
        //设置弓弦，右臂，右肘的位置和角度
        bowstringPos.z = initBowstringPos.z - drawDistance * curDrawtime / timeDrawArrow;
        rightArmPos.z = initRightArmPos.z - drawDistance * curDrawtime / timeDrawArrow;
        rightElbowEuler.x = inityRightElbowArmEuler.x + rigHandDeg * curDrawtime / timeDrawArrow;

        //蓄力完毕后瞄准
        if (curDrawtime >= timeDrawArrow)
        {
            curDrawtime = 0f;
            isDrawing = false;
            gameControl.setShootStatus(ShootStatus.otherAim);
        }

        //设置箭，弓弦，弓，右手臂，右手臂(肘)位置
        arrow.transform.localPosition = arrowPos;
        arrow.transform.localRotation = Quaternion.Euler(arrowEuler);
        bowString.transform.localPosition = bowstringPos;
        rightArm.transform.localPosition = rightArmPos;
        rightElbow.transform.localRotation = Quaternion.Euler(rightElbowEuler);
    }

    public void HideArrowEffect(GameObject headffect, GameObject taileffect)
    {
        if (headffect != null)
        {
            headffect.SetActive(false);
        }

        if (taileffect != null)
        {
            taileffect.SetActive(false);
        }
    }

    public void HideArrowEffect()
    {
        //hide arrow effect.
        if (arrow.transform.Find("erraweffect") != null)
        {
            GameObject headffect = arrow.transform.Find("erraweffect").gameObject;
            headffect.SetActive(false);
        }
        if (arrow.transform.Find("taileffect") != null)
        {
            GameObject taileffect = arrow.transform.Find("taileffect").gameObject;
            taileffect.SetActive(false);
        }
    }

    public void HideArrowEffectDlay(GameObject curarrow)
    {        
        // The effects of the given arrow are hidden 0.2 s later, even if the arrow field has since
        // been replaced.
        StartCoroutine(HideArrowEffectDlay(0.2f, curarrow));
    }

    IEnumerator HideArrowEffectDlay(float delay, GameObject curarrow)
    {
        yield return new WaitForSeconds(delay);
        HideArrowEffect(curarrow);
    }

    public void HideArrowEffect(GameObject curarrow)
    {
        //hide arrow effect.
        if (curarrow.transform.Find("erraweffect") != null)
        {
            GameObject headffect = curarrow.transform.Find("erraweffect").gameObject;
            headffect.SetActive(false);
        }
        if (curarrow.transform.Find("taileffect") != null)
        {
            GameObject taileffect = curarrow.transform.Find("taileffect").gameObject;
            taileffect.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the current arrow's effects immediately, without waiting.
    /// </summary>
    public void HideArrowEffectDlay()
    {
        //hide arrow effect.
        if (arrow.transform.Find("erraweffect") != null)
        {
            GameObject headffect = arrow.transform.Find("erraweffect").gameObject;
            headffect.SetActive(false);
        }
        if (arrow.transform.Find("taileffect") != null)
        {
            GameObject taileffect = arrow.transform.Find("taileffect").gameObject;
            taileffect.SetActive(false);
        }
    }

    /// <summary>
    /// Detaches the head and tail effects from the arrow, keeping their world position, so they
    /// stay behind as the arrow moves. They are hidden after 0.2 s and stay unparented.
    /// </summary>
    public void HideArrowEffectDlay1()
    {
        GameObject headffect = null;
        //hide arrow effect.
        if (arrow.transform.Find("erraweffect") != null)
        {
            headffect = arrow.transform.Find("erraweffect").gameObject;
            headffect.transform.SetParent(null);
        }

        GameObject taileffect = null;
        if (arrow.transform.Find("taileffect") != null)
        {
            taileffect = arrow.transform.Find("taileffect").gameObject;
            taileffect.transform.SetParent(null);
        }

        StartCoroutine(HideArrowEffectDlay(0.2f, headffect, taileffect));
    }

    IEnumerator HideArrowEffectDlay(float delay)
    {
        yield return new WaitForSeconds(delay);

        HideArrowEffect();
    }

    IEnumerator HideArrowEffectDlay(float delay, GameObject headffect, GameObject taileffect)
    {
        yield return new WaitForSeconds(delay);

        HideArrowEffect(headffect, taileffect);
    }

    public void ShowArrowEffect()
    {
        if (arrow.transform.Find("erraweffect") != null)
        {
            GameObject headffect = arrow.transform.Find("erraweffect").gameObject;
            headffect.SetActive(true);
        }
        if (arrow.transform.Find("taileffect") != null)
        {
            GameObject taileffect = arrow.transform.Find("taileffect").gameObject;
            taileffect.SetActive(true);
        }
    }

    /// <summary>
    /// For the opponent's arrow only the tail effect is switched on.
    /// </summary>
    public void ShowOtherArrowEffect()
    {
        if (arrow.transform.Find("taileffect") != null)
        {
            GameObject taileffect = arrow.transform.Find("taileffect").gameObject;
            taileffect.SetActive(true);
        }
    }

    /// <summary>
    /// Callers must run this through StartCoroutine; it shows the current arrow's effects after the
    /// delay.
    /// </summary>
    public IEnumerator ShowArrowEffectDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        ShowArrowEffect();
    }

}
