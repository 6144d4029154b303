/*
 * Game-state step that sets the aim camera view, passing the isBoomin flag, then runs the pre-shot
 * aim routine.
 */
using UnityEngine;

public class AimFunc : GameStateFunction {

    public override void Execute(GameControl gamecontrol) 
	{
		gamecontrol.cameraManager.AimViewField(gamecontrol.isBoomin);
		gamecontrol.aimBeforeShoot();

	}
}
