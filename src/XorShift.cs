/// <summary>
/// Xorshift random numbers from a fixed seed, so two clients seeded alike draw alike.
/// </summary>
public class XorShift
{
	private uint x = 123456789u;
	private uint y = 362436069u;
	private uint z = 521288629u;
	private uint w;

	public XorShift(uint seed)
	{
		w = seed;
	}
}
