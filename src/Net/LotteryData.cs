// The lottery tickets the player holds for one lottery (u_lottery row).
using System;

namespace Net
{
	[Serializable]
	public class LotteryData
	{
		public uint lottery_id;
		public uint num;
	}
}
