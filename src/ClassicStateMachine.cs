/*
 * Dispatches the classic game's per-frame logic by shoot status. Start builds a table that maps
 * each ShootStatus to a GameStateFunction object. Each StateUpdate call then reads gameControl's
 * current status and runs that entry's Execute with gameControl. StateUpdate relies on Start
 * having run first, because the table is null until then.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassicStateMachine : MonoBehaviour {

    protected Dictionary<ShootStatus, GameStateFunction> stateFunctions;

    public ClassicControl gameControl;

	// Use this for initialization
	void Start () {
		InitStateFunctions();
    }

    protected void InitStateFunctions() {
        // Dictionary.Add throws on a duplicate key, so each status may appear only once. otherTurn
        // and selfTurn get separate GotoPlayerTurnFunc instances. aimTimeOut and overTimePrepaer
        // both map to DoNothingFunc, so time is spent in those states without any logic running.
        stateFunctions = new Dictionary<ShootStatus, GameStateFunction>();
        stateFunctions.Add( ShootStatus.idle, new IdleFuc() );
        stateFunctions.Add( ShootStatus.showSence, new ShowSenceFunc() );
        stateFunctions.Add( ShootStatus.nextDrawPrepare, new DrawPrepareFunc() );
        stateFunctions.Add( ShootStatus.drawArrow, new DrawArrowFunc() );
        stateFunctions.Add( ShootStatus.aiming, new AimFunc() );
        stateFunctions.Add( ShootStatus.shootForecast, new ShootForecastFunc() );
        stateFunctions.Add( ShootStatus.shooting, new ShootingFunc() );
        stateFunctions.Add( ShootStatus.otherShooting, new OtherShootingFunc() );
        stateFunctions.Add( ShootStatus.otherTurn, new GotoPlayerTurnFunc() );
        stateFunctions.Add( ShootStatus.selfTurn, new GotoPlayerTurnFunc() );
        stateFunctions.Add( ShootStatus.otherDrawArrow, new OtherDrawArrowFunc() );
        stateFunctions.Add( ShootStatus.otherAim, new OtherAimingFunc() );
        stateFunctions.Add( ShootStatus.moveToBridleCenter, new MoveToCenterFunc() );
        stateFunctions.Add( ShootStatus.showResult, new ShowResultFunc() );
        stateFunctions.Add( ShootStatus.nextRound, new NextRoundFunc() );
        stateFunctions.Add( ShootStatus.waitContinue, new WaitForContinueFunc() );
        stateFunctions.Add( ShootStatus.finish, new FinishGameFunc() );
        stateFunctions.Add( ShootStatus.otherIdle, new OtherIdleFunc() );
        stateFunctions.Add( ShootStatus.otherShowResult, new OtherShowResultFunc() );
        stateFunctions.Add( ShootStatus.otherMoveToBridleCenter, new OtherMoveToCenterFunc() );
        stateFunctions.Add( ShootStatus.nextArrow, new NextArrowFunc() );
        stateFunctions.Add( ShootStatus.judgeWhoWin, new JudeWhoWinFunc() );
        stateFunctions.Add( ShootStatus.gameOver, new GameOverFunc() );
        stateFunctions.Add( ShootStatus.aimTimeOut, new DoNothingFunc() );
        stateFunctions.Add( ShootStatus.overTimePrepaer, new DoNothingFunc() );
    }

	public void StateUpdate () {
        // A status with no entry in the table only logs a warning and runs nothing for that frame.
        if ( stateFunctions.ContainsKey( gameControl.getShootStatus() ) ) {
            stateFunctions[gameControl.getShootStatus()].Execute( gameControl );
        }
        else {
            Debug.LogWarning( "not exit state:" + gameControl.getShootStatus() );
        }
	}
}
