/*
 * Award tier for gift levels min..max; award[i] is the amount for awtype[i].
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftLevData {
	public int min;
	public int max;
	public List<AwardType> awtype;
	public List<int> award;
}
