// Stand-in for the CRI ADX2 audio middleware's manager (CriAudioManager): plays nothing, records what it is asked per category.
using System.Collections.Generic;
using UnityEngine;

public class CriAudioManager : MonoBehaviour
{
	public enum AudioCategory
	{
		BGM,
		SE,
		Voice,
	}

	// Not a CRI member: every request, e.g. "Play BGM sheet/cue" (tests read it).
	public static List<string> standInLog = new List<string>();

	readonly Dictionary<AudioCategory, string> playing = new Dictionary<AudioCategory, string>();
	readonly HashSet<AudioCategory> paused = new HashSet<AudioCategory>();
	readonly Dictionary<AudioCategory, float> volumes = new Dictionary<AudioCategory, float>();

	public void Play(AudioCategory category, string cueSheet, string cueName)
	{
		playing[category] = cueSheet + "/" + cueName;
		standInLog.Add("Play " + category + " " + playing[category]);
	}

	public void Stop(AudioCategory category)
	{
		playing.Remove(category);
		standInLog.Add("Stop " + category);
	}

	public bool IsPlaying(AudioCategory category)
	{
		return playing.ContainsKey(category) && !paused.Contains(category);
	}

	public void SetPause(AudioCategory category, bool pause)
	{
		if (pause)
		{
			paused.Add(category);
		}
		else
		{
			paused.Remove(category);
		}
		standInLog.Add("SetPause " + category + " " + pause);
	}

	public void SetVolume(AudioCategory category, float volume)
	{
		volumes[category] = volume;
		standInLog.Add("SetVolume " + category + " " + volume);
	}

	public float GetVolume(AudioCategory category)
	{
		float v;
		return volumes.TryGetValue(category, out v) ? v : 1f;
	}
}
