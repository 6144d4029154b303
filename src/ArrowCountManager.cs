/*
 * Holds and displays the remaining arrow count. Start takes the count from the level data. In
 * challenge mode it instead uses the surplus carried over once curIndex is past 0, or the
 * configured starting count on the first round, and it also shows the round label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowCountManager : MonoBehaviour
{
	//剩余箭支数量------------------------
	public int arrowCount;
    public int curRoundArrowCount;
	public Text text;
    public Text txtRoundArrowCount;

    void Start()
    {
        arrowCount = GameDataManager.GetGameLevData().arrowCount;
        curRoundArrowCount = 1;

        if (GameDataManager.gameMode == GameMode.challenge)
        {
            if (ChallengeDataManager.curIndex != 0)
            {
                arrowCount = ChallengeDataManager.surplusArrowCount;
            }
            else
            {
                arrowCount = GameConfig.challengeArrowCount;
            }

            RefreshRoundArrowCount();
        }

        RefreshArrowCount();
    }

    public void RefreshArrowCount()
	{
        // Challenge mode shows only what remains; other modes show remaining over the level's
        // total, e.g. "7/10".
        int viewArrowCount = arrowCount;
        if (GameDataManager.gameMode == GameMode.challenge)
        {
            text.text = viewArrowCount.ToString();
        }
        else
        {
            text.text = viewArrowCount + "/" + GameDataManager.GetGameLevData().arrowCount.ToString();
        }
	}

    public void RefreshRoundArrowCount()
    {
        if (GameDataManager.gameMode == GameMode.challenge)
        {
            // The round label is set only in challenge mode; its prefix reads "round".
            txtRoundArrowCount.text = "回合 " + curRoundArrowCount.ToString();
        }
    }
}
