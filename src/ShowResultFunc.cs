/*
 * Game-state step that shows the round result through GameControl.ShowResultProc.
 */
using UnityEngine;


public class ShowResultFunc : GameStateFunction
{
    public override void Execute(GameControl gamecontrol)
    {

        gamecontrol.ShowResultProc();
    }

}
