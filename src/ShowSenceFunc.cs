/*
 * Game-state step that shows whose turn it is through GameControl.ShowPlayerTurn.
 */
using UnityEngine;

public class ShowSenceFunc : GameStateFunction
{
   public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.ShowPlayerTurn();
    }
}
