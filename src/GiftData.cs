/*
 * One configured gift kind, with its description text and award tiers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftData {
	public int id;
	public GiftType type;
	public string desc;
	public List<GiftLevData> levDatas;
}
