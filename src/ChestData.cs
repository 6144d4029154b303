/*
 * Chest definition whose award types and amounts pair up by list index.
 */
using System.Collections.Generic;

public class ChestData
{
    public int id;
    public List<AwardType> awtype;
    public List<int> award;
}
