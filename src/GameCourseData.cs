/*
 * Holds one tutorial course: its numeric id and ordered step list.
 */
using System.Collections.Generic;

public class GameCourseData
{
	public int id;
	public List<CourseStep> steps;
}
