/*
 * Dispatches the game loop by shoot status: on Start it maps each of seventeen ShootStatus values
 * to a handler object. Each StateUpdate call then runs the handler for the controller's current
 * status.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateMachine : MonoBehaviour {

	public GameControl gameControl;
	protected Dictionary<ShootStatus,GameStateFunction> stateFunctions;
	// Use this for initialization
	void Start () {
		InitStateFunctions ();
	}
	protected virtual void InitStateFunctions () {
		// Dictionary.Add throws on a duplicate key, so each status may be registered only once.
		stateFunctions = new Dictionary<ShootStatus, GameStateFunction> ();
		stateFunctions.Add (ShootStatus.idle, new IdleFuc ());
		stateFunctions.Add (ShootStatus.showSence, new ShowSenceFunc ());
		stateFunctions.Add (ShootStatus.nextDrawPrepare, new DrawPrepareFunc ());
		stateFunctions.Add (ShootStatus.drawArrow, new DrawArrowFunc ());
		stateFunctions.Add (ShootStatus.aiming, new AimFunc ());
		stateFunctions.Add (ShootStatus.shootForecast, new ShootForecastFunc ());
		stateFunctions.Add (ShootStatus.shooting, new ShootingFunc ());
		stateFunctions.Add (ShootStatus.moveToBridleCenter, new MoveToCenterFunc ());
		stateFunctions.Add (ShootStatus.showResult, new ShowResultFunc ());
		stateFunctions.Add (ShootStatus.nextRound, new NextRoundFunc ());
		stateFunctions.Add (ShootStatus.waitContinue, new WaitForContinueFunc ());
		stateFunctions.Add (ShootStatus.finish, new FinishGameFunc ());
		stateFunctions.Add (ShootStatus.Sucess, new GameSuccessFunc ());
		stateFunctions.Add (ShootStatus.Fail, new GameFailedFunc ());
		stateFunctions.Add (ShootStatus.gameOver, new GameOverFunc ());
		stateFunctions.Add (ShootStatus.pause, new PauseGameFunc ());
		stateFunctions.Add (ShootStatus.waitAiGame, new WaitForOver ());
	}
	protected virtual GameControl GetGameControl () {
		return gameControl;
	}
	/// <summary>
	/// Must not run before Start has built the table. A status without a handler only logs an
	/// error, and the frame does nothing.
	/// </summary>
	public void StateUpdate() {
		if (stateFunctions.ContainsKey (gameControl.getShootStatus())) {

			stateFunctions[gameControl.getShootStatus()].Execute(gameControl);
		}else{
			Debug.LogError("not exit state:" + gameControl.getShootStatus());
		}
	}
}
