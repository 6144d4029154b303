/*
 * A game-state step that tells GameControl to move to the bridle centre.
 */
using UnityEngine;

public class MoveToCenterFunc :GameStateFunction {
	
	
	override public void Execute (GameControl gamecontrol) {
		gamecontrol.MoveToBridleCenter ();
	}
}
