/*
 * Keeps a list of texture load tasks keyed by name. AddTask does not check for duplicates.
 * StartLoad, UpdateTask, ActionTask and ClearTask act on every entry with that name, while
 * GetPhase reads only the first match. UnloadTask marks every task Unload but keeps it in the
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingHelpManager
{
	public List<LoadingHelpData> taskList = new List<LoadingHelpData>();

	public LoadingHelpManager()
	{
		this.taskList = new List<LoadingHelpData>();
	}

	public void AddTask(string textureName, Action<Texture2D> callback)
	{
		this.taskList.Add(new LoadingHelpData(textureName, callback));
	}

	public void UpdateTask(string textureName, Action<Texture2D> callback)
	{
		foreach (LoadingHelpData current in this.taskList)
		{
			if (current.IsTextureName(textureName))
			{
				current.UpdateAction(callback);
			}
		}
	}

	public void StartLoad(string textureName)
	{
		foreach (LoadingHelpData current in this.taskList)
		{
			if (current.IsTextureName(textureName))
			{
				current.SetPhase(LoadingHelpPhase.Loading);
			}
		}
	}

	public void UnloadTask()
	{
		foreach (LoadingHelpData current in this.taskList)
		{
			current.SetPhase(LoadingHelpPhase.Unload);
		}
	}

	/// <summary>
	/// Walks backwards so that RemoveAt does not skip the entry that follows a removed one.
	/// </summary>
	public void ClearTask(string textureName)
	{
		for (int i = this.taskList.Count - 1; i >= 0; i--)
		{
			if (this.taskList[i].IsTextureName(textureName))
			{
				this.taskList[i].CleanData();
				this.taskList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// A callback that adds or removes tasks during this loop makes the List enumerator throw
	/// InvalidOperationException.
	/// </summary>
	public void ActionTask(string textureName, Texture2D texture)
	{
		foreach (LoadingHelpData current in this.taskList)
		{
			if (current.IsTextureName(textureName))
			{
				current.Action(texture);
			}
		}
	}

	/// <summary>
	/// True for a task in any phase, including Unload.
	/// </summary>
	public bool IsInTaskList(string textureName)
	{
		return this.taskList.Find((LoadingHelpData item) => item.IsTextureName(textureName)) != null;
	}

	/// <summary>
	/// Returns Error when no task has this name, so Error also means "not tracked".
	/// </summary>
	public LoadingHelpPhase GetPhase(string textureName)
	{
		foreach (LoadingHelpData current in this.taskList)
		{
			if (current.IsTextureName(textureName))
			{
				return current.NowPhase;
			}
		}
		return LoadingHelpPhase.Error;
	}
}
