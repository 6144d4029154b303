/*
 * Plain record pairing a step number with its description text.
 */
using UnityEngine;

public class CourseStep
{
	public int step;
	public string desc;
}
