using System.Collections.Generic;

namespace SRPG
{
	// Text helpers.
	public static class StringExtensions
	{
		// The text cut into pieces of at most length characters, in order (none for empty text).
		public static string[] Separate(string text, int length)
		{
			List<string> pieces = new List<string>();
			if (!string.IsNullOrEmpty(text) && length > 0)
			{
				for (int i = 0; i < text.Length; i += length)
				{
					pieces.Add(text.Substring(i, System.Math.Min(length, text.Length - i)));
				}
			}
			return pieces.ToArray();
		}
	}
}
