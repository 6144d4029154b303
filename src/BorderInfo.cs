/*
 * Holds a border's name, start height, show mode, owner and exit removal.
 */
using UnityEngine;

public class BorderInfo {

    public string name;
    public float initPosY;
    public BorderShowMode showMode = BorderShowMode.flyFromTop;
    public MonoBehaviour self;
    public bool isRemoveWhenExit;
}
