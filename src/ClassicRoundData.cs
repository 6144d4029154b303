/*
 * Per-round settings: difficulty (default 1), wind range, distBridle and arrowCount.
 */
using UnityEngine;

public class ClassicRoundData{
	public float diffcult = 1f;
	public float minWind;
	public float maxWind;
	public float distBridle;
	public int arrowCount;
}
