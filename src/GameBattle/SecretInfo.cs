/*
 * Variant of SkillInfo that reports the Secret attack type and inherits everything else.
 */
namespace GameBattle {
	/// <summary>
	/// スキル攻撃情報.
	/// </summary>
	public class SecretInfo : SkillInfo
	{
		public SecretInfo()
		{
		}

		protected override CharacterBase.UseAttackType atkType
		{
			get
			{
				return CharacterBase.UseAttackType.Secret ;
			}
		}
	}
}
