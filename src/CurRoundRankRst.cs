/*
 * Plain record holding an id, a rank and an update flag.
 */
using UnityEngine;

public class CurRoundRankRst
{
	public int id;
	public int rank;
	public bool isUpdate;
}
