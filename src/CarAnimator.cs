/*
 * Moves and turns this object along a spline every frame. Time scaled by speed becomes a parameter
 * that wrapMode keeps between 0 and 1. The orientation is sampled rotationOffset further along the
 * spline, and the position is pushed sideways by half of the spline's custom value at that point.
 */
using DG.Tweening;
using UnityEngine;

[AddComponentMenu("")]
public class CarAnimator : MonoBehaviour
{
    public Spline spline;
    public float passedTime;
    public float rotationOffset;
    public WrapMode wrapMode = WrapMode.Once;
    public float speed = 1f;


    private void Update()
    {
        passedTime += Time.deltaTime * speed;
        var t = WrapValue(passedTime, 0, 1, wrapMode);
        transform.rotation = spline.GetOrientationOnSpline(WrapValue(passedTime + rotationOffset, 0, 1, wrapMode));
        // This uses the rotation set on the line above, so a custom value of 4 puts the object 2
        // units to its new left.
        transform.position = spline.GetPositionOnSpline(t) - transform.right * spline.GetCustomValueOnSpline(t) * 0.5f;
    }

    private float WrapValue(float v, float start, float end, WrapMode wMode)
    {
        switch (wMode)
        {
            case WrapMode.Default:
            case WrapMode.Loop:
                return Mathf.Repeat(v, end - start) + start;

            case WrapMode.Once:
            case WrapMode.ClampForever:
                return Mathf.Clamp(v, start, end);

            case WrapMode.PingPong:
                return Mathf.PingPong(v, end - start) + start;

            default:
                return v;
        }
    }

}
