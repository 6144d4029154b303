/*
 * Shakes a transform randomly around its rest position for a set duration, then puts it back.
 */
using System;
using UnityEngine;

public class GameObjShake : MonoBehaviour
{
    public Transform camTransform;
	// How long the object should shake for.
	public float shake = 0;
	// Amplitude of the shake. A larger value shakes the camera harder.
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
    
    private Vector3 originalPos;
    public float frame = 1;

    private void Awake()
    {
        if (camTransform == null)
        {
            // Defaults to this object's own transform.
            camTransform = (Transform)GetComponent(typeof(Transform));
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    public void BeginShake(float duration)
    {
        shake = duration;
        // The rest point is retaken here, so the shake settles where the transform was when it
        // began.
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (shake > 0)
        {
            // Each of x and y is uniform in [-shakeAmount, shakeAmount] and scaled by frame; z
            // stays fixed.
            var realPaiPosition = new Vector3((UnityEngine.Random.value * 2 - 1) * shakeAmount, (UnityEngine.Random.value * 2 - 1) * shakeAmount, 0);
            var realVibrateAmount = realPaiPosition * frame;
            camTransform.localPosition = originalPos + realVibrateAmount;
            // With decreaseFactor 1, a duration of 0.5 lasts half a second.
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            shake = 0f;
            // While idle, the position is reset to the rest point every frame.
            camTransform.localPosition = originalPos;
        }
    }
}
