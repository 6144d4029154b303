/*
 * Static store of achievement levels and of the player's claimed progress. init must run first: it
 * loads all level records, groups their ids into per-type level lists, and loads the saved count
 * of claimed levels per type. Status and current-level lookups compare that count with live game
 * statistics. ReceiveProc advances the count and saves it, and ResetDailyShowOrder sorts the types
 * so UI code can address them by position. Types are 1-based enum values used as index type-1.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementDataManager
{
    /// <summary>
    /// Records from JSON; GetAchieveData assumes the record with id n sits at position n-1.
    /// </summary>
    static List<AchievementData> achievementDatas;
    /// <summary>
    /// One list per type holding that type's record ids in JSON order, so entry lev-1 is level lev.
    /// </summary>
    static List<List<int>> achieveGrpByType;
    /// <summary>
    /// Per type, how many levels the player has claimed: 0 means none, and a value equal to the
    /// level count means all.
    /// </summary>
    static List<int> completeLev;
    static List<AchievementType> achieveShowOrder;
    /// <summary>
    /// Matches the ten types the switch statements handle; indexes 0..9 stand for types 1..10.
    /// </summary>
    public static int achieveTypeCount = 10;

    public AchievementDataManager()
    {
    }
    public static void init()
    {
        // Order matters: grouping reads achievementDatas, so loading must come first.
        LoadAchieveData();
        GrpDataByType();
        LoadCompleteLev();

        achieveShowOrder = new List<AchievementType>();
    }
    static void LoadAchieveData()
    {
        achievementDatas = JsonUtil.ParseAchievementDatas();
    }
    static void GrpDataByType()
    {
        achieveGrpByType = new List<List<int>>();
        for (int i = 0; i < achieveTypeCount; i++)
        {
            List<int> grp = new List<int>();
            achieveGrpByType.Add(grp);
        }
        for (int i = 0; i < achievementDatas.Count; i++)
        {
            // The enum value minus 1 picks the group, so a record with achiev 3 and id 12 adds 12
            // to group 2.
            achieveGrpByType[(int)achievementDatas[i].achiev-1].Add(achievementDatas[i].id);
        }
    }
    static void LoadCompleteLev()
    {
        completeLev = new List<int>();
        // The saved list is padded with zeros up to ten entries and any extra entries are dropped.
        // The result is saved back, so later reads see exactly ten.
        List<int> tmp = PlayerPrefsX.GetIntList("AchieveCompLevs");
        for (int i = 0; i < achieveTypeCount; ++i)
        {
            if (i < tmp.Count)
            {
                completeLev.Add(tmp[i]);
            }
            else
            {
                completeLev.Add(0);
            }
            
        }
        PlayerPrefsX.SetIntList("AchieveCompLevs", completeLev);
    }
    public static AchievementData GetAchieveData(AchievementType type, int lev)
    {
        // Example: type 2, level 1 reads the first id in group 1, say 4, and returns
        // achievementDatas[3].
        int index = achieveGrpByType[(int)type-1][lev-1];
        return achievementDatas[index-1];

    }
    public static int GetAchieveCompleteLev(AchievementType type)
    {
        return completeLev[(int)type-1];
    }
    /// <summary>
    /// Returns the next level to claim, or the last level once all are claimed. With 3 levels, 1
    /// claimed gives level 2 and 3 claimed gives level 3.
    /// </summary>
    public static AchievementData GetCurLevData(AchievementType type)
    {
        int levCount = achieveGrpByType[(int)type - 1].Count;
        if (GetAchieveCompleteLev(type) >= levCount)
        {
            return GetAchieveData(type, levCount);
        }
        else
        {
            int lev = GetAchieveCompleteLev(type) + 1;
            return GetAchieveData(type, lev);
        }
    }
    /// <summary>
    /// Returns received when every level is claimed, completed when the next level's target is met,
    /// and notComplete otherwise.
    /// </summary>
    public static AchieveStatus GetAchieveStatus(AchievementType type)
    {
        int lev = achieveGrpByType[(int)type - 1].Count;
        if (GetAchieveCompleteLev(type) >= lev)
        {
            return AchieveStatus.received;
        }
        else
        {
            int compLev = GetAchieveCompleteLev(type) + 1;
            if (IsPassAchieveLev(type, compLev))
            {
                return AchieveStatus.completed;
            }
            else
            {
                return AchieveStatus.notComplete;
            }
        }
    }

    public static bool IsPassAchieveLev(AchievementType type,int lev)
    {
        bool isPass = false;
        AchievementData data = GetAchieveData(type, lev);

        switch(type)
        {
            case AchievementType.winTotalGold:
                isPass = GameDataManager.winGold >= data.passdata;
                break;
            case AchievementType.passTrainCount:
                // This uses > while the progress value uses GetUnlockTrainLev() - 1 with >=, so
                // both agree: unlock level 6 shows 5 and passes a target of 5.
                isPass = GameDataManager.GetUnlockTrainLev() > data.passdata;
                break;
            case AchievementType.rushPlayCount:
                isPass = GameDataManager.rushPlayCount >= data.passdata;
                break;
            case AchievementType.classicPlayCount:
                isPass = GameDataManager.classicPlayCount >= data.passdata;
                break;
            case AchievementType.playerLev:
                isPass = GameDataManager.lev >= data.passdata;
                break;
            case AchievementType.passChallengeCount:
                int totalCount = MissionDataManager.GetMissionCount();
                // Passed challenges are the total minus those still open minus those skipped.
                int passCount = totalCount - MissionDataManager.GetUncompleteMissionCount() - MissionDataManager.skipMissionCount;
                isPass = passCount >= data.passdata;
                break;
            case AchievementType.bestScoreInRush:
                isPass = GameDataManager.bestRushScore >= data.passdata;
                break;
            case AchievementType.winGameCount:
                isPass = (GameDataManager.classicWinCount + GameDataManager.rushWinCount) >= data.passdata;
                break;
            case AchievementType.steakWinCount:
                isPass = GameDataManager.winSteakCount >= data.passdata;
                break;
            case AchievementType.hitEyeCount:
                isPass = GameDataManager.hitEyeCount >= data.passdata;
                break;
        }
        // Types not listed in the switch keep false.
        return isPass;
    }
    /// <summary>
    /// Returns the raw value that IsPassAchieveLev compares with the target; the UI uses it for the
    /// progress bar and text. Unknown types give 0.
    /// </summary>
    public static int GetAchievePercentData(AchievementType type)
    {
        switch (type)
        {
            case AchievementType.winTotalGold:
                return GameDataManager.winGold;
            case AchievementType.passTrainCount:
                return GameDataManager.GetUnlockTrainLev() - 1;
            case AchievementType.rushPlayCount:
                return GameDataManager.rushPlayCount;
            case AchievementType.classicPlayCount:
                return GameDataManager.classicPlayCount;
            case AchievementType.playerLev:
                return GameDataManager.lev;
            case AchievementType.passChallengeCount:
                int totalCount = MissionDataManager.GetMissionCount();
                int passCount = totalCount - MissionDataManager.GetUncompleteMissionCount() - MissionDataManager.skipMissionCount;
                return passCount;
            case AchievementType.bestScoreInRush:
                return GameDataManager.bestRushScore;
            case AchievementType.winGameCount:
                return GameDataManager.classicWinCount + GameDataManager.rushWinCount;
            case AchievementType.steakWinCount:
                return GameDataManager.winSteakCount;
            case AchievementType.hitEyeCount:
                return GameDataManager.hitEyeCount;
        }
        return 0;
    }
    /// <summary>
    /// Claims the current level by incrementing the claimed count and saving the whole list. It
    /// does not check status, so callers must first confirm the type is completed.
    /// </summary>
    public static void ReceiveProc(AchievementType type)
    {
        int typeindex = (int)type - 1;
        // Only indexes past the end are rejected, with an error log.
        if (typeindex > completeLev.Count - 1)
        {
            Debug.LogError("ReceiveProc error for type:" + type);
            return;
        }
        completeLev[(int)type - 1] += 1;
        PlayerPrefsX.SetIntList("AchieveCompLevs", completeLev);

        // The log label carries the new claimed count, e.g. the first claim of hitEyeCount sends
        // "hitEye_lev1".
        UmengTrack.Track(UmengTrack.TRACK_ID.achievement, 0,
            GetAchieveTypeString(type, completeLev[(int)type - 1]), "receive", 0.0f, 0.0f);
    }
    static string GetAchieveTypeString(AchievementType type,int lev)
    {
        switch (type)
        {
            case AchievementType.winTotalGold:
                return "winGold_lev" + lev;
            case AchievementType.passTrainCount:
                return "passTrain_lev" + lev;
            case AchievementType.rushPlayCount:
                return "playTimemode_lev" + lev;
            case AchievementType.classicPlayCount:
                return "playClssic_lev" + lev;
            case AchievementType.playerLev:
                return "playLevup_lev" + lev;
            case AchievementType.passChallengeCount:
                return "passChallen_lev" + lev;
            case AchievementType.bestScoreInRush:
                return "timemodeBest_lev" + lev;
            case AchievementType.winGameCount:
                return "winGame_lev" + lev;
            case AchievementType.steakWinCount:
                return "streak_lev" + lev;
            case AchievementType.hitEyeCount:
                return "hitEye_lev" + lev;
        }
        return "none";
    }

    /// <summary>
    /// Must run before GetTypeInOrder and its siblings, since init leaves the order empty. It puts
    /// completed types first, then notComplete, then received, each group in type order. Example:
    /// type 1 notComplete, type 2 completed and type 3 received give [2, 1, 3].
    /// </summary>
    public static void ResetDailyShowOrder()
    {
        achieveShowOrder.Clear();
        int completeCount = 0;
        int notCompleteCount = 0;

        for (int i = 0; i < achieveTypeCount; i++)
        {
            AchievementType type = (AchievementType)(i + 1);
            if(GetAchieveStatus(type) == AchieveStatus.completed)
            {
                // A completed type is inserted at the end of the completed block. notCompleteCount
                // also grows, because the end of that block shifts by one.
                achieveShowOrder.Insert(completeCount, type);
                completeCount++;
                notCompleteCount++;
            }
            else if (GetAchieveStatus(type) == AchieveStatus.notComplete)
            {
                achieveShowOrder.Insert(notCompleteCount, type);
                notCompleteCount++;
            }
            else
            {
                achieveShowOrder.Add(type);
            }
        }
    }
    public static AchievementData GetCurLevDataInOrder(int index)
    {
        AchievementType type = achieveShowOrder[index];
        return GetCurLevData(type);
    }
    public static AchieveStatus GetStatusInOrder(int index)
    {
        AchievementType type = achieveShowOrder[index];
        return AchievementDataManager.GetAchieveStatus(type);
    }
    public static AchievementType GetTypeInOrder(int index)
    {
        AchievementType type = achieveShowOrder[index];
        return type;
    }
    /// <summary>
    /// Counts types whose next level is met but not claimed; this is the number the list screen's
    /// badge shows.
    /// </summary>
    public static int GetCanReceiveCount()
    {
        int canReceiveCount = 0;
        for (int i = 1; i <= achieveTypeCount; ++i)
        {
            if (GetAchieveStatus((AchievementType)i) == AchieveStatus.completed)
            {
                canReceiveCount++;
            }
        }
        return canReceiveCount;
    }
}
