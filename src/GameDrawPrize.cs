/*
 * Runs the prize draws of one prize-mode round: Init sets the round's draw budget, and PrizeDraw
 * is called once per shot. PrizeDraw spends one draw, asks IsDrawPrize whether this shot wins,
 * then picks a forced first prize, a forced equipment prize or a random one. Each prize is
 * recorded in PrizeDataManager and passed to PrizeResult, which applies it to the game data, shows
 * it through the GameControl UI and counts the win. The per-round counters winCount and
 * lefGiftCount, together with PrizeDataManager's lifetime prize state, decide which of the forced
 * rules apply.
 */
using UnityEngine;

public class GameDrawPrize : MonoBehaviour
{
    /// <summary>
    /// Set by Init and used only to reach the game UI, so Init must run before any draw that shows
    /// a result.
    /// </summary>
    private GameControl gameControl;
    //赢的次数
    public int winCount;

    //可抽奖次数
    public int giftTotalCount;

    //剩余抽奖次数
    public int lefGiftCount;

    //--------------------------------------------

    public void Init(int giftCount, GameControl control)
    {
        // Both counters start at the round's gift count. lefGiftCount then drops by one on every
        // PrizeDraw call, hit or miss, and can go below zero if PrizeDraw is called more than
        // giftCount times.
        gameControl = control;
        winCount = 0;
        giftTotalCount = giftCount;
        lefGiftCount = giftCount;
    }

    //是否抽中了过关奖
    private bool IsDrawPrize()
    {
        //第一次首次击中奖必中
        if (IsFirstWinPrize())
        {
            // This is checked before the cap and the random roll, so the first prize
            // PrizeDataManager ever records is guaranteed.
            return true;
        }
        //赢得最后强制奖励:本局中赢三次装备强制至小移动靶后一次赢得奖品
        if (IsWinAtLast())
        {
            // The forced end-of-round prize also bypasses the per-game cap below.
            return true;
        }
        
        //超出最大奖励次数
        if (PrizeDataManager.GetPrizeCount() >= GameConfig.maxDrawTimesInOneGame)
        {
            // Once PrizeDataManager has recorded GameConfig.maxDrawTimesInOneGame prizes, only the
            // two forced rules above can still award one.
            return false;
        }
        // The roll covers 0 to 1 inclusive, so a configured probability of 0.3 wins when the roll
        // is 0.3 or less, about 30% of the time.
        float randPro = Random.Range(0f, 1f);
        return randPro <= GameConfig.drawProbabilityInPrizeMode;         
    }

    //首次击中奖必中
    private bool IsFirstWinPrize()
    {
        return PrizeDataManager.winPrizeCount == 0;
    }

    //赢得最后强制奖励:本局中赢三次装备强制至小移动靶后一次赢得奖品
    private bool IsWinAtLast()
    {
        // PrizeDraw decrements lefGiftCount before this runs, so 0 means the current shot is the
        // round's last. Example with 5 gifts: after the 5th call lefGiftCount is 0, and with only
        // 2 wins so far the first clause forces a prize. After the 4th call lefGiftCount is 1, and
        // with 1 win the second clause forces one.
        return (winCount < 3 && lefGiftCount <= 0) || (winCount < 2 && lefGiftCount <= 1) || (lefGiftCount <= 0 && PrizeDataManager.GetEquipPrize() == null);
    }

    //赢得最后强制奖励:本局中是否必中装备
    private bool IsWinEquip()
    {
        // Forces equipment when the last draw arrives and PrizeDataManager holds no equipment
        // prize, or when this round already has four wins and still none.
        return (lefGiftCount <= 0 && PrizeDataManager.GetEquipPrize() == null) || (winCount >= 4 && PrizeDataManager.GetEquipPrize() == null);
    }

    //抽取特殊中奖
    private bool CheckMustPrize()
    {
        //首次中奖
        if (IsFirstWinPrize())
        {
            FirstDraw();
            return true;
        }
        if (IsWinAtLast())
        {
            // PrizeDraw spends another draw here. Because the lower lefGiftCount keeps IsWinAtLast
            // true, its gate passes and it awards either the forced equipment or a random prize.
            PrizeDraw();
            return true;
        }
        return false;
    }

    //首次击中奖必中
    protected PrizeInfo FirstDraw()
    {
        PrizeInfo prizeInfo = new PrizeInfo();
        prizeInfo.awardType = AwardType.equip;
        prizeInfo.count = DrawCount(prizeInfo.awardType);
        // The first prize always comes from the special-equipment pool, unlike MustEquipDraw,
        // which goes through DrawId's 70/30 split.
        prizeInfo.id = DrawSpecialEquip();

        // The prize is stored before PrizeResult so it counts toward
        // PrizeDataManager.GetPrizeCount on later draws.
        PrizeDataManager.AddNewPrize(prizeInfo);
        PrizeResult(prizeInfo);
        return prizeInfo;
    }

    //赢得最后强制奖励:本局中赢三次装备强制至小移动靶后一次赢得奖品
    protected PrizeInfo MustEquipDraw()
    {
        PrizeInfo prizeInfo = new PrizeInfo();
        prizeInfo.awardType = AwardType.equip;
        prizeInfo.count = DrawCount(prizeInfo.awardType);
        prizeInfo.id = DrawId(prizeInfo.awardType);

        PrizeDataManager.AddNewPrize(prizeInfo);
        PrizeResult(prizeInfo);
        return prizeInfo;
    }

    //显示未中奖
    public void ShowNoPrize()
    {
        gameControl.GetGameUi().ShowNoPrize();
    }

    //显示中奖
    public void ShowPrize(PrizeInfo prizeInfo)
    {
        gameControl.GetGameUi().ShowPrize(prizeInfo);
    }

    //产生一次抽奖
    public void PrizeDraw(bool isHit = true)
    {
        // The draw is spent even when the shot misses, so missed shots also move the round toward
        // its forced last-draw rules.
        lefGiftCount--;
        if (!isHit)
        {
            return;
        }
        //抽到了一次空奖
        if (!IsDrawPrize())
        {
            // A losing hit still pays 500 gold, but it leaves winCount and PrizeDataManager's
            // prize records unchanged.
            GameDataManager.ChangeGold(500);
            ShowNoPrize();
            return;
        }
        
        //第一次抽奖必中
        if (IsFirstWinPrize())
        {
            FirstDraw();
            return;
        }
        //赢得最后强制奖励:本局中赢三次装备强制至小移动靶后一次赢得装备奖品
        if (IsWinEquip())
        {
            MustEquipDraw();
            return;
        }
        PrizeInfo prizeInfo = RandomPrizeDraw();
    }

    //随机中奖
    public PrizeInfo RandomPrizeDraw()
    {
        PrizeInfo prizeInfo = new PrizeInfo();
        // Type is drawn first because both the count and the id depend on it.
        prizeInfo.awardType = DrawAwardType();
        prizeInfo.count = DrawCount(prizeInfo.awardType);
        prizeInfo.id = DrawId(prizeInfo.awardType);

        PrizeDataManager.AddNewPrize(prizeInfo);
        PrizeResult(prizeInfo);
        return prizeInfo;
    }

    //奖励结果
    private void PrizeResult(PrizeInfo prizeInfo)
    {
        // CollectAward runs first because, for equipment, CollectEquip fills orcData1, orcData2
        // and isNew on prizeInfo before it is passed to ShowPrize.
        CollectAward(prizeInfo);
        ShowPrize(prizeInfo);

        winCount++;
        PrizeDataManager.AddWinCount();
    }

    //抽取是否是最后一次打移动靶时中奖
    private bool IsWinEquipAtLast()
    {
        // Stricter than the first clause of IsWinAtLast: it needs the last draw, fewer than three
        // wins, and no equipment prize, all at once.
        return winCount < 3 && lefGiftCount <= 0 && PrizeDataManager.GetEquipPrize() == null;
    }

    //抓数据类型
    private AwardType DrawAwardType()
    {
        // The thresholds are cumulative. With equip 0.1, cash 0.2, strength 0.1 and prop 0.2, a
        // roll of 0.25 falls in (0.1, 0.3] and gives diamond, while 0.65 passes every band and
        // gives gold. If the four values sum to 1 or more, gold is never chosen.
        float awardPro = Random.Range(0f, 1f);
        float rangeFloor = GameConfig.equipProbabilityInPrizeMode;
        if(awardPro <= rangeFloor)
        {
            return AwardType.equip;
        }

        rangeFloor += GameConfig.cashProbabilityIn;
        if (awardPro <= rangeFloor)
        {
            return AwardType.diamond;
        }

        rangeFloor += GameConfig.strengthProbabilityInPrizeMode;
        if (awardPro <= rangeFloor)
        {
            return AwardType.strength;
        }

        rangeFloor += GameConfig.propProbabilityIn;
        if (awardPro <= rangeFloor)
        {
            return AwardType.prop;
        }
        return AwardType.gold;
    }

    //抓奖励数量
    private int DrawCount(AwardType awType)
    {
        //装备固定数量
        if (awType == AwardType.equip)
        {
            return 1;
        }
        //金币随机
        else if (awType == AwardType.gold)
        {
            // Integer Random.Range excludes its maximum, so this gives 1000 to 10000 in steps of
            // 1000.
            return Random.Range(1, 11) * 1000;
        }
        //钻石随机
        else if (awType == AwardType.diamond)
        {
            // 1 to 5 diamonds.
            return Random.Range(1, 6);
        }
        //体力随机
        else if (awType == AwardType.strength)
        {
            // 1 or 2 strength.
            return Random.Range(1, 3);
        }
        //道具随机
        else if (awType == AwardType.prop)
        {
            // 1 or 2 of the prop.
            return Random.Range(1, 3);
        }
        return 1;
    }

    //抓ID
    private int DrawId(AwardType awType)
    {
        //道具随机
        if (awType == AwardType.prop)
        {
            // Yields a prop id from 1 to propCount inclusive; CollectAward casts it to
            // GamePropType.
            return Random.Range(1, GameDataManager.propCount + 1);
        }
        //装备随机
        else if (awType == AwardType.equip)
        {
            return DrawEquipId();
        }
        // Gold, diamond and strength get id 1, which CollectAward does not read for those types.
        return 1;
    }

    //----------------------装备产生机制-----------------------
    //抽装备ID
    private int DrawEquipId()
    {
        // A roll of 0 to 99 sends 70% of draws straight to the special pool. The other 30% try the
        // starred prize pool and fall back to the special pool when DrawPrizeEquip returns -1.
        int specPower = Random.Range(0, 100);
        if (specPower < 70)
        {
            return DrawSpecialEquip();
        }
        int equipId = DrawPrizeEquip();
        if (equipId == -1)
        {
            return DrawSpecialEquip();
        }
        return equipId;
    }

    //抽取特殊装备
    private int DrawSpecialEquip()
    {
        // Picks a uniform index into the special-equipment list, then maps it to an equipment id.
        int specEquipcount = Random.Range(0, EquipDataManager.GetSpecEquipCount());
        return EquipDataManager.GetSpecEquip(specEquipcount);
    }

    //抽奖励装备
    private int DrawPrizeEquip()
    {
        // Out of 1000: 0–19 gives 4 stars (2%), 20–79 gives 3 (6%), 80–249 gives 2 (17%), 250–399
        // gives 1 (15%), and the rest gives 0 stars (60%). For example, a roll of 300 selects a
        // 1-star item.
        int prizeStarPower = Random.Range(0, 1000);
        int starCount;
        if (prizeStarPower < 20)
        {
            starCount = 4;
        }
        else if (prizeStarPower < 80)
        {
            starCount = 3;
        }
        else if (prizeStarPower < 250)
        {
            starCount = 2;
        }
        else if (prizeStarPower < 400)
        {
            starCount = 1;
        }
        else
        {
            starCount = 0;
        }

        int equipSelect = Random.Range(0, EquipDataManager.GetPrizeStarEquipCount(starCount));
        int equipId = EquipDataManager.GetPrizeEquip(starCount, equipSelect);
        // An item the player already owns is rejected with -1, which DrawEquipId turns into a
        // special-pool draw.
        if (EquipDataManager.IsOwnedThisEquip(equipId))
        {
            //原先有该装备
            equipId = -1;
        }
        return equipId;
    }

    //收集奖品
    private void CollectAward(PrizeInfo prizeInfo)
    {
        //如果是金币保存结果
        if (prizeInfo.awardType == AwardType.gold)
        {
            // Each currency branch applies the amount to GameDataManager, then reports the same
            // amount to UmengTrack; equipment is handled by CollectEquip instead.
            GameDataManager.ChangeGold(prizeInfo.count);
            UmengTrack.Track(UmengTrack.TRACK_ID.miniGame, 0, "gold", string.Empty, prizeInfo.count, 1);
        }
        //如果是钻石保存结果
        else if (prizeInfo.awardType == AwardType.diamond)
        {
            GameDataManager.ChangeDiamond(prizeInfo.count);
            UmengTrack.Track(UmengTrack.TRACK_ID.miniGame, 0, "diamond", string.Empty, prizeInfo.count, 1);
        }
        //如果是道具保存结果
        else if (prizeInfo.awardType == AwardType.prop)
        {
            GameDataManager.ChangeProp((GamePropType)prizeInfo.id, prizeInfo.count);
            UmengTrack.SendBonusPropToUmeng((GamePropType)prizeInfo.id, prizeInfo.count);
        }
        else if (prizeInfo.awardType == AwardType.strength)
        {
            GameDataManager.ChangeStrenth(prizeInfo.count);
            UmengTrack.Track(UmengTrack.TRACK_ID.miniGame, 0, "strength", string.Empty, prizeInfo.count, 1);
        }
        else if (prizeInfo.awardType == AwardType.equip)
        {
            CollectEquip(prizeInfo);
        }
    }

    //收集装备
    private void CollectEquip(PrizeInfo prizeInfo)
    {
        // Reads levelDataList[0] unconditionally, so every prize equipment needs at least one
        // level entry; a second entry is optional.
        EquipData equipData = EquipDataManager.GetEquipData(prizeInfo.id);
        Debug.LogWarning("CollectEquip: equipId=:" + prizeInfo.id);
        prizeInfo.orcData1 = EquipDataManager.GetEquipPropData(equipData, (PropType)equipData.levelDataList[0].propType);
        if (equipData.levelDataList.Count >= 2)
        {
            prizeInfo.orcData2 = EquipDataManager.GetEquipPropData(equipData, (PropType)equipData.levelDataList[1].propType);
        }
        // Ownership is checked before ObtainNewEquipNoequip adds the item, so isNew reflects the
        // state before this prize. A duplicate special item is still reported and still goes
        // through CheckSpecEquipLevup.
        if (EquipDataManager.IsOwnedThisEquip(prizeInfo.id))
        {
            prizeInfo.isNew = false;
        }
        else
        {
            EquipDataManager.ObtainNewEquipNoequip(equipData);
            prizeInfo.isNew = true;
        }
        CheckSpecEquipLevup(equipData);
        UmengTrack.Track(UmengTrack.TRACK_ID.BonusItem, 2, "system", EquipDataManager.GetEquipData(prizeInfo.id).name, prizeInfo.count,1);
    }

    //检测是否产生装备的额外属性
    protected void CheckSpecEquipLevup(EquipData equipData)
    {
        // Only equipment with isSpec equal to 1 gains the bonus.
        if (equipData.isSpec != 1)
        {
            return;
        }
        // A bonus of 1 to 3 is split randomly between property slots 0 and 1. For example,
        // levupAdd 3 with firstProp 1 gives slot 1 a share of 2. If slot 0 would hit its maximum,
        // the whole bonus goes to slot 1, and the other way round; if both would, nothing is
        // added.
        int levupAdd = Random.Range(1, 4);
        int firstProp = Random.Range(0, levupAdd + 1);
        int secondLevup = levupAdd - firstProp;

        if (EquipDataManager.IsSpecLevupMax(equipData.id, 0, firstProp) && EquipDataManager.IsSpecLevupMax(equipData.id, 1, secondLevup))
        {
            firstProp = 0;
            secondLevup = 0;
        }
        else if (EquipDataManager.IsSpecLevupMax(equipData.id, 0, firstProp))
        {
            firstProp = 0;
            secondLevup = levupAdd;
        }
        else if (EquipDataManager.IsSpecLevupMax(equipData.id, 1, secondLevup))
        {
            firstProp = levupAdd;
            secondLevup = 0;
        }
        EquipDataManager.AddSpecEquipProp(equipData.id, 0, firstProp);
        EquipDataManager.AddSpecEquipProp(equipData.id, 1, secondLevup);
    }
}
