/*
 * Maps each ShootStatus to a handler object and runs the handler for the controller's current
 * status. A controller calls StateUpdate once per frame. The table is built in Start, so
 * StateUpdate must not run before Start has run, because the dictionary is still null until then.
 * A status with no handler is logged as an error instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizeStateMachine : MonoBehaviour
{
    public GameControl gameControl = null;

    //负责管理状态值及主调度
    protected Dictionary<ShootStatus, GameStateFunction> stateFunctions;

    // Use this for initialization
    void Start()
    {
        InitStateFunctions();
    }

    /// <summary>
    /// 初始化状态机
    /// </summary>
    protected virtual void InitStateFunctions()
    {
        // Dictionary.Add throws on a duplicate key, so each status can be registered only once.
        // Subclasses that override this method build their own table.
        stateFunctions = new Dictionary<ShootStatus, GameStateFunction>();

        stateFunctions.Add(ShootStatus.idle, new IdleFuc());
        stateFunctions.Add(ShootStatus.showSence, new ShowSenceFunc());
        stateFunctions.Add(ShootStatus.nextDrawPrepare, new DrawPrepareFunc());
        stateFunctions.Add(ShootStatus.drawArrow, new DrawArrowFunc());
        stateFunctions.Add(ShootStatus.aiming, new AimFunc());
        stateFunctions.Add(ShootStatus.shootForecast, new ShootForecastFunc());
        stateFunctions.Add(ShootStatus.shooting, new ShootingFunc());
        stateFunctions.Add(ShootStatus.moveToBridleCenter, new MoveToCenterFunc());
        stateFunctions.Add(ShootStatus.showResult, new ShowResultFunc());
        stateFunctions.Add(ShootStatus.nextRound, new NextRoundFunc());
        stateFunctions.Add(ShootStatus.waitContinue, new WaitForContinueFunc());
        stateFunctions.Add(ShootStatus.finish, new FinishGameFunc());
        stateFunctions.Add(ShootStatus.Sucess, new GameSuccessFunc());
        stateFunctions.Add(ShootStatus.Fail, new GameFailedFunc());
        stateFunctions.Add(ShootStatus.gameOver, new GameOverFunc());
        stateFunctions.Add(ShootStatus.pause, new PauseGameFunc());
    }

    protected virtual GameControl GetGameControl()
    {
        return gameControl;
    }

    public void StateUpdate()
    {
        if (stateFunctions.ContainsKey(gameControl.getShootStatus()))
        {
            stateFunctions[gameControl.getShootStatus()].Execute(gameControl);
        }
        else
        {
            // The missing status is logged every frame it stays current, and the game does not
            // advance while it does.
            Debug.LogError("not exit state:" + gameControl.getShootStatus());
        }
    }
}
