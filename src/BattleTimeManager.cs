// Battle speed (normal, double, triple) and the stop while the battle is failed or paused.
public class BattleTimeManager
{
	bool isDouble;
	bool isTriple;
	bool failed;
	bool paused;

	public bool IsTime_Double() { return isDouble && !failed && !paused; }
	public bool IsTime_Triple() { return isTriple && !failed && !paused; }
	public void SetTime_Double(bool on) { isDouble = on; if (on) isTriple = false; }
	public void SetTime_Triple(bool on) { isTriple = on; if (on) isDouble = false; }
	public void SetTime_Failed(bool on) { failed = on; }
	public void SetPause(bool on) { paused = on; }
}
