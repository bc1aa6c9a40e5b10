using UnityEngine;

/// <summary>
/// Plays the game's sound effects and music through the audio middleware (CriAudioManager).
/// </summary>
public class AudioManager : SingleObject<AudioManager>
{
	// The UI sound effects; each value is a cue of the UI cue sheet.
	public enum SE_Type
	{
		SE_SELECT,
		SE_CANCEL_AUDIO,
		SE_MODE_CHANGE_AUDIO,
		SE_TAB_CHOICE,
		SE_MATCHING_NG,
		SE_GAUGE_AUDIO,
		SE_BUDDY_CHANGE_AUDIO,
		SE_SPACIAL_REWARD,
		SE_RANK_UP_AUDIO,
		SE_LOGIN_MARK,
		SE_CONNECTSKILL_NOTICE_AUDIO,
	}

	const string SeCueSheet = "se";
	const string BgmCueSheet = "bgm";

	private CriAudioManager cri;
	private string nowBgm;

	private CriAudioManager criAudio
	{
		get
		{
			if (cri == null)
			{
				cri = GetComponent<CriAudioManager>() ?? gameObject.AddComponent<CriAudioManager>();
			}
			return cri;
		}
	}

	// Plays a UI sound effect at the player's SE volume.
	public void SE_UI_play(SE_Type type, float volume, bool loop = false)
	{
		SEPlay(type.ToString(), volume);
	}

	// Plays a sound effect cue by name.
	public void SEPlay(string cueName, float volume)
	{
		if (string.IsNullOrEmpty(cueName))
		{
			return;
		}
		criAudio.SetVolume(CriAudioManager.AudioCategory.SE, volume);
		criAudio.Play(CriAudioManager.AudioCategory.SE, SeCueSheet, cueName);
	}

	// Starts a music cue; the same cue already playing goes on unless restart is set.
	public void BGMPlay(string cueName, float volume, bool restart)
	{
		criAudio.SetVolume(CriAudioManager.AudioCategory.BGM, volume);
		if (!restart && nowBgm == cueName && criAudio.IsPlaying(CriAudioManager.AudioCategory.BGM))
		{
			return;
		}
		nowBgm = cueName;
		criAudio.Play(CriAudioManager.AudioCategory.BGM, BgmCueSheet, cueName);
	}

	public void SetPause(CriAudioManager.AudioCategory category, bool pause)
	{
		criAudio.SetPause(category, pause);
	}
}
