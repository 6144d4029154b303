/*
 * One description snippet, looked up by list position in DescManager.
 */
using UnityEngine;

public class DsecPrimitive {

	public int id;
	public string desc = string.Empty;

}
