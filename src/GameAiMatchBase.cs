/*
 * Base state for AI matching: current AI and game levels, per-entry play, win and streak lists,
 * rematch names and an action style.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameAiMatchBase
{
    protected int curAiLev; //当前ai难度id;
    protected int curGameLev;//当前游戏级别；
    protected int winRateAdjust; //胜率调节值；
    protected List<float> winRate;

    protected List<int> playCount;
    protected List<int> winCount;
    protected List<int> winStreak;

    public List<string> lastRematchNames;

    protected AiBehavior behavio; //动作风格；

    protected bool isWin;

    public int GetAiLev()
    {
        return curAiLev;
    }

    /// <summary>
    /// The base ignores isAiWin and always picks normal.
    /// </summary>
    protected  virtual void GeneralAiBehavio(bool isAiWin)
    {
        behavio = AiBehavior.normal;
    }
}
