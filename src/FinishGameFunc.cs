/// <summary>
/// Game-state step that, when executed, tells the given GameControl to finish the game.
/// </summary>
public class FinishGameFunc : GameStateFunction
{

	public FinishGameFunc(){}
	
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.FinishGame();
	}
}
