/*
 * Holds one match level's settings: rewards, online range, target distance, wind and movement,
 * difficulty, and the local player's slot.
 */
using UnityEngine;

public class RushData {
	public int id;
	public int reward;
	public int exp;
	public int fee;
	
	public string mapPath;

	public int minOnline;
	public int maxOnline;

	//bridle config
	public float distBridle;
	public int bridleCount = 1;
	public float minWind;
	public float maxWind;

	public int integration;
	public int scene = 1;
	
	public float degreeOfDifficulty = 1;
	
	public TargetType bridleMoveType;
	public float bridleMoveRange;
	public float bridleMoveCycle;

    //rush confg
    public int threshold = -1;
    public float diffcult;
    /// <summary>
    /// Local player's slot, 1 or 2; RushControl uses self - 1 for the player and 2 - self for the
    /// opponent.
    /// </summary>
    public int self;

    //particle effect
    public Vector3 partiOffset;

    public string umengID;
}
