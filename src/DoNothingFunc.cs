/*
 * Game-state step that forwards to GameControl.DoNothing.
 */
using UnityEngine;


public class DoNothingFunc : GameStateFunction
{

    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.DoNothing();
    }
}
