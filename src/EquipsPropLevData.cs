/*
 * Plain data pair linking an equipment property type code to its level.
 */
using UnityEngine;

public class EquipsPropLevData
{

	/// <summary>
	/// The property type.
	/// </summary>
	public int propType;
	
	/// <summary>
	/// The level.
	/// </summary>
	public int level;

	public EquipsPropLevData(){}
}
