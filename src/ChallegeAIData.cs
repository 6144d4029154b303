/*
 * Plain data holder for one challenge round's arrow counts, ring totals and finish flags.
 */
using UnityEngine;

public class ChallegeAIData
{
    public int round;
    public int surplusArrowCount;
    public int curRoundArrows;
    public int totalArrows;
    public int totalRings;
    public int curArrowRing;
    public bool isCurArrowPerf;
    public bool isFinish;
}
