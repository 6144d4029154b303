using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tracks the run's score and ring progress in static fields that other code reads and changes, and
/// shows the score on screen.
/// </summary>
public class RingsManager : MonoBehaviour {
    /// <summary>
    /// 本局得分
    /// </summary>
    public static int totalScore;
    /// <summary>
    /// 当前走到哪一关
    /// </summary>
    public static int curRing;


    public Text text;

    public Text txtTargetScore;



    /// <summary>
    /// Resets both statics on each load so a new scene does not carry the previous run's values.
    /// </summary>
    void Awake () {
        totalScore = 0;
        curRing = 0;
    }

    void Start() {
        curRing = 0;
        if (GameDataManager.gameMode == GameMode.challenge) {
            // Challenge mode resumes from the stored ring count rather than starting from zero.
            totalScore = ChallengeDataManager.curRings;
        } else {
            totalScore = 0;

        }
        RefreshUi();
    }

    public void RefreshUi() {
        text.text = totalScore.ToString();
        
        if(GameDataManager.gameMode == GameMode.train) {
            txtTargetScore.text = "/" + GameLevTargetManager.GetTargetConf((int)LevTargetType.roundCount).passData;

        }
        

        
    }
    
    

    /// <summary>
    /// Only changes the total; the text updates only when RefreshUi is called.
    /// </summary>
    public void AddScore(int socre) {
        totalScore += socre;
    }
}
