// Options of the network requests.
public static class NetOption
{
	// What a friend Cancel request withdraws (bits may be combined).
	public enum CancelTypeBit
	{
		Request = 1,
		Friend = 2,
		Accept = 4,
	}
}
