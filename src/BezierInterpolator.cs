/// <summary>
/// Sets the inherited coefficient matrix to the cubic Bezier basis, stored row by row, over the
/// four node indices 0 to 3.
/// </summary>
public class BezierInterpolator : SplineInterpolator{


    public BezierInterpolator(){

        CoefficientMatrix = new double[] { -1, 3, -3, 1, 
                                            3, -6, 3, 0,
                                            -3, 3, 0, 0, 
                                            1, 0, 0, 0 };
        NodeIndices = new int[] { 0, 1, 2, 3 };
    }
}
