/*
 * Data record for one drawn prize; PrizeDataManager collects these for each game.
 */
using UnityEngine;

public class PrizeInfo  {

    public AwardType awardType;   //道具类型
    public int id;   //道具id
    public int count;  //数量
    public float orcData1;
    public float orcData2;
    public bool isNew;

    public PrizeInfo()
    {
    }
}
