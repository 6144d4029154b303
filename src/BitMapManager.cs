/*
 * Keeps per-item completion flags as bits packed into 32-bit int blocks, saved under a name with
 * PlayerPrefsX int arrays. Loading builds a zeroed array sized from the total count, merges any
 * saved blocks into it with OR, then writes it back. SetBitmap saves on every change, so callers
 * need no separate save after it.
 */
using System;
using UnityEngine;

public class BitMapManager  {

	public BitMapManager()
	{
	
	}

	public static void LoadLoacalBitmap(int totalCount, out int[] bitmap, string bitmapName)
	{
		ResetBitMap(totalCount, out bitmap, bitmapName);
		
		int[] bitmapTemp = PlayerPrefsX.GetIntArray(bitmapName);
		for (int i=0;i<bitmapTemp.Length;++i)
		{
			// Merges by block index, so the saved array must not have more blocks than the freshly
			// sized one.
			bitmap[i] |= bitmapTemp[i];
		}
		PlayerPrefsX.SetIntArray(bitmapName,bitmap);
	}

	public static void SaveLoacalBitmap(int[] bitmap, string bitmapName)
	{
		PlayerPrefsX.SetIntArray(bitmapName,bitmap);
	}

	//获得被点亮的位数
	public static int GetCompleteCount(int[] bitmap)
	{
		int completeCount = 0;
		for (int i=0;i<bitmap.Length;++i)
		{
			// Every bit of every block is counted, including bits past totalCount in the last
			// block.
			for(int j=0;j<32;++j)
			{
				int id = 32*i + j;
				if (GetBitmap(bitmap, id))
				{
					++completeCount;
				}
			}
		}
		return completeCount;
	}

	//获得美图的第id位是否被点亮
	public static bool GetBitmap(int[] bitmap, int id)
	{
		int blockNum = 32;
		// Worked example: id 37 gives block 1, bit 5, mask 32.
		int idx = id / blockNum;
		int shift = id % blockNum;
		int mark = 1 << shift;
		return Convert.ToBoolean(bitmap[idx] & mark);
	}

	//设置美图的第id位是否被点亮
	public static void SetBitmap(int[] bitmap, int id, bool isFinish, string bitmapName)
	{
		int blockNum = 32;
		int idx = id / blockNum;
		int shift = id % blockNum;
		int mark = 1 << shift;
		if (isFinish)
		{
			bitmap[idx] |= mark;
		}
		else
		{
			// The inverted mask clears only this bit and keeps the rest of the block.
			bitmap[idx] &= ~mark;
		}
		
		PlayerPrefsX.SetIntArray(bitmapName,bitmap);
	}


    //重置bitmap
    public static void ResetBitMap(int totalCount, out int[] bitmap, string bitmapName)
    {
    	int blockNum = 32;
    	// One extra block is always added: totalCount 63 gives 2 blocks, and 64 gives 3.
    	int tempNum = totalCount/blockNum + 1;
    	bitmap = new int[tempNum];
    	for (int i=0;i<tempNum;++i)
    	{
    		bitmap[i] = 0;
    	}
    }
}
