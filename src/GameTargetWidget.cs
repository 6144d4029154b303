using UnityEngine;
using DG.Tweening;
public enum GameTargetType {
	drawTarget = 1,
	firstHitMelon_Propeller = 2,
	firstHitMelon_Gyro = 3,
	firstHitMelon_Plane = 4,
	firstHit_Gyro = 5,
	firstHit_Plane = 6,
	firstHit_Car = 7,
	firstHit_Structer = 8,
	firstHit_Helicopter = 9,
	screenTime = 10,
	surviveAfterDisapear = 11,
	ringsNum = 12,
	firstHitCircle2 = 13,
	firstHitCircle3 = 14,
	overMax = 15
}
public enum SpecialType {
	invisiable,
	rotating
}

public class GameTargetData {
	public GameTargetType type;
	//重要
	public int condData;
	//比較想要大於還是小於0:小於,1:大於
	public int passData;
	//是否必需過關
	public bool isNecessary = true;
}
