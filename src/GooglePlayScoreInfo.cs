/*
 * Plain record of one Google Play leaderboard entry: player id, name, head picture, score and rank.
 */
using UnityEngine;

public class GooglePlayScoreInfo{
	public string id;
	public string name;
	public string headUri;
	public int score;
	public int rank;
	public GooglePlayScoreInfo(){}
}
