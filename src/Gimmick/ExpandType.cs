/*
 * Lists the shapes in which an area can expand; None is 0, and the other three follow in order.
 */
using UnityEngine;
using static GameManager;
using BattleCompute;

namespace Gimmick
{
	public enum ExpandType
	{
		None,
		Horizontal,
		Vertial,
		Cross,
	}
}
