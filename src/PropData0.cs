/*
 * Plain data for a prop type: its name, description and per-level effect values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PropLevData
{
	public int level;
	public float effectData;
	public float effectData2;
}
public class PropTypeData
{
	public int type;
	public string name;
	public string desc;
	public List<PropLevData> levelDataList;
}
