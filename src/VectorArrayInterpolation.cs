/*
 * Moves a transform back and forth along a Hermite spline through vectorData, and draws that
 * spline as editor gizmos. Time drives a parameter from 0 to 1 that picks both a segment and a
 * position within it.
 */
using UnityEngine;

[AddComponentMenu("")]
public class VectorArrayInterpolation : MonoBehaviour {

        public Vector3[] vectorData;
        public float lineResolution;
        public Transform animatedObject;
    private float                 parameter;
        void Update ()
        {
                // PingPong gives a value that rises from 0 to 1 and falls back over every two
                // seconds of real time, so it ignores timeScale.
                parameter = Mathf.PingPong(Time.realtimeSinceStartup, 1.0f);
                int intervalIndex = Mathf.FloorToInt((vectorData.Length - 1) * parameter);
                float interpolationParameter = 1.0f / (vectorData.Length - 1);
                // With 5 points and a parameter of 0.6, the segment index is floor(4 × 0.6) = 2,
                // each segment spans 0.25, and the local position is (0.6 − 0.5) / 0.25 = 0.4.
                float segmentInterpolationParameter = (parameter - intervalIndex * interpolationParameter) / interpolationParameter;
               
                
                SplineInterpolator interpolation = new HermiteInterpolator();
                Vector3 updatedVector = interpolation.InterpolateVector(
                    segmentInterpolationParameter,
                    intervalIndex,
                    false,
                    vectorData,
                    KnotParameterization.Uniform);

                animatedObject.transform.position = updatedVector;

        }

        void OnDrawGizmos ()
        {
            SplineInterpolator interpolation = new HermiteInterpolator();
            // A lineResolution of 10 gives steps of 0.1, so each segment is drawn as about ten
            // short lines between successive sample points.
            float interval = 1f / lineResolution;
                for ( int i = 0; i < vectorData.Length; i++ )
                {
                    for ( float u = 0f; u <= 1f - interval; u += interval )
                    {
                        Vector3 p1 = interpolation.InterpolateVector(
                            u, i, false, vectorData, KnotParameterization.Uniform);
                        Vector3 p2 = interpolation.InterpolateVector(
                            u + interval, i, false, vectorData, KnotParameterization.Uniform);
                        Gizmos.DrawLine(p1, p2);
                    }
                }
        }
}
