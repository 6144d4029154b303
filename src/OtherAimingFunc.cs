/*
 * A game-state step that hands control to GameControl.OtherAiming.
 */
using UnityEngine;

public class OtherAimingFunc : GameStateFunction {
	public OtherAimingFunc() { }
	
	override public void Execute (GameControl gamecontrol) {
		gamecontrol.OtherAiming();
	}
}
