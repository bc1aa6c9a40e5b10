// What an event (a drop, a draw, a clear bonus) grants: a unit with the state it comes in, or an
// item (boxData).
using System;
using System.Collections.Generic;

namespace Net
{
	[Serializable]
	public class EventInfoData
	{
		public ulong chara_no;
		public uint chara_id;
		public uint chara_level;
		public uint skill_level;
		public uint ability_count;
		public uint exlimit_count;
		public uint luck;
		public uint grade;
		public uint plus_a;
		public uint plus_d;
		public uint plus_s;
		public BoxData boxData;

		// The item type and count of the reward (0: no item).
		[System.Runtime.Serialization.IgnoreDataMember]
		public uint type
		{
			get { return boxData == null ? 0 : boxData.type; }
		}

		[System.Runtime.Serialization.IgnoreDataMember]
		public uint num
		{
			get { return boxData == null ? 0 : boxData.num; }
		}

		public EventInfoData()
		{
		}

		// An item reward: seqNo numbers the rewards in the order they are found.
		public EventInfoData(uint seqNo, uint num, uint type)
		{
			boxData = new BoxData { box_no = seqNo, type = type, num = num };
		}
	}
}
