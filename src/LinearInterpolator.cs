/// <summary>
/// Gives the base spline interpolator a fixed coefficient table and the node order 0–3.
/// </summary>
public class LinearInterpolator : SplineInterpolator
{
    public LinearInterpolator()
    {
        CoefficientMatrix = new double[]
        {
            0, 0, -1, 1,
            0, 0, 1, 0,
            0, 0, 0, 0,
            0, 0, 0, 0
        };

        NodeIndices = new int[4] { 0, 1, 2, 3 };
    }
}
