namespace AIPattern
{
	// What happened to a unit since its last turn; the AI answers some of these.
	public class AIReactiveType
	{
		public enum Flag
		{
			Damaged,
			AllyDead,
		}
	}
}
