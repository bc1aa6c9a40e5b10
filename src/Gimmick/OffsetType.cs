/*
 * Gives three positions along a line, valued 0 to 2: Front, Center and Back.
 */
using UnityEngine;

namespace Gimmick
{
	public enum OffsetType
	{
		Front,
		Center,
		Back,
	}
}
