/*
 * Holds one step of a flow keyed by shoot status: the index of the next step on success and on
 * failure, -1 by default, and an optional callback object.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class GameProcFlow
{
    public ShootStatus type;
    public int NextWhensuccess = -1;
    public int NextWhenfail = -1;
    public UnityEngine.Object callbackClass = null;

    public GameProcFlow(ShootStatus type, int NextWhensuccess = -1, int NextWhenfail = -1, UnityEngine.Object callbackClass = null)
    {
        this.type = type;
        this.NextWhensuccess = NextWhensuccess;
        this.NextWhenfail = NextWhenfail;
        this.callbackClass = callbackClass;
    }
}
