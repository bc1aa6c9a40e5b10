using System;
using System.Collections.Generic;

// List and array helpers the data code uses: Find and FindAll on arrays, the element with the largest or
// smallest key, and the value nearest a target.
public static class CollectionExtensions
{
	public static T Find<T>(this T[] array, Predicate<T> match)
	{
		return Array.Find(array, match);
	}

	public static T[] FindAll<T>(this T[] array, Predicate<T> match)
	{
		return Array.FindAll(array, match);
	}

	public static T FindMax<T, TKey>(this IList<T> list, Func<T, TKey> key) where TKey : IComparable<TKey>
	{
		T best = default(T);
		bool first = true;
		foreach (T item in list)
		{
			if (first || key(item).CompareTo(key(best)) > 0)
			{
				best = item;
				first = false;
			}
		}
		return best;
	}

	public static T FindMin<T, TKey>(this IList<T> list, Func<T, TKey> key) where TKey : IComparable<TKey>
	{
		T best = default(T);
		bool first = true;
		foreach (T item in list)
		{
			if (first || key(item).CompareTo(key(best)) < 0)
			{
				best = item;
				first = false;
			}
		}
		return best;
	}

	// The value closest to target (the first of equally close ones; 0 for an empty list).
	public static int Nearest(this IList<int> list, int target)
	{
		int best = 0;
		long bestDistance = long.MaxValue;
		foreach (int value in list)
		{
			long distance = Math.Abs((long)value - target);
			if (distance < bestDistance)
			{
				best = value;
				bestDistance = distance;
			}
		}
		return best;
	}
}
