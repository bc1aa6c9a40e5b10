using System;
using UnityEngine;

// The header of one screen: its title text key, colour, back button, and for unit screens the
// unit's name, number and stars.
[Serializable]
public class SceneLabelContentsAsset
{
	public enum LabelColor
	{
		Normal,
		White,
		Red,
		Blue,
		Yellow,
		Gold,
		Violet,
		White_RedFrame,
	}

	public string transitMode = string.Empty;
	public bool isChange = true;
	public bool isBackButton;
	public string language = string.Empty;
	public LabelColor color;
	public string charaName = string.Empty;
	public string charaSubName = string.Empty;
	public uint charaId;
	public int rare;
	public int maxEvoRare;
	public Vector3 position;
	public int description_id;
}
