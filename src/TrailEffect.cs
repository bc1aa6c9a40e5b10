using System;
using System.Collections.Generic;
using UnityEngine;

public class TrailEffect : MonoBehaviour
{
	protected virtual string shaderPath { get { return string.Empty; } }

	protected virtual void OnDestroy()
	{
	}
}
