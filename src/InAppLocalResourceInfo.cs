using System;
using System.Collections.Generic;
using UnityEngine;

// A resource the in-app game ships with, by path.
[Serializable]
public class InAppLocalResourceInfo
{
	public string path = string.Empty;

	public void SetTarget(UnityEngine.Object obj)
	{
		path = obj.name;
	}
}
