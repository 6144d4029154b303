/*
 * Game-state step that forwards to GameControl.DrawArrow.
 */
using UnityEngine;


public class DrawArrowFunc : GameStateFunction
{
    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.DrawArrow();

    }
}
