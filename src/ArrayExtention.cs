using System.Collections.Generic;

// Array helpers.
public static class ArrayExtention
{
	// A new list holding the array's elements in order (an empty list for null).
	public static List<T> ToList<T>(T[] array)
	{
		return array == null ? new List<T>() : new List<T>(array);
	}
}
