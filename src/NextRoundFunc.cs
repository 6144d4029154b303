/*
 * A game-state step that advances GameControl to the next round.
 */
using UnityEngine;

public class NextRoundFunc : GameStateFunction {
	override public void Execute (GameControl gamecontrol) {
		gamecontrol.GotoNextRound ();
	}
}
