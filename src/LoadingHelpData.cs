/*
 * One pending help texture request: the texture name, the callback that receives it, and its
 * phase. It starts in Wait, UpdateAction moves it to Loading with a new callback, and CleanData
 * resets it.
 */
using System;
using UnityEngine;

public class LoadingHelpData
{
	public LoadingHelpPhase loadingPhase;

	public string textureName;

	public Action<Texture2D> callback;

	public LoadingHelpPhase NowPhase
	{
		get
		{
			return this.loadingPhase;
		}
	}

	public LoadingHelpData(string name, Action<Texture2D> callback)
	{
		this.loadingPhase = LoadingHelpPhase.Wait;
		this.textureName = name;
		this.callback = callback;
	}

	public void SetPhase(LoadingHelpPhase phase)
	{
		this.loadingPhase = phase;
	}

	/// <summary>
	/// Does nothing when no callback is set, for example after CleanData.
	/// </summary>
	public void Action(Texture2D texture)
	{
		if (this.callback != null)
		{
			this.callback(texture);
		}
	}

	public void UpdateAction(Action<Texture2D> callback)
	{
		this.callback = callback;
		this.loadingPhase = LoadingHelpPhase.Loading;
	}

	public void CleanData()
	{
		this.loadingPhase = LoadingHelpPhase.Wait;
		this.textureName = string.Empty;
		this.callback = null;
	}

	/// <summary>
	/// Exact string comparison. After CleanData the entry matches only an empty name.
	/// </summary>
	public bool IsTextureName(string name)
	{
		return this.textureName == name;
	}
}
