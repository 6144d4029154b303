/*
 * Declares special target kinds and the condition data for one level goal.
 */
using UnityEngine;
using DG.Tweening;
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
