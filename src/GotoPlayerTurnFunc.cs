/*
 * Game state function: executing it moves the controller to the player's turn.
 */
using UnityEngine;

public class GotoPlayerTurnFunc : GameStateFunction {

	override public void Execute (GameControl gamecontrol) {
		gamecontrol.GotoPlayerTurn();
	}
}
