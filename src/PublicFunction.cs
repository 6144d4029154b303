/*
 * Static helpers: two in-place ascending sorts over an inclusive index range of an int list, and a
 * degree-to-radian conversion.
 */
using UnityEngine;
using System.Collections.Generic;

public class PublicFunction 
{
	/// <summary>
	/// Quicksort on list[left..right] inclusive with list[left] as pivot; the gap is filled
	/// alternately from the right and the left until they meet, and the pivot lands there. E.g.
	/// [3,1,4,2] becomes [2,1,3,4], then sides 0..1 and 3..3 recurse.
	/// </summary>
	public static void QSortListInt(ref List<int> list, int left, int right)
	{
		if(left>=right)
		{
			return;
		}
		int key = list[left];
		int low = left;
		int high = right;
		while(low<high)
		{
			while(low<high && list[high]>=key)
			{
				high--;
			}
			list[low] = list[high];
			while(low<high && list[low]<=key)
			{
				low++;
			}
			list[high] = list[low];
		}
		list[low] = key;
		QSortListInt(ref list, left, low-1);
		QSortListInt(ref list, low+1, right);
	}

	public static void BubblingSortListInt(ref List<int> list, int left, int right)
	{
		// Each pass i finds the smallest value in list[i..right] and swaps it into i: [3,1,2]
		// becomes [1,3,2], then [1,2,3].
		for(int i=left; i<=right; i++)
		{
			int key = list[i];
			int index = i;
			for(int j=i+1; j<=right; j++)
			{
				if(list[j] < key)
				{
					key = list[j];
					index = j;
				}
			}
			list[index] = list[i];
			list[i] = key;
		}
	}

	public static float GetArcValue(float angle)
	{
		// Converts degrees to radians: 180 gives PI, 90 gives PI/2.
		return Mathf.PI * angle / 180;
	}
}
