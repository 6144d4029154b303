/*
 * Polls the shared GameSDKManager status every frame while GameConfig.isUseSDK is set, and puts it
 * back to idle once a request completes or has stayed waiting past GameConfig.waitingTimeForSDK
 * seconds, so an unanswered request cannot hold the status at waiting.
 */
using UnityEngine;
using UnityEngine.UI;

public class SDKListenner : MonoBehaviour
{
    private float lstnTime;
    private ChallengeRankingManager challengeRankManager;

    // Use this for initialization
    void Start()
    {
        lstnTime = 0;
        challengeRankManager = GameObject.Find("UIControl").GetComponent<ChallengeRankingManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameConfig.isUseSDK == false)
        {
            return;
        }
        if (GameSDKManager.status == SDKStatus.waiting)
        {
            // lstnTime sums frame time while waiting; with a 5 second limit at 60 fps the status
            // goes idle after about 300 frames, and the timer restarts at zero.
            if (lstnTime < GameConfig.waitingTimeForSDK)
            {
                lstnTime += Time.deltaTime;
            }
            else
            {
                if (GameSDKManager.eventType == SDKEventType.loadChallengeScoreRank)
                {
                }
                lstnTime = 0;
                GameSDKManager.status = SDKStatus.idle;
            }
        }
        else if(GameSDKManager.status == SDKStatus.compelete)
        {
            lstnTime = 0;
            GameSDKManager.status = SDKStatus.idle;
            if (GameSDKManager.eventType == SDKEventType.loadChallengeScoreRank)
            {
            }
        }
    }
}
