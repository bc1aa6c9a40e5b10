using System;
using JsonFx.Json;

/// <summary>
/// JSON text of the game's data objects (public fields and properties), through JsonFx.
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
}
