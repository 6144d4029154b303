/*
 * Small state handlers that each pass Execute on to one GameControl method. They serve as values
 * in a status-to-handler table like PrizeStateMachine's. The Other handlers call the controller's
 * Other-prefixed methods, and PauseGameFunc calls DoNothing so a paused game advances nothing.
 */
using UnityEngine;

public class OtherDrawArrowFunc : GameStateFunction {

	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.OtherDrawArrow();
	}
}

public class OtherIdleFunc : GameStateFunction
{
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.OtherIdle();
	}
}

public class OtherMoveToCenterFunc : GameStateFunction
{
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.OtherMoveToBridleCenter ();
	}
}

public class OtherShootingFunc : GameStateFunction
{
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.OtherShootingProc ();
	}
}

public class OtherShowResultFunc : GameStateFunction
{
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.OtherShowResult ();
	}
}

public class PauseGameFunc : GameStateFunction
{
	public override void Execute(GameControl gamecontrol)
	{
		gamecontrol.DoNothing();
	}
}
