/*
 * Keeps the parsed course list and a per-course completion bitmap, persisted in PlayerPrefs under
 * the key "mapsetCourse". InitGameCourseData must run first. It loads the list, then sizes and
 * restores the bitmap from it. Every later bit read or write indexes that array.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameCourseDataManager 
{
	public static int courseCount = 3;
	private static List<GameCourseData> gameCourseDataList;

	/// <summary>
	/// Packed flags, one bit per course id; word i holds ids 32*i through 32*i+31.
	/// </summary>
	private static int[] mapsetCourse;

	public static void InitGameCourseData()
	{
		gameCourseDataList = JsonUtil.parseCourseDatas ();

		LoadLoacalMapsetCourse ();
	}

    public static void LoadLoacalMapsetCourse()
    {
        int bitNumber = 32;
        // Always one word more than Count/32, so 3 courses give 1 word and 32 courses give 2.
        int intArraySize = gameCourseDataList.Count / bitNumber + 1;
        mapsetCourse = new int[intArraySize];

        for (int i = 0; i < intArraySize; i++)
        {
            mapsetCourse[i] = 0;
        }

        int[] playerPrefList = PlayerPrefsX.GetIntArray("mapsetCourse");

        for (int i = 0; i < playerPrefList.Length; i++)
        {
            // ORs each saved word into the zeroed array so earlier progress carries over.
            mapsetCourse[i] = mapsetCourse[i] | playerPrefList[i];
        }

        // Writes back so the stored array has the current size.
        PlayerPrefsX.SetIntArray("mapsetCourse", mapsetCourse);
    }
	

	public static void  SaveLoacalMapsetCourse()
	{
		PlayerPrefsX.SetIntArray ("mapsetCourse", mapsetCourse);
	}

	public static bool GetBitmapCourse(int id)
	{
        int bitNumber = 32;
        // Example: id 35 gives word 1, bit 3, mask 8; a nonzero AND means the flag is set.
        int intIndex = id / bitNumber;
        int bitIndex = id % bitNumber;
        int n = 1 << bitIndex;
		return  System.Convert.ToBoolean(mapsetCourse[intIndex] & n);
	}

	public static void SetBitmapCourse(int id, bool isFinish)
	{
        int bitNumber = 32;
        int intIndex = id / bitNumber;
        int bitIndex = id % bitNumber;
        int n = 1 << bitIndex;
		if (isFinish) 
		{
			mapsetCourse [intIndex] = mapsetCourse [intIndex] | n;
		} 
		else 
		{
			// Clears only this id's bit by ANDing with the inverted mask.
			mapsetCourse[intIndex] = mapsetCourse[intIndex] &~n;
		}
		// Each change is persisted immediately rather than waiting for SaveLoacalMapsetCourse.
		PlayerPrefsX.SetIntArray ("mapsetCourse", mapsetCourse);
	}

	public static GameCourseData GetCourseData(int id)
	{
		// Course ids are 1-based here: id 1 returns the first parsed course.
		return gameCourseDataList [id - 1];
	}
}
