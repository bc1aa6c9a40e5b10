// An int kept for the battle's HP and turn counters; the value is stored as it is.
public class EntangledInt
{
	public int Value;

	public EntangledInt()
	{
	}

	public EntangledInt(int value)
	{
		Value = value;
	}
}
