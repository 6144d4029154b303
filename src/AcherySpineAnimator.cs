/*
 * Moves its object along the inherited spline according to passedTime, with two separate switches.
 * Pause stops the clock. Stop freezes the object while the clock keeps running, so after Restroe
 * it jumps ahead to where the clock now points.
 */
using UnityEngine;

public class AcherySpineAnimator : SplineAnimator
{	
	bool isStop = false;	
	bool isTiming = true;
	public void InitParam()
	{
		isStop = false;
		isTiming = true;
	}
	
	void Update ()
	{	
		if (!isTiming) 
		{
			return;
		}
		passedTime += Time.deltaTime * speed;
		if(isStop)
		{			
			return;
		}

		float time = WrapValue (passedTime +offSet, 0, 1, wrapMode);
		transform.position = spline.GetPositionOnSpline (time);
		transform.rotation = spline.GetOrientationOnSpline (time);
	}
	

	public void Stop()
	{
		isStop = true;
	}
	public void Restroe()
	{
		isStop = false;
	}
	public bool IsStop()
	{
		return isStop;
	}

	public void Pause()
	{
		isTiming = false;
	}

	public void Resume()
	{
		isTiming = true;		
	}	
	
	/// <summary>
	/// Sets the clock directly and places the object at once, even while stopped or paused.
	/// </summary>
	public void MakeMove(float curPassTime)
	{
		passedTime = curPassTime;
		float time = WrapValue (passedTime +offSet, 0, 1, wrapMode);
		transform.position = spline.GetPositionOnSpline (time);
		transform.rotation = spline.GetOrientationOnSpline (time);
	}
}
