/*
 * Game-state step that runs the shooting phase through GameControl.ShootingProc.
 */
using UnityEngine;

public class ShootingFunc : GameStateFunction
{
    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.ShootingProc();
    }
}
