/*
 * Game state function: executing it runs the controller's idle step once.
 */
using UnityEngine;

public class IdleFuc : GameStateFunction {

	override public void Execute (GameControl gamecontrol) {
		gamecontrol.IdleProc();
	}
}
