/*
 * Holds a chest id set on the component; its click handler does nothing.
 */
using UnityEngine;

public class TrainingChest : MonoBehaviour {
    public int chestId;
    public void ClickChest()
    {

    }
}
