/*
 * Plain record for one achievement level: its type, its target passdata, its description inputs
 * and parallel lists of award types and amounts.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementData
{
    public int id;
    int level;
    public string desc = string.Empty;
    public bool hasChest = true;
    public AchievementType achiev;
    public int conddata;
    public int passdata;
    public List<AwardType> awtype;
    public List<int> award;
}
