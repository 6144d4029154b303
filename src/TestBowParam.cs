/*
 * Debug panel handlers that parse three InputField texts and write them into the shooterMovement
 * component on gameUiManger.gameControl: its stability, the drag of its rockerCapsule, and its
 * speedType.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TestBowParam : MonoBehaviour {

    public GameUiManger gameUiManger;
    public InputField inputStability;
    public InputField inputDrag;
    public InputField inputSpeedType;
    public Camera uiCamera;

    public void OnSpeedChanged()
    {
        // Convert throws FormatException on text that isn't a number, so nothing is written in
        // that case.
        float speed = (float)Convert.ToDouble(inputStability.text);
        shooterMovement mover = gameUiManger.gameControl.GetComponent<shooterMovement>();
        mover.stability = speed;
    }

    public void OnDragChanged()
    {
        float drag = (float)Convert.ToDouble(inputDrag.text);
        shooterMovement mover = gameUiManger.gameControl.GetComponent<shooterMovement>();
        mover.rockerCapsule.drag = drag;
    }

    public void OnDSpeedTypeChanged()
    {
        // The entered value is one-based: typing 3 stores speedType 2.
        int speedType = Convert.ToInt32(inputSpeedType.text) - 1;
        shooterMovement mover = gameUiManger.gameControl.GetComponent<shooterMovement>();
        mover.speedType = speedType;
    }
}
