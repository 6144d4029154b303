/*
 * Holds the daily task state in static fields: for each day it draws dailyCount-1 distinct task
 * types, adds the all-complete type, and picks one data entry for each of these slots. It then
 * tracks progress, completion and reward collection per slot, and stores all of it in PlayerPrefs.
 * Init must run before anything else: it loads the data, restores or redraws the types and
 * entries, resets progress when IsNeedRefreshDaily reports a new day or a data refresh, and builds
 * the display order. The slot-indexed lists and bitmaps line up by position in curTaskTypes, while
 * UI calls pass panel positions that are mapped to slots through the entry's task type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;


public class DailyDataManager {

    /// <summary>
    /// Number of slots per day, the all-complete slot included; dailyCount-1 of them get randomly
    /// drawn types.
    /// </summary>
    public static int dailyCount = 6;
    /// <summary>
    /// Sizes dailyGrpByType, so task type values are expected to run from 1 up to this count.
    /// </summary>
    public static int typeCount = 7;//目前任务类型总数

    static List<DailyData> dailyDatas;
    /// <summary>
    /// Entry ids grouped by task type: list t-1 holds the ids whose task is type t.
    /// </summary>
    static List<List<int>> dailyGrpByType;
    /// <summary>
    /// Chosen entry id per slot, parallel to curTaskTypes, so dailyInuse[i] belongs to type
    /// curTaskTypes[i].
    /// </summary>
    static List<int> dailyInuse;
    /// <summary>
    /// Entry ids in the order the panel lists them; ResetDailyShowOrder rebuilds it and the two
    /// Refresh...ShowOrder methods move single entries.
    /// </summary>
    static List<int> dailyShowOrder;
    /// <summary>
    /// Number of slots with the complete bit set; recounted at Init, raised by CompleteTask and
    /// zeroed by RefreshDailyTask.
    /// </summary>
    public static int dailyCompleteCount;
    static string lastDailyTime;
    /// <summary>
    /// Both bitmaps are indexed by slot position in curTaskTypes.
    /// </summary>
    static int[] completeBitmap;//完成记录
    static int[] receiveBitmap;//领取记录
    static List<int> curTaskTypes;//每日任务类型表
    static List<int> completePercent;//当前类型进度
    public static bool isAllReceived;

    public static void Init(){
        dailyDatas = JsonUtil.ParseDailyDatas ();
        lastDailyTime = PlayerPrefs.GetString("lastDailyTime", string.Empty);
        isAllReceived = Convert.ToBoolean(PlayerPrefs.GetInt("isAllDailyReceived", 0));
        dailyShowOrder = new List<int>();
        //按类型分类
        GrpByType();
        //加载完成度
        LoadCompPercent();
        //初始化数据
        ReorderDailyDataByType();
        // Runs after the two loaders so that they read the stored lastDailyTime; RefreshDailyTask
        // overwrites it with the current time.
        CheckRefreshDailyTask();
        // Needs dailyInuse and both bitmaps, so it comes after the refresh check has reset them if
        // needed.
        ResetDailyShowOrder();
        //统计已完成数量
        CalCompleteCount();
    }

    //按类型分类
    static void GrpByType(){
        dailyGrpByType = new List<List<int>>();
        for (int i = 0; i < typeCount; i++) {
            List<int> grpData = new List<int>();
            dailyGrpByType.Add(grpData);
        }
        for (int i = 0; i < dailyDatas.Count; i++) {
            DailyData data = dailyDatas [i];
            // A task value outside 1..typeCount would index past the groups.
            dailyGrpByType [(int)(data.task) - 1].Add (data.id);
        }
    }

    static void ReorderDailyDataByType(){
        dailyInuse = new List<int>();
        List<int> savedInuse = PlayerPrefsX.GetIntList("dailyInuseIds");
        // Saved ids are reused only when the slot count matches and no refresh is due.
        bool keepSaved = savedInuse.Count == curTaskTypes.Count && !IsNeedRefreshDaily();
        for (int i = 0; i < curTaskTypes.Count; i++) {
            //每天任务类型取自curTaskTypes
            int type = curTaskTypes [i];
            // A saved id is kept only if it still belongs to this slot's type, e.g. a slot of type
            // 4 keeps id 12 only if group 3 lists 12.
            if (keepSaved && dailyGrpByType [type - 1].IndexOf (savedInuse [i]) >= 0) {
                dailyInuse.Add (savedInuse [i]);
                continue;
            }
            int typedCount = dailyGrpByType [type - 1].Count;
            // Integer Random.Range excludes the upper bound, so index runs 0..typedCount-1; each
            // drawn type needs a non-empty group.
            int index = UnityEngine.Random.Range (0, typedCount);
            int dataID = dailyGrpByType[type-1][index];
            dailyInuse.Add (dataID);
        }
        PlayerPrefsX.SetIntList("dailyInuseIds", dailyInuse);
    }

    static void LoadCompPercent(){
        completePercent = new List<int>();
        curTaskTypes = new List<int> ();//每日任务类型
        List<int> ableTaskType = new List<int>(); //随机选取任务类型
        // Candidates are data indices, not types; each one is removed after its check, so no entry
        // is tried twice.
        for (int i = 0; i < dailyDatas.Count; i++) {
            ableTaskType.Add (i);
        }
        int picked = 0;
        List<int> savedTaskTypes = PlayerPrefsX.GetIntList("dailyTaskTypes");
        // Stored types are reused when dailyCount-1 of them were saved and no refresh is due;
        // otherwise new ones are drawn.
        if (savedTaskTypes.Count == dailyCount-1 && !IsNeedRefreshDaily()) {
            curTaskTypes = savedTaskTypes;
            picked = dailyCount-1;
        }
        while (picked < dailyCount-1) {
            int random = UnityEngine.Random.Range(0, ableTaskType.Count);
            int id = ableTaskType [random];
            int taskType = (int)dailyDatas [id].task;
            // Skips the all-complete type and any type already taken, so the drawn types are
            // distinct.
            if (dailyDatas [id].task != TaskType.completeDaily && curTaskTypes.IndexOf(taskType) < 0) {
                curTaskTypes.Add (taskType);
                picked++;
            }
            ableTaskType.RemoveAt (random);
        }
        // Saved before the all-complete type is appended, which is why the stored count is
        // compared with dailyCount-1.
        PlayerPrefsX.SetIntList("dailyTaskTypes", curTaskTypes);
        //加上每日六的全部完成任务类型
        curTaskTypes.Add((int)(TaskType.completeDaily));
        // Sorting by type value fixes the slot order, e.g. drawn 5,2,1,6,4 become 1,2,4,5,6 with
        // the all-complete value placed by its number; every slot-indexed list follows this order.
        PublicFunction.QSortListInt(ref curTaskTypes, 0, curTaskTypes.Count - 1);
        //每日任务对应数据
        List<int> compPercentList = PlayerPrefsX.GetIntList("dailyCompPercent");
        // On a data refresh the stored progress and bitmaps are not read; RefreshDailyTask later
        // rebuilds them with zeros.
        if (GameDataManager.isNeedRefreshData) {
            return;
        }else{
            AssignDailyTask(compPercentList);
        }
    }

    static void AssignDailyTask(List<int> compPercentList){
        //每日任务数据赋值
        for (int i = 0; i < curTaskTypes.Count; i++) {
            // Reads one stored value per slot, so the stored list must hold at least
            // curTaskTypes.Count entries.
            completePercent.Add (compPercentList [i]);
        }
        //初始化任务完成情况与领取情况
        BitMapManager.LoadLoacalBitmap(curTaskTypes.Count, out completeBitmap, "DailyCompleteBitmap");
        BitMapManager.LoadLoacalBitmap(curTaskTypes.Count, out  receiveBitmap, "DailyReceiveBitmap");
    }

    static void AdjustDailyTask(List<int> compPercentList){
        //每日任务数据赋值
        for (int i = 0; i < dailyDatas.Count; i++) {
            if (i < compPercentList.Count) {
                completePercent [i] = compPercentList [i];
            } else {
                completePercent.Add (0);
            }
        }
        BitMapManager.LoadLoacalBitmap(curTaskTypes.Count, out completeBitmap, "DailyCompleteBitmap");
        BitMapManager.LoadLoacalBitmap(curTaskTypes.Count, out  receiveBitmap, "DailyReceiveBitmap");

        //存储新的每日任务度数据
        PlayerPrefsX.SetIntList("dailyCompPercent", completePercent);
    }

    //统计
    public static void CalCompleteCount(){
        // Counts set complete bits across all slots, the all-complete slot included.
        dailyCompleteCount = 0;
        for (int i = 0; i < curTaskTypes.Count; i++) {
            if (GetTaskBitmap(i)) {
                dailyCompleteCount++;
            }
        }
    }

    //重置每日任务
    static void RefreshDailyTask(){
        dailyCompleteCount = 0;
        // This string is what IsNeedRefreshDaily checks on later calls.
        lastDailyTime = System.DateTime.Now.ToString();
        isAllReceived = false;
        PlayerPrefs.SetInt("isAllDailyReceived", 0);
        PlayerPrefs.SetString("lastDailyTime", lastDailyTime);
        PlayerPrefs.Save();
        // Both bitmaps are zeroed for the current slot count and written back below together with
        // the zeroed progress list.
        BitMapManager.ResetBitMap(curTaskTypes.Count, out completeBitmap, "DailyCompleteBitmap");
        BitMapManager.ResetBitMap(curTaskTypes.Count, out receiveBitmap, "DailyReceiveBitmap");
        completePercent.Clear();
        for (int i = 0; i < curTaskTypes.Count; i++) {
            completePercent.Add (0);
        }
        PlayerPrefsX.SetIntArray("DailyCompleteBitmap", completeBitmap);
        PlayerPrefsX.SetIntArray("DailyReceiveBitmap", receiveBitmap);
        PlayerPrefsX.SetIntList("dailyCompPercent", completePercent);
    }

    public static void CheckRefreshDailyTask(){
        if (IsNeedRefreshDaily()) {
            RefreshDailyTask ();
        }
    }

    //新的一天或数据版本更新时需要刷新
    static bool IsNeedRefreshDaily(){
        return CDManager.IsDayRefresh(lastDailyTime)||GameDataManager.isNeedRefreshData;
    }

    public static bool GetTaskBitmap(int index){
        return BitMapManager.GetBitmap (completeBitmap, index);
    }

    public static bool GetTaskReceiveBitMap(int index){
        return BitMapManager.GetBitmap (receiveBitmap, index);
    }

    public static DailyData GetDailyData(int id){
        // Ids are 1-based positions in dailyDatas: id 3 reads dailyDatas[2], while 0 or anything
        // past the end gives null.
        if (id >0 && id <= dailyDatas.Count) {
            return dailyDatas [id - 1];
        } else {
            return null;
        }
    }

    //显示界面数据（按显示顺序）
    public static DailyData GetDailyDataShow(int index){
        // index is a panel position; the id stored there is looked up as a 1-based data position.
        if (index >= 0 && index < dailyShowOrder.Count) {
            int id = dailyShowOrder [index];
            return dailyDatas [id-1];
        } else {
            return null;
        }
    }

    //返回各类型挑选出的数据表
    public static DailyData GetDailyDataInUse(int index){
        // index is a slot position, matching curTaskTypes and the bitmaps.
        if (index >= 0 && index < dailyInuse.Count) {
            int id = dailyInuse [index];
            return dailyDatas [id-1];
        } else {
            return null;
        }
    }

    public static int GetDailyDataCount(){
        return dailyDatas.Count;
    }

    public static int GetDailyDataInuseCount(){
        return dailyInuse.Count;
    }

    //根据任务类型返回每日任务数据
    public static DailyData GetDailyDataWithType(TaskType type){
        int index = GetIndexOfCurTasks (type);
        if (index == -1) {
            Debug.Log ("there is no type of data :" + type);
            return null;
        }
        return GetDailyDataInUse (index);
    }

    //检查每日任务是否完成
    public static bool IsTaskComplete(TaskType type){
        if (type == TaskType.completeDaily) {
            // The all-complete slot counts as done once dailyCount-1 rewards have been collected,
            // read from the receive bitmap, e.g. 5 received bits with dailyCount 6.
            int receiveCount = GetReceiveCount ();
            return receiveCount >= (dailyCount-1);
        }
        int index = GetIndexOfCurTasks (type);
        if (index == -1) {
            Debug.LogError ("there is no type of data :" + type);
            return false;
        }
        DailyData data = GetDailyDataInUse (index);
        // Regular slots compare progress with the entry's target, e.g. progress 3 against passdata
        // 3 is complete.
        return completePercent [index] >= data.passdata;
    }

    //获取下标
    static int GetIndexOfCurTasks(TaskType type){
        return curTaskTypes.IndexOf ((int)type);
    }

    public static void CompleteTask(int index, TaskType type){
        // CheckCompleteTask calls this only while the slot's complete bit is clear, so the count
        // rises once per slot.
        dailyCompleteCount++;
        BitMapManager.SetBitmap (completeBitmap, index, true, "DailyCompleteBitmap");
        UmengTrack.Track(UmengTrack.TRACK_ID.dailyTask, 0,GetDailyTypeString(type), "complete");
    }

    static string GetDailyTypeString(TaskType type){
        switch (type) {
        case TaskType.completeTraining:
            return "playTraining";
        case TaskType.completeClassic:
            return "playClassic";
        case TaskType.completeRush:
            return "playTimemode";
        case TaskType.shootAtRing:
            return "shootAt";
        case TaskType.winGameTimes:
            return "winGame";
        case TaskType.hitEye:
            return "hitEye";
        case TaskType.completeDaily:
            return "allComplete";
        default:
            return "none";
        }
    }

    //领取任务
    public static void ReceiveTask(int index){
        // index is a panel position; the entry's type gives the slot, e.g. panel row 0 showing a
        // type-4 entry with curTaskTypes 1,2,4,... maps to slot 2.
        TaskType type = GetDailyDataShow (index).task;
        int statusIndex = GetIndexOfCurTasks(type);
        if (statusIndex >= 0) {
            BitMapManager.SetBitmap (receiveBitmap, statusIndex, true, "DailyReceiveBitmap");
            UmengTrack.Track(UmengTrack.TRACK_ID.dailyTask, 0,GetDailyTypeString(type), "receive");
        } else {
            Debug.LogError ("GetIndexOfCurTasks failed, index = " + statusIndex);
        }
    }

    /************************
     * 每日任务类型的进度
     * *********************/

    public static void AddCompPercetCount(TaskType type, int count){
        int index = GetIndexOfCurTasks (type);
        if (index == -1) {
            Debug.Log ("there is no type of data :" + type);
            return;
        }
        // Progress is kept per slot and stored after every change; types not drawn today return
        // above without effect.
        completePercent [index] += count;
        PlayerPrefsX.SetIntList("dailyCompPercent", completePercent);
    }

    public static int GetCompPercetCount(TaskType type){
        int index = GetIndexOfCurTasks (type);
        if (index == -1) {
            Debug.LogError ("there is no type of data :" + type);
            return 0;
        }
        return completePercent [index];
    }

    //判断任务是否完成
    public static bool CheckCompleteTask(TaskType type){
        bool isComplete = false;
        int index = GetIndexOfCurTasks (type);
        if (index >= 0) {
            // Checks only while the complete bit is clear, so it returns true just on the call
            // that completes the slot.
            if (!BitMapManager.GetBitmap (completeBitmap, index)) {
                isComplete = IsTaskComplete (type);
                if (isComplete) {
                    CompleteTask (index, type);
                }
            }
        } else {
            Debug.LogError ("GetIndexOfCurTasks failed, index=" + index);
        }
        return isComplete;
    }

    //获取任务状态
    public static TaskStatus GetTaskStatus(int index){
        // Two bits give three states: neither set, complete only, or complete and received; index
        // is a slot position.
        if (!GetTaskBitmap (index)) {
            return TaskStatus.notComplete;
        } else if (!GetTaskReceiveBitMap (index)) {
            return TaskStatus.completed;
        } else {
            return TaskStatus.received;
        }
    }

    public static TaskStatus GetShowTaskStatus(int index){
        DailyData data = GetDailyDataShow (index);
        // Maps the panel position to its slot through the entry's type before reading the bits.
        int statusIndex = GetIndexOfCurTasks (data.task);
        if (statusIndex < 0) {
            Debug.LogError ("GetShowTaskStatus failed");
            return TaskStatus.notComplete;
        }
        if (!GetTaskBitmap (statusIndex)) {
            return TaskStatus.notComplete;
        } else if (!GetTaskReceiveBitMap (statusIndex)) {
            return TaskStatus.completed;
        } else {
            return TaskStatus.received;
        }
    }

    //打开每日任务界面时排序
    public static void ResetDailyShowOrder(){
        dailyShowOrder.Clear();
        // preRecIndex marks the end of the completed-not-received block and preNotCompIndex the
        // end of the not-completed block; received entries are appended after both.
        int preRecIndex = 0;
        int preNotCompIndex = 0;
        // The last slot is skipped here and appended at the very end below.
        for (int i = 0; i < curTaskTypes.Count-1; i++) {
            if (GetTaskStatus (i) == TaskStatus.completed) {
                // Example: slots a not complete, b completed, c received, d completed, e not
                // complete give b,d,a,e,c followed by the last slot, with each block in slot
                // order.
                dailyShowOrder.Insert (preRecIndex, dailyInuse [i]);
                preRecIndex++;
                // Inserting into the first block shifts the second one, so its end index moves
                // too.
                preNotCompIndex++;
            } else if (GetTaskStatus (i) == TaskStatus.notComplete) {
                dailyShowOrder.Insert (preNotCompIndex, dailyInuse [i]);
                preNotCompIndex ++;
            } else {
                dailyShowOrder.Add (dailyInuse [i]);
            }
        }
        dailyShowOrder.Add (dailyInuse [curTaskTypes.Count-1]);
    }

    //按照完成状态及顺序重排刚完成的任务
    public static void CompleteRefreshDailyShowOrder(TaskType type){
        //全部完成的任务无需排序
        if(type == TaskType.completeDaily){
            return;
        }

        // Moves the slot's entry so it sits after completed entries of equal or lower type and
        // before the first entry that is either not completed or completed with a higher type.
        int statusIndex = GetIndexOfCurTasks (type);

        //1、获取数据的id
        int taskID = GetDailyDataInUse(statusIndex).id;

        //2、遍历排序后的每日任务列表，进行排序
        int i = 0;
        int j = 0;
        int temp = 0;
        bool findTask = false;
        bool findPostion = false;
        while (i < dailyShowOrder.Count-1) {
            // Removing at j makes j point to the next entry, so only i advances; the loop bound
            // keeps the scan off the final entry.
            if (!findTask && taskID == dailyShowOrder [j]) {
                findTask = true;
                dailyShowOrder.Remove (dailyShowOrder [j]);
                i++;
            } else {
                //寻找插入的位置
                if (!findPostion) {
                    TaskStatus status = GetShowTaskStatus (j);
                    //已完成的情况将要插入的index后移
                    if (status == TaskStatus.completed) {
                        if (GetDailyData (dailyShowOrder [j]).task > type) {
                            // A position found before the task is removed lies ahead of it, so the
                            // removal does not shift it; temp stays 0 if nothing matches.
                            temp = j;
                            findPostion = true;
                        }
                    } else {
                        temp = j;
                        findPostion = true;
                    }
                }
                if (findTask && findPostion) {
                    break;
                }
                j++;
                i++;
            }
        }
        dailyShowOrder.Insert (temp, taskID);
    }

    /// <summary>
    /// Moves a just-collected entry before the first received entry with a larger type; if none is
    /// found it goes to the index Count-1 computed before the removal.
    /// </summary>
    public static void ReceiveRefreshDailyShowOrder(int index){
        //1、默认插入到最后
        int temp = dailyShowOrder.Count - 1;
        //2、遍历排序后的每日任务列表，进行排序
        int i = 0;
        int j = 0;
        DailyData data = GetDailyDataShow (index);
        bool findtask = false;
        bool findpostion = false;
        while (i < dailyShowOrder.Count-1) {
            // As above, j is not advanced on removal because the list has shifted into that index.
            if (data.id == dailyShowOrder [j]) {
                if (!findtask) {
                    findtask = true;
                    dailyShowOrder.Remove (dailyShowOrder [j]);
                }
            } else {
                //寻找插入的位置
                if (!findpostion) {
                    TaskStatus status = GetShowTaskStatus (j);
                    //已领取的情况将要插入的index后移
                    if (status == TaskStatus.received) {
                        // Received entries are kept ordered by task type.
                        if (GetDailyData (dailyShowOrder [j]).task > data.task) {
                            temp = j;
                            findpostion = true;
                        }
                    }
                }
                j++;
            }
            if (findtask && findpostion) {
                break;
            }
            i++;
        }
        dailyShowOrder.Insert (temp, data.id);
    }

    //全部领取
    public static void SetAllReceive(){
        isAllReceived = true;
        // dailyCount-1 is passed as a panel position; after ResetDailyShowOrder that position
        // holds the last slot's entry.
        ReceiveTask (dailyCount - 1);
        PlayerPrefs.SetInt("isAllDailyReceived", 1);
        PlayerPrefs.Save();
    }

    //检查当前各类型任务是否完成
    public static void CheckComplete(){
        for (int i = 0; i < curTaskTypes.Count; i++) {
            TaskType type = (TaskType)curTaskTypes [i];
            // Goes through every slot; for the all-complete type, completion is decided by receive
            // counts rather than progress.
            CheckCompleteTask (type);
        }
    }

    //获取完成任务数量
    public static int GetCompleteCount(){
        return BitMapManager.GetCompleteCount (completeBitmap);
    }

    //获取领取任务数量
    public static int GetReceiveCount(){
        return BitMapManager.GetCompleteCount (receiveBitmap);
    }

    //可领取任务数量
    public static int GetCanReceiveCount(){
        // Completed but not yet collected, e.g. 4 complete bits and 1 received bit give 3.
        return GetCompleteCount () - GetReceiveCount ();
    }
}
