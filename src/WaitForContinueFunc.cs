/*
 * State handler that forwards each Execute call to GameControl.WaitForContinue.
 */
using UnityEngine;

public class WaitForContinueFunc : GameStateFunction
{
	#region implemented inactioner abstract members

    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.WaitForContinue();
    }

	#endregion
}
