/*
 * Plain record of one ranking entry: identity, name, head, rank and points.
 */
using UnityEngine;

public class ChallengeRankData
{
    public string id;
    public string name;
    public int rank;
    public string head;
    public int points;
}
