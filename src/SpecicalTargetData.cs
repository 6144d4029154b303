/*
 * Plain record of one special target's movement, indication, appearance and layout settings, with
 * defaults for row count, indicate interval and child array.
 */
using System.Collections.Generic;

public class SpecicalTargetData {
	public int id;
	public SpecTargetMoveType moveType;
	public IndicateType indicate;
	public float moveRange;
	public float moveCycle;
	public List<int> color;
	public List<int> scale;
	public int rowCount = 1;	
	public int isSupple;
	public float suppleSpeed;
	public TargetArrayType arrayType;
	public int isChange;
	public float changeInterval;
	public float indicateInterval = 2;
    public int childArray = 1;
}
