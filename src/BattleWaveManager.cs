// Wave attacks (a whole-field attack before a turn); none runs while IsWave is false.
public class BattleWaveManager
{
	int running;

	public bool IsWave() { return running != 0; }
	public void Begin() { running++; }
	public void End() { if (0 < running) running--; }
}
