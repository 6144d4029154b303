/*
 * State handler that forwards each Execute call to GameControl.WaitForOver.
 */
using UnityEngine;

public class WaitForOver : GameStateFunction
{
    #region implemented inactioner abstract members

    public override void Execute(GameControl gamecontrol)
    {
        gamecontrol.WaitForOver();
    }

    #endregion
}
