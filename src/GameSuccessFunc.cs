/*
 * Sends the success state to the controller's success routine.
 */
using UnityEngine;
using DG.Tweening;

public class GameSuccessFunc : GameStateFunction
{
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.GameSuccessProc ();
	}
}
