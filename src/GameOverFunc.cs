/// <summary>
/// A game state step whose Execute hands control to GameControl.GameOverProc.
/// </summary>
public class GameOverFunc : GameStateFunction
{
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.GameOverProc();
	}
}
