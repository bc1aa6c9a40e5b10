/*
 * Lazily creates the HomeHelpData2 ScriptableObject and plugs a given help tree into it.
 */
using System;
using UnityEngine;

[Serializable]
public class HomeHelpDataWrapper
{
	/// <summary>
	/// This field is private and lacks SerializeField, so Unity does not serialize it. It is null
	/// until SetHelpData2 runs.
	/// </summary>
	private HomeHelpData2 m_helpData2;

	public HomeHelpDataWrapper()
	{
	}

	private void CreateInstance2()
	{
		this.m_helpData2 = ScriptableObject.CreateInstance<HomeHelpData2>();
	}

	/// <summary>
	/// Assigns the given wrapper by reference, so later changes to data show up in the held asset.
	/// </summary>
	public void SetHelpData2(HelpDirectoryWrapper2 data)
	{
		if (this.m_helpData2 == null)
		{
			this.CreateInstance2();
		}
		this.m_helpData2.m_wrapperData = data;
	}

	public HomeHelpData2 GetHelpData2
	{
		get
		{
			return this.m_helpData2;
		}
	}
}
