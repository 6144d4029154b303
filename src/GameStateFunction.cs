/*
 * Base handler for one game state, called with the controller it acts on.
 */
using UnityEngine;

public class GameStateFunction {
	public virtual void Execute(GameControl gamecontrol){
	}
}
