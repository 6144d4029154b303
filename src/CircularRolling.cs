/*
 * Sweeps a Scrollbar's value from 0 to 1 again and again while rolling, resetting it to 0 on each
 * wrap. StartRolling resets the bar and sets one sweep per second; StopRolling halts the motion
 * and puts the bar back to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CircularRolling : MonoBehaviour {
    public Scrollbar scrollbar;
    private float lerfTime;
    private bool isRolling;

    public ClassicSleceUI classicSleceUI;

    // Use this for initialization
    void Start () {
        scrollbar.value = 0;
    }

    public void StartRolling()
    {
        isRolling = true;
        scrollbar.value = 0;
        lerfTime = 1.0f;
    }

    public void StopRolling()
    {
        isRolling = false;
        scrollbar.value = 0;
        lerfTime = 1.5f;
    }

	// Update is called once per frame
	void Update () {
        if (isRolling)
        {
            // The bar wraps to 0 once it is within 0.01 of 1.
            if(Mathf.Abs(1.0f - scrollbar.value) < 0.01f)
            {
                scrollbar.value = 0;
            }

            // lerfTime is the number of seconds per sweep; at 1.0 the value rises by deltaTime
            // each frame.
            scrollbar.value += 1 / lerfTime * Time.deltaTime;
        }
    }
}
