// An item dropped in battle and granted with the result.
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class DropItemGrant
	{
		public uint type;
		public uint id;
		public uint num;
	}
}
