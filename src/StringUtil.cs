using System;
using JsonFx.Json;

/// <summary>
/// JSON text of the game's data objects (public fields and properties), through JsonFx, and the
/// string extensions the game uses.
/// </summary>
public static class StringUtil
{
	// isSafe: a failure gives null instead of an exception (used for saved data).
	public static string Serialize(object value, bool isSafe = false)
	{
		try
		{
			return JsonWriter.Serialize(value);
		}
		catch (Exception e)
		{
			if (!isSafe)
			{
				throw;
			}
			UnityEngine.Debug.LogWarning("StringUtil.Serialize: " + e.Message);
			return null;
		}
	}

	// isSafe: broken or empty text gives default(T) instead of an exception.
	public static T Deserialize<T>(string text, bool isSafe = false)
	{
		if (isSafe && string.IsNullOrEmpty(text))
		{
			return default(T);
		}
		try
		{
			return JsonReader.Deserialize<T>(text);
		}
		catch (Exception e)
		{
			if (!isSafe)
			{
				throw;
			}
			UnityEngine.Debug.LogWarning("StringUtil.Deserialize<" + typeof(T).Name + ">: " + e.Message);
			return default(T);
		}
	}

	// Saved JSON text as an object (throws on broken text).
	public static T JsonToObject<T>(this string text)
	{
		return Deserialize<T>(text);
	}

	// "#RRGGBB", "RRGGBB" (with or without alpha) or a colour name; unreadable text gives white.
	public static UnityEngine.Color ToColor(this string text)
	{
		UnityEngine.Color color;
		if (UnityEngine.ColorUtility.TryParseHtmlString(text, out color) || UnityEngine.ColorUtility.TryParseHtmlString("#" + text, out color))
		{
			return color;
		}
		return UnityEngine.Color.white;
	}
}
