/*
 * Keeps static, process-wide mission state: the mission definitions parsed from config, a
 * per-mission completion bitmap saved in PlayerPrefs, the ascending list of unfinished mission
 * indices, and the current pool of missions offered to the player, saved as "MissionPool".
 * InitMissionData has to run first because every other method reads these lists. Batch generation
 * widens the random window over unfinished missions as more of them are completed. Callers refer
 * to pool entries by pool position, while the bitmap and mission data are keyed by mission index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class MissionDataManager {
	public static bool isMissionDataLoaded = false;
    public static int curIndex = 0;

    private static List<GameLevData> missionDatas = new List<GameLevData>();

    /// <summary>
    /// Completion bitmap with 32 missions per int. Bit i set means mission i is finished.
    /// </summary>
    private static int[] mapsetMission;
    private static List<int> uncompeleteMissions = new List<int>();

    private static List<int> curMissions = new List<int>();

    //已跳过挑战数
    public static int skipMissionCount = 0;

    public static void InitMissionData()
    {
        missionDatas = JsonUtil.parseMissionDatas("Conf/MissionsData", "missionData");
        BitMapManager.LoadLoacalBitmap(missionDatas.Count, out mapsetMission, "mapsetMission");
        // The unfinished list has to be built from the bitmap before the pool is read, because an
        // empty saved pool is regenerated from it.
        ResetUncompeleteMissions();
        ReadLocalMissionsPool();
        skipMissionCount = PlayerPrefs.GetInt("skipMissionCount", 0);
    }

    public static void LoadLoacalMapsetMission()
    {
        int bitLength = 32;
        // One int more than the full words needed. For example, 70 missions gives 70/32+1 = 3
        // ints, which is 96 bits.
        int bitCount = missionDatas.Count / bitLength + 1;

        mapsetMission = new int[bitCount];
        for (int i = 0; i < bitCount; ++i)
        {
            mapsetMission[i] = 0;
        }

        int[] temp = PlayerPrefsX.GetIntArray("mapsetMission");
        for (int i = 0; i < temp.Length; i++)
        {
            // Saved bits are ORed into the zeroed array and the result is written back.
            mapsetMission[i] = mapsetMission[i] | temp[i];
        }
        PlayerPrefsX.SetIntArray("mapsetMission", mapsetMission);
    }

    public static int[] GetBitMaps()
    {
        return mapsetMission;
    }
    #region SaveLoad
    public static void SaveLoacalMapsetMission()
    {
        PlayerPrefsX.SetIntArray("mapsetMission", mapsetMission);
    }

    public static bool GetBitmapMission(int id)
    {
        int bitLength = 32;
        // For example, id 37 maps to word 1 and bit 5.
        int byteNum = id / bitLength;
        int bitNum = id % bitLength;

        int temp = 1 << bitNum;
        return Convert.ToBoolean(mapsetMission[byteNum] & temp);
    }

    //设置本地缓存
    public static void SetBitmapMission(int id, bool isFinish)
    {
        int bitLength = 32;
        int byteNum = id / bitLength;
        int bitNum = id % bitLength;

        int temp = 1 << bitNum;
        if (isFinish)
        {
            mapsetMission[byteNum] = mapsetMission[byteNum] | temp;
        }
        else
        {
            mapsetMission[byteNum] = mapsetMission[byteNum] & ~temp;
        }

        // Each change is saved to PlayerPrefs immediately.
        PlayerPrefsX.SetIntArray("mapsetMission", mapsetMission);
    }
    #endregion

    public static int GetMissionCount()
    {
        return missionDatas.Count;
    }
    public static GameLevData GetMissionData(int id)
    {
        // Returns null when no data is loaded or the id is at or past the end of the list.
        if(missionDatas.Count == 0 || id >= missionDatas.Count)
        {
            return null;
        }
        return missionDatas[id];
    }

    public static int GetUncompleteMissionCount()
    {
        return uncompeleteMissions.Count;
    }
    #region Reset
    public static void ResetUncompeleteMissions()
    {
        uncompeleteMissions.Clear();
        // The list is built in ascending mission order. GenerateBitchMission relies on that when
        // it takes the first entries or a window at the front of the list.
        for (int i = 0; i < missionDatas.Count; i++)
        {
            if (!BitMapManager.GetBitmap(mapsetMission, i))
            {
                uncompeleteMissions.Add(i);
            }
        }
    }

    public static void CheckMissionFinish(int id)
    {
        if (BitMapManager.GetBitmap(mapsetMission,id))
        {
            int pos = uncompeleteMissions.IndexOf(id);
            if (pos != -1)
            {
                uncompeleteMissions.RemoveAt(pos);
            } 
        }
        
    }

    public static void FinishOneMission(int id)
    {
        BitMapManager.SetBitmap(mapsetMission,id, true,"mapsetMission");  
        int pos = uncompeleteMissions.IndexOf(id);
        if (pos != -1)
            uncompeleteMissions.RemoveAt(pos);
    }

    #endregion
    public static bool CanReflushMission()
    {
        // True once at least prepMissionCount missions are finished and more than five remain.
        return uncompeleteMissions.Count <= (missionDatas.Count - GameConfig.prepMissionCount)
               && uncompeleteMissions.Count > 5;
    }

    public static int GetCompleteCount()
    {
        return missionDatas.Count - uncompeleteMissions.Count;
    }
    //返回挑战关卡数
     
    public static int GenerateBitchMission()
    {
        curMissions.Clear();
        int batchCount = 5;

        if (uncompeleteMissions.Count <= batchCount)
        {
            for (int i = 0; i < uncompeleteMissions.Count; i++)
            {
                curMissions.Add(uncompeleteMissions[i]);
            }

            PlayerPrefsX.SetIntList("MissionPool", curMissions);

            return uncompeleteMissions.Count;
        }

        int noRandomLev = GameConfig.norandomMissionCOunt;
       int level35 = 50, level65= 75, level90 = 100, level120 = 130;
       int seg35 = 35, seg65 = 65, seg90 = 90, seg120 = 120;

        int finishCount = missionDatas.Count - uncompeleteMissions.Count;
        if (uncompeleteMissions.Count > (missionDatas.Count - noRandomLev))
        {
            for (int i = 0; i < batchCount; ++i)
            {
                curMissions.Add(uncompeleteMissions[i]);
            }
        }
        else if (uncompeleteMissions.Count > (missionDatas.Count - seg35))
        {
            // Example: with 100 missions and 20 finished, the window is 50 - 20 = 30, so picks
            // come from the 30 lowest unfinished indices.
            GeneralCurMissisonWithLimit(level35 - finishCount);
        }
        else if (uncompeleteMissions.Count > (missionDatas.Count - seg65))
        {
            GeneralCurMissisonWithLimit(level65 - finishCount);
        }
        else if (uncompeleteMissions.Count > (missionDatas.Count - seg90))
        {
            GeneralCurMissisonWithLimit(level90 - finishCount);
        }
        else if (uncompeleteMissions.Count > (missionDatas.Count - seg120))
        {
            GeneralCurMissisonWithLimit(level120 - finishCount);
        }
        else
        {
            for (int i = 0; i < batchCount; ++i)
            {
                int r;
                do
                {
                    // Redraws until it gets a mission not already in the pool. This terminates
                    // because more than five unfinished remain at this point.
                    int curIdx = UnityEngine.Random.Range(0, uncompeleteMissions.Count);
                    r = uncompeleteMissions[curIdx];
                } while (curMissions.IndexOf(r) >= 0);
                curMissions.Add(r);
            }
        }

        PlayerPrefsX.SetIntList("MissionPool", curMissions);
        return batchCount;
    }

    /// <summary>
    /// Draws five distinct missions from the first max entries of the unfinished list. Because the
    /// picks must be distinct, the window needs at least five entries.
    /// </summary>
    private static void GeneralCurMissisonWithLimit(int max)
    {
        for (int i = 0, batchCount = 5; i < batchCount; i++)
        {
            int r;
            do
            {
                int curIdx = UnityEngine.Random.Range(0, max);
                r = uncompeleteMissions[curIdx];
            } while (curMissions.IndexOf(r) >= 0);
            curMissions.Add(r);
        }
    }
    /// <summary>
    /// The index is a pool position, not a mission id. The shortened pool is saved at once.
    /// </summary>
    public static void RemoveMissionAfterAward(int index)
    {
        curMissions.RemoveAt(index);
        PlayerPrefsX.SetIntList("MissionPool", curMissions);
    }

    public static List<int> GetCurMissionsPool()
    {
        // Returns the live list, so callers see later changes to the pool.
        return curMissions;
    }

    private static void ReadLocalMissionsPool()
    {
        curMissions = PlayerPrefsX.GetIntList("MissionPool");
        if (curMissions.Count == 0)
        {
            GenerateBitchMission();
        }
    }

    private static void ReadLocalMissionsAwards()
    {

        if (curMissions.Count == 0)
        {
            GenerateBitchMission();
        }
    }

    public static int GetCurMissionDataId()
    {
        // curIndex is a pool position, and this converts it to the mission index.
        return curMissions[curIndex];
    }

    public static GameLevData GetCurMissionData(int index)
    {
        return missionDatas[curMissions[index]];
    }

    public static GameLevData GetCurMissionLevData()
    {
        return missionDatas[GetCurMissionDataId()];
    }

    public static void SkipAMission()
    {
        skipMissionCount++;

        PlayerPrefs.SetInt("skipMissionCount", skipMissionCount);
        PlayerPrefs.Save();
    }

    public static int GetFinishChallengeCount()
    {
        // Counts finished missions minus skipped ones. For example, 100 total, 70 unfinished and 4
        // skips gives 26.
        return  GetMissionCount() - GetUncompleteMissionCount() - skipMissionCount;
    }
}
