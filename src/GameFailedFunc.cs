/// <summary>
/// Game-state step that hands the failed state to GameControl.GameFailedProc.
/// </summary>
public class GameFailedFunc : GameStateFunction
{
    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.GameFailedProc();
    }
}
