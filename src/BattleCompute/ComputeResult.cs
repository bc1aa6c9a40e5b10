namespace BattleCompute
{
	// What the attacks of one action did to one unit, applied at once on ComputeCommit.
	public class ComputeResult
	{
		public ICalculateObject attacker;
		public int damage;
		public int heal;
		public int chakra;
		public int hits;
		public int miss;
		public int resisted;
		// Buffs the attack queued on the unit (they land on commit).
		public int buffs;
		public bool critical;

		public bool isEmpty { get { return hits == 0 && miss == 0 && heal == 0 && chakra == 0 && resisted == 0 && buffs == 0; } }

		public void Reset()
		{
			attacker = null;
			damage = heal = chakra = hits = miss = resisted = buffs = 0;
			critical = false;
		}
	}
}
