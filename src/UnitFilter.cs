using System;
using System.Collections.Generic;
using UnityEngine;

// The unit list filter: which attributes, rarities, blazing grades and types show.
[Serializable]
public class UnitFilter
{
	public bool[] attributes = new bool[0];
	public bool[] rares = new bool[0];
	public bool[] blazing = new bool[0];
	public bool[] types = new bool[0];

	public void SetAttributes(bool[] values) { attributes = (bool[])values.Clone(); }
	public void SetRares(bool[] values) { rares = (bool[])values.Clone(); }
	public void SetBlazing(bool[] values) { blazing = (bool[])values.Clone(); }
	public void SetTypes(bool[] values) { types = (bool[])values.Clone(); }
}
