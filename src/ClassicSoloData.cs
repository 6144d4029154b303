/*
 * Holds the data for one classic level: its fee, reward, map sprite, online range, bridle
 * movement, rounds, scene, entry threshold and particle offset. ClassicSleceUI reads its fields to
 * fill each card.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassicSoloData {

	public int id;
	public  int reward;
	public  int exp;
	public  int fee;
	public  string mapPath;
    public int minOnline;
    public int maxOnline;
    public TargetType bridleMoveType;
    public float bridleMoveRange;
    public float bridleMoveCycle;
    public int integration;
    public Vector3 partiOffset;
    public List<ClassicRoundData> roundDatas;
    public int self;
    public string umengID;

    public int bridleCount = 1;//桥的个数
    public int threshold = -1;//进入改关用户的最低能力
    public float degreeOfDifficulty = 1;//游戏难度系数
    public int scene = 1;//游戏场景编号
}
