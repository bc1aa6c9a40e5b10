using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TS
{
	/// <summary>
	/// Small shared helpers: one reused StringBuilder, dictionary clearing, label fitting.
	/// </summary>
	public static class Utility
	{
		private static readonly StringBuilder builder = new StringBuilder();

		// The shared builder, emptied; callers use it at once and do not keep it.
		public static StringBuilder getBuilderInstance()
		{
			builder.Length = 0;
			return builder;
		}

		public static string StringConcat(params object[] values)
		{
			StringBuilder sb = getBuilderInstance();
			foreach (object value in values)
			{
				sb.Append(value);
			}
			return sb.ToString();
		}

		// Empties the dictionary (and what still refers to it) and gives the field a fresh one to fill.
		public static void ClearDictionary<TKey, TValue>(ref Dictionary<TKey, TValue> dictionary)
		{
			if (dictionary != null)
			{
				dictionary.Clear();
			}
			dictionary = new Dictionary<TKey, TValue>();
		}

		private static bool Fits(UILabel label)
		{
			return label.printedSize.y <= label.height;
		}

		// A new object named name carrying a fresh T.
		public static T Instantiate<T>(string name) where T : Component
		{
			return new GameObject(name).AddComponent<T>();
		}

		/// <summary>
		/// Fits a label's text: when it overflows, the font shrinks by up to allowFontSizeRange
		/// points (no limit when negative). True when the text still does not fit, so the caller
		/// offers to expand the box.
		/// </summary>
		public static bool ChangeExpandLabel(UILabel label, int allowFontSizeRange)
		{
			if (label == null)
			{
				return false;
			}
			int baseSize = label.fontSize;
			int minSize = allowFontSizeRange < 0 ? 1 : Mathf.Max(1, baseSize - allowFontSizeRange);
			while (!Fits(label) && label.fontSize > minSize)
			{
				label.fontSize--;
			}
			return !Fits(label);
		}
	}
}
