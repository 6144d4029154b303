/// <summary>
/// Game-state step that, when executed, calls JudeWhoWin on the given game control.
/// </summary>
public class JudeWhoWinFunc : GameStateFunction
{
    public JudeWhoWinFunc() {}

    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.JudeWhoWin();
    }
}
