/*
 * Maps each ShootStatus to a GameStateFunction handler and, on each StateUpdate call, runs the
 * handler for the current status of the linked CourseControl. The table is built in Start, so
 * StateUpdate relies on Start having run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CourseStateMachine : MonoBehaviour
{
	protected Dictionary<ShootStatus, GameStateFunction> stateFunctions;
	public CourseControl gameControl;
	
	void Start ()
	{
		InitStateFunctions ();
	}
	
	protected void InitStateFunctions()
	{
		stateFunctions = new Dictionary<ShootStatus, GameStateFunction> ();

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
        // waitForOver and gameOver map to do-nothing handlers, which stops the per-frame logic.
        // Dictionary.Add throws on a duplicate key.
        stateFunctions.Add(ShootStatus.waitForOver, new DoNothingFunc());
        stateFunctions.Add(ShootStatus.gameOver, new DoNothingFunc());
    }
	
	public void StateUpdate()
	{
		// A status with no entry is skipped with a warning instead of throwing.
		if (stateFunctions.ContainsKey (gameControl.getShootStatus())) {
			stateFunctions [gameControl.getShootStatus()].Execute (gameControl);
		} else {
            Debug.LogWarning("not exit state:" + gameControl.getShootStatus());
        }
	}
}
