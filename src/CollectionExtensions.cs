using System;
using System.Collections.Generic;

// List and array helpers the data code uses: Find on arrays, and the element with the largest or
// smallest key.
public static class CollectionExtensions
{
	public static T Find<T>(this T[] array, Predicate<T> match)
	{
		return Array.Find(array, match);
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
}
