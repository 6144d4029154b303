/*
 * Dispatches the shooting game loop. Each ShootStatus value maps to a handler object, and
 * StateUpdate runs the handler for the status that RushControl currently reports. readyForGame,
 * gameOver and waitForOver map to DoNothingFunc, so nothing runs in those states.
 */
using UnityEngine;
using System.Collections.Generic;

public class RushStateMachine : MonoBehaviour {

    public RushControl gameControl;
	protected Dictionary<ShootStatus, GameStateFunction> stateFunctions;

	// Use this for initialization
	void Start () {
        this.InitStateFunctions();
	}

    protected void InitStateFunctions()
    {
		// The table is built in Start, so StateUpdate relies on Start having run. Add throws on a
		// repeated key, so each status must appear only once.
		stateFunctions = new Dictionary<ShootStatus, GameStateFunction>();
		stateFunctions.Add(ShootStatus.idle, new IdleFuc());
		stateFunctions.Add(ShootStatus.nextDrawPrepare, new DrawPrepareFunc());
		stateFunctions.Add(ShootStatus.drawArrow, new DrawArrowFunc());
		stateFunctions.Add(ShootStatus.aiming, new AimFunc());
		stateFunctions.Add(ShootStatus.shootForecast, new ShootForecastFunc());
		stateFunctions.Add(ShootStatus.shooting, new ShootingFunc());
		stateFunctions.Add(ShootStatus.moveToBridleCenter, new MoveToCenterFunc());
		stateFunctions.Add(ShootStatus.showResult, new ShowResultFunc());
		stateFunctions.Add(ShootStatus.nextRound, new NextRoundFunc());
        stateFunctions.Add(ShootStatus.finish, new FinishGameFunc());

		stateFunctions.Add(ShootStatus.readyForGame, new DoNothingFunc());
		stateFunctions.Add(ShootStatus.gameOver, new DoNothingFunc());
        stateFunctions.Add(ShootStatus.waitForOver, new DoNothingFunc());
    }

    public void StateUpdate()
    {
        if (stateFunctions.ContainsKey(this.gameControl.getShootStatus()))
        {
			this.stateFunctions[this.gameControl.getShootStatus()].Execute(this.gameControl);
        }
        else
        {
			// A status with no entry is logged as an error and skipped instead of throwing.
			Debug.LogError("not exit state:" + this.gameControl.getShootStatus());
        }
    }
}
