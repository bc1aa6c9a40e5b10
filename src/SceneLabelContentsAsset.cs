using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneLabelContentsAsset : ScriptableObject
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
}
