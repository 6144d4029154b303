/*
 * A game-state step that has GameControl prepare the next arrow.
 */
using UnityEngine;

public class NextArrowFunc : GameStateFunction {
	
	
	override public void Execute (GameControl gamecontrol) {
		gamecontrol.NextArrowPrapre();
	}
}
