/*
 * Game state step whose Execute call runs GameControl.ShootForecast.
 */
using UnityEngine;

public class ShootForecastFunc : GameStateFunction {

	public override void Execute (GameControl gamecontrol)
	{
		gamecontrol.ShootForecast ();
	}

}
