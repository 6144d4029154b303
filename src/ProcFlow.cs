/*
 * Describes one SDK flow step: its event type, an optional callback object, and the next step to
 * take on success and on failure, with -1 as the default for both.
 */
using UnityEngine;

public class ProcFlow
{
	public SDKEventType type = 0;
	public Object callbackClass = null;
	public int NextWhensuccess = -1;
	public int NextWhenfail = -1;

	public ProcFlow(SDKEventType type, int NextWhensuccess = -1, int NextWhenfail =-1, Object callbackClass = null)
	{
		this.type = type;
		this.NextWhensuccess = NextWhensuccess;
		this.NextWhenfail= NextWhenfail;
		this.callbackClass = callbackClass;
	}
}
