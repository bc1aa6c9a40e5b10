/*
 * Development logging wrapper over Unity's Debug. Every public method is marked Conditional, so
 * calls to them disappear from builds that define none of DEBUG_ROM, CHECK_ROM or STAGING_ROM.
 * Log, LogWarning and LogError pass text through LogSpliter, which cuts long messages into pieces.
 * LogInternal logs the whole text and also appends it to the shared texts history, which Load
 * restores from PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class DebugLog
{
	public enum LogType
	{
		Normal,
		Warning,
		Error
	}

	private static bool init = false;

	public const int max = 1000;

	private const int MAX_LENGTH = 10922;

	/// <summary>
	/// Shared in-memory history. Only LogInternal adds to it and Load replaces it wholesale; Log,
	/// LogWarning and LogError never add to it.
	/// </summary>
	public static List<string> texts = new List<string>();

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void Init()
	{
		// The flag makes repeated calls harmless, because the log callback is registered on the
		// first call only.
		if (!init)
		{
			init = true;
			Application.RegisterLogCallback(delegate(string condition, string stackTrace, UnityEngine.LogType type)
			{
			});
		}
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void LogInternal(object message, LogType logType = LogType.Normal)
	{
		string text = message.ToString();
		if (logType == LogType.Warning)
		{
			Debug.LogWarning(text);
		}
		else if (logType == LogType.Error)
		{
			Debug.LogError(text);
		}
		else
		{
			Debug.Log(text);
		}
		// The history holds at most max entries, dropping the oldest first.
		if (texts.Count == max)
		{
			texts.RemoveAt(0);
		}
		texts.Add(text);
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void Log(object message)
	{
		string message2 = message.ToString();
		LogSpliter(message2, Debug.Log);
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void LogError(object message)
	{
		string message2 = message.ToString();
		LogSpliter(message2, Debug.LogError);
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void LogWWWError(WWW www)
	{
		if (www == null)
		{
			return;
		}
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void LogWarning(object message)
	{
		string message2 = message.ToString();
		LogSpliter(message2, Debug.LogWarning);
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void LogException(Exception e)
	{
		Debug.LogException(e);
	}

	private static void LogSpliter(string message, Action<string> logger)
	{
		// Each call logs the first 10922 characters with the prefix and recurses on the rest. A
		// 25,000-character message is logged as pieces of 10922, 10922 and 3156 characters, and
		// each piece carries its own prefix.
		if (message.Length > 10922)
		{
			logger("DebugLog:" + message.Substring(0, 10922));
			LogSpliter(message.Substring(10922, message.Length - 10922), logger);
		}
		else
		{
			logger("DebugLog:" + message);
		}
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void SendSmartBeatLog(string message, params object[] args)
	{
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void SendSmartBeatLog(bool enableScreenshot, string message, params object[] args)
	{
		message = string.Format(message, args);
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void Save()
	{
	}

	[Conditional("DEBUG_ROM")]
	[Conditional("CHECK_ROM")]
	[Conditional("STAGING_ROM")]
	public static void Load()
	{
		texts = null;
		try
		{
			// The PlayerPrefs key DebugLog is read as a JSON list of strings. A parse failure is
			// swallowed and leaves texts null.
			string @string = PlayerPrefs.GetString("DebugLog");
			texts = @string.JsonToObject<List<string>>();
		}
		catch (Exception)
		{
		}
		// Whether the stored value was missing, malformed or deserialized to null, texts ends up
		// as a usable empty list.
		if (texts == null)
		{
			texts = new List<string>();
		}
	}
}
