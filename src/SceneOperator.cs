/*
 * Maps the active game mode's scene number to a venue scene name and loads that scene, either at
 * once or through an async coroutine. GetGameSceneName is the single source of the name, so a
 * restart and an async load land on the same venue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

//场景之间的跳转方法
public class SceneOperator : MonoBehaviour
{
    /// <summary>
    /// Holds the most recent async load started by loadScene.
    /// </summary>
    static AsyncOperation async;
    
    //跳转切换场景
    public static void GotoScene(String sceneName) {
        SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// Must be run with StartCoroutine; yielding the AsyncOperation resumes only after the scene
    /// has finished loading.
    /// </summary>
    public static IEnumerator loadScene()
    {

        async = SceneManager.LoadSceneAsync(GetGameSceneName());
        yield return async;
    }

    public static string GetGameSceneName(){
        // Course mode always uses scene 1. Classic, rush and all other modes read the number from
        // their current data.
        int curSceneType;
        if (GameDataManager.gameMode == GameMode.classicsolo)
        {
            curSceneType = ClassicDataManager.GetCurClassicData().scene;
        }
        else if (GameDataManager.gameMode == GameMode.rush)
        {
            curSceneType = RushDataManager.GetCurRushData().scene;
        }
        else if (GameDataManager.gameMode == GameMode.course)
        {
            curSceneType = 1;
        }
        else
        {
            GameLevData curGlItem = GameDataManager.GetGameLevData();
            curSceneType = curGlItem.scene;
        }

        string sceneName;
        // Numbers 1 to 6 pick a venue, so rush data with scene 4 gives SummerparkScene. Anything
        // else, including 0, falls back to TrainCenterScene.
        if (curSceneType == 1)
        {
            sceneName = "TrainCenterScene";
        }
        else if (curSceneType == 2)
        {
            sceneName = "OlympicsCenter";
        }
        else if (curSceneType == 3)
        {
            sceneName = "SpringparkScene";
        }
        else if (curSceneType == 4)
        {
            sceneName = "SummerparkScene";
        }
        else if (curSceneType == 5)
        {
            sceneName = "AutumnparkScene";
        }
        else if (curSceneType == 6)
        {
            sceneName = "WinterparkScene";
        }
        else
        {
            sceneName = "TrainCenterScene";
        }

        return sceneName;
    }
    
    //重新开始游戏
    public static void RestartScene()
    {
        SceneManager.LoadScene(GetGameSceneName());
    }
}
