/*
 * Sets up its base interpolator with the uniform cubic B-spline basis over nodes at offsets -1 to
 * 2.
 */
using UnityEngine;

public class BSplineInterpolator : SplineInterpolator  
{
	public BSplineInterpolator() : base() 
	{
		CoefficientMatrix = new double[]{-1.0/6,1.0/2,-1.0/2,1.0/6,
										1.0/2,-1,0,2.0/3,
										-1.0/2,1.0/2,1.0/2,1.0/6,
										1.0/6,0,0,0} ;
		
		NodeIndices = new int[]{-1,0,1,2} ;
	}
}
