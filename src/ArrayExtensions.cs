/*
 * Index helpers for arrays: the last valid index, and an index advanced with wrap-around.
 */
using System;

public static class ArrayExtensions
{
	public static int LastIndex(this Array array)
	{
		return array.Length - 1;
	}

	public static int Add(this Array array, int index, int value = 1)
	{
		int i = index + value;

		// Subtracts Length until i fits: Length 5, index 3 and value 4 give 7, then 2. A negative
		// sum is returned unchanged.
		for(; i > array.LastIndex(); i = Math.Max(0, i - array.Length)){
		}

		return i;
	}

}
