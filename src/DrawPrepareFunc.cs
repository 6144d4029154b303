/*
 * Game-state step that forwards to GameControl.DrawPrepare.
 */
using UnityEngine;

public class DrawPrepareFunc : GameStateFunction
{
    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.DrawPrepare();
    }
}
