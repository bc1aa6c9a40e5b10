// The arena's rankings, as NetworkManager fetches and keeps them.
namespace Pvp
{
	public enum RankingType
	{
		Total,
		Friend,
		Around,
		Self,
		Log,
		LogList,
	}
}
