/*
 * Serializable settings row for one boss, holding a boost toggle, warning and danger thresholds
 * that default to 50 and 20, and a single boost.
 */
using System;

[Serializable]
public class BossList
{
	public int bossId;

	public bool boostEnabled;

	public int warningHpRate = 50;

	public int dangerHpRate = 20;

	public BossBoost boost = new BossBoost();

	public BossList()
	{
	}

	/// <summary>
	/// MemberwiseClone copies the fields, so the clone shares the same BossBoost instance.
	/// </summary>
	public BossList Clone()
	{
		return (BossList)base.MemberwiseClone();
	}
}
