using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleCompute;
using BattleScript;

// A battle unit: a player character (whose life is the team's shared life), an enemy or a boss
// part. It holds its stats, buffs, passives, chakra and the attack it has selected.
public partial class CharacterUnit : CharacterBase, ICalculateObject, GameBattle.GameUtility.IModuleAccessor, BattleSpeedIcon.IconAccessor
{
	public const int MaxChakra = 12;

	static int uniqueCounter;

	public Unit unitInfo;
	public Net.CharaData charaData;
	public SpecialAttackInputParam tokkouParam;
	public GameManager.BuddyUnit currentBuddy;

	int _uniqueId;
	bool _isPlayer;
	bool _isSupport;
	int level = 1;

	EntangledInt life;
	EntangledInt maxLife;
	int _baseHp;
	int baseAtk;
	int baseSpd;
	int _attribute;
	int changedAttribute;
	public int chakra;
	// Turns left before the skill (which costs no chakra) can be used again.
	public int skillWait;

	public int bossId;
	public BossBase.Parts bossParts = BossBase.Parts.Invalid;

	public bool isRuleAtkUp;
	public bool isRuleSpdUp;

	readonly BuffStatus _buff = new BuffStatus();
	readonly PassiveStatus _passive = new PassiveStatus();
	readonly ComputeResult _computeResult = new ComputeResult();
	AbilityBuff _ability = new AbilityBuff(string.Empty);
	ConnectBuff[] _connectBuff = new ConnectBuff[0];
	BuddyBuff buddyBuff;
	FieldBuff fieldBuff;
	BossBoostData _bossBoost;
	readonly RTPvPChamp.BattleRuleController rule = new RTPvPChamp.BattleRuleController();
	public readonly GimmickResult gRes = new GimmickResult();

	AttackParamInfo[] attackParams;
	UseAttackType _attackType = UseAttackType.Attack;

	public HpBar hpBar;
	// The unit's own icon (its card picture, kept hidden on the unit), which the speed bar shows.
	UITexture icon;

	// Set by the gimmicks a unit stands in; these override its own skills.
	public class GimmickResult
	{
		public bool skillBind;
		public bool changeBind;
		public bool bind;

		public void Reset()
		{
			skillBind = changeBind = bind = false;
		}
	}

	#region set up
	// A player unit: stats from its character data; life is the team's shared pool.
	public void SetupPlayer(Net.CharaData data, Unit info, EntangledInt teamLife, EntangledInt teamMaxLife, bool support)
	{
		charaData = data;
		_isPlayer = true;
		_isSupport = support;
		level = (int)data.chara_level;
		_baseHp = UnitBase.GetHpWithPlusAndAbility(info, data.chara_level, data);
		baseAtk = UnitBase.GetAtkWithPlusAndAbility(info, data.chara_level, data);
		// A bonus character of the selected mission's stage fights with its rates (thousandths); the arena and the league
		// select no mission.
		ExternalData ed = SingleObject<ExternalData>.instance;
		tokkouParam = support || ed.battleMode == GameConfig.BattleMode.PvP || ed.battleMode == GameConfig.BattleMode.League ? null : ed.GetBattleTokkouChara((int)info.id);
		if (tokkouParam != null)
		{
			_baseHp = Mathf.RoundToInt(_baseHp * tokkouParam.hpRate / 1000f);
			baseAtk = Mathf.RoundToInt(baseAtk * tokkouParam.attackRate / 1000f);
		}
		Setup(info);
		life = teamLife;
		maxLife = teamMaxLife;
		life.Value += _baseHp + _ability.hpRise;
		maxLife.Value += _baseHp + _ability.hpRise;
		chakra = Mathf.Clamp(_ability.startUpChakra + _ability.startUpChakra_solo, 0, MaxChakra);
	}

	// An arena opponent's unit: stats as its owner has it, life the opponent team's shared pool.
	public void SetupRival(Net.CharaData data, Unit info, EntangledInt teamLife, EntangledInt teamMaxLife)
	{
		SetupPlayer(data, info, teamLife, teamMaxLife, false);
		_isPlayer = false;
		name = "Enemy_" + info.id;
	}

	// An enemy (or boss part) of the given level with its own life.
	public void SetupEnemy(Unit info, int enemyLevel, int bossId, BossBase.Parts parts)
	{
		_isPlayer = false;
		level = Mathf.Max(1, enemyLevel);
		_baseHp = info.GetHp((uint)level);
		baseAtk = info.GetAtk((uint)level);
		this.bossId = bossId;
		bossParts = parts;
		Setup(info);
		life = new EntangledInt(_baseHp + _ability.hpRise);
		maxLife = new EntangledInt(_baseHp + _ability.hpRise);
	}

	void Setup(Unit info)
	{
		unitInfo = info;
		_uniqueId = ++uniqueCounter;
		name = (isPlayer ? "Player_" : "Enemy_") + info.id;
		baseSpd = info.speed;
		_attribute = (int)info.attr;
		ExternalData ed = SingleObject<ExternalData>.instance;
		icon = new GameObject("icon").AddComponent<UITexture>();
		icon.cachedTransform.parent = cacheTrans;
		icon.gameObject.SetActive(false);
		ed.abrm.StartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(info.cardImageId, t => icon.mainTexture = t));
		if (info.abilityScript != null)
			_ability = new AbilityBuff(info.abilityScript);
		if (0 < info.buddySkillId)
			buddyBuff = new BuddyBuff(ed.GetBuddySkills(info.buddySkillId));
		if (0 < info.fieldSkillId)
			fieldBuff = new FieldBuff(this);
		attackParams = new AttackParamInfo[]
		{
			new AttackParamInfo(this, UseAttackType.Attack, null),
			new AttackParamInfo(this, UseAttackType.Skill, 0 < info.skillId ? ed.GetSkill(info.skillId) : null),
			new AttackParamInfo(this, UseAttackType.Secret, 0 < info.sskillId ? ed.GetSkill(info.sskillId) : null),
		};
		skillWait = SkillTurn;
		RefreshPassive();
	}

	public void SetConnectBuffs(IEnumerable<CharacterUnit> team)
	{
		var list = new List<ConnectBuff>();
		if (unitInfo != null && 0 < unitInfo.connectSkillId)
		{
			ConnectBuff cb = new ConnectBuff(this, SingleObject<ExternalData>.instance.GetConnectSkillData(unitInfo.connectSkillId));
			cb.Setup(team);
			list.Add(cb);
		}
		_connectBuff = list.ToArray();
	}

	public void SetBossBoost(BossBoostData boost)
	{
		_bossBoost = boost;
	}

	// A league battle's units follow the season's rules as they apply to the unit and its luck: its share of
	// the team's life grows at once, its critical chance through its passive, its other stats where they are read.
	public void SetRule(RTPvPChamp.ClientRuleData[] rules)
	{
		rule.Set(unitInfo, (int)charaData.luck, rules);
		int lifeUp = Mathf.RoundToInt((_baseHp + _ability.hpRise) * (rule.GetLifeUp() - 1f));
		life.Value += lifeUp;
		maxLife.Value += lifeUp;
		isRuleAtkUp = 1 < rule.GetAttack() || 0 < rule.GetAtkRise();
		isRuleSpdUp = 0 < rule.GetSpeed();
		RefreshPassive();
	}
	#endregion

	#region identity
	public int uniqueId { get { return _uniqueId; } }
	public bool isPlayer { get { return _isPlayer; } }
	public bool isEnemy { get { return !_isPlayer; } }
	public bool isSupport { get { return _isSupport; } }
	public bool isPlayerControl { get { return _isPlayer; } }
	public bool isBoss { get { return bossId != 0; } }
	public bool isBossParts { get { return BossBase.IsValidParts(bossParts); } }
	public int paramType { get { return unitInfo != null && unitInfo.charaTypes != null && 0 < unitInfo.charaTypes.Length ? (int)unitInfo.charaTypes[0] : 0; } }
	public uint[] charaTypes { get { return unitInfo != null ? unitInfo.charaTypes : new uint[0]; } }
	public uint fieldSkillId { get { return unitInfo != null ? unitInfo.fieldSkillId : 0; } }
	public int attribute { get { return changedAttribute != 0 && buff.GetBuff(BuffType.ChangeAttribute).isActive ? changedAttribute : _attribute; } }
	public int attribute2 { get { return unitInfo != null ? unitInfo.attr2 : 0; } }
	public bool isAttacker { get { return GameManager.instance && GameManager.instance.IsActionUnit(this); } }
	public bool isDefender { get { return !computeResult.isEmpty; } }
	public bool isFront { get { return currentBuddy != null && currentBuddy.front == this; } }
	public bool isAlive { get { return life != null && 0 < hp && (isPlayer || 0 < life.Value); } }
	#endregion

	#region stats
	public int hp { get { return life != null ? life.Value : 0; } }
	public int maxHp { get { return maxLife != null ? maxLife.Value : 0; } }
	public int baseHp { get { return _baseHp; } }
	public int power { get { return Mathf.RoundToInt(baseAtk * (_ability != null && buddyBuff != null ? buddyBuff.atkRate : 1f)) * rule.GetAttack(); } }
	public int def { get { return 0; } }
	public int atkRise { get { return passive.atkRise + rule.GetAtkRise(); } }
	public float atkRate
	{
		get { return Mathf.Max(0.1f, 1f + buff.GetBuff(BuffType.AtkUp).getFloat - buff.GetBuff(BuffType.AtkDown).getFloat) * rule.GetDamage(); }
	}
	public float defRate
	{
		get
		{
			return Mathf.Clamp01(1f - buff.GetBuff(BuffType.Protect).getFloat);
		}
	}
	public float riseRate { get { return 1f; } }
	public int lineBack { set { } }
	public float criticalDamage { get { return passive.critical_damage * rule.GetCDamage(); } }
	public float chainRate { get { return rule.GetChain(); } }
	public float followRate { get { return rule.GetFollow(); } }
	// The ex-counter id of the attack in use, from its scripts (0: it is no ex-counter).
	public int getCurrentExId { get { return paramInfo.compute.scripts.Where(ds => 0 < ds.getExCounter).Select(ds => ds.getExCounterID).FirstOrDefault(); } }
	public float getOtherAttackRate { get { return 1f; } }
	public int viewAtk { get { return baseAtk + _ability.viewAtkRise; } }
	public int viewSpd { get { return Mathf.RoundToInt(baseSpd * _ability.viewSpdRate) + _ability.viewSpdFix; } }

	// Turn order speed with its buffs.
	public int speed
	{
		get
		{
			float rate = passive.speedRate * (1f + buff.GetBuff(BuffType.SpeedUp).getFloat - buff.GetBuff(BuffType.SpeedDown).getFloat);
			return Mathf.Max(1, Mathf.RoundToInt(baseSpd * rate) + passive.speedFix + rule.GetSpeed());
		}
	}

	public BuffStatus buff { get { return _buff; } }
	public PassiveStatus passive { get { return _passive; } }
	public AbilityBuff ability { get { return _ability; } }
	public ConnectBuff[] connectBuff { get { return _connectBuff; } }
	public BossBoostData bossBoost { get { return _bossBoost; } }
	public ComputeResult computeResult { get { return _computeResult; } }
	public Vector2 push { get; set; }
	public GameBattle.GameUtility.IModuleAccessor getModule { get { return this; } }
	public UIWidget getIcon { get { return icon; } }

	// Recomputes the passive totals: own ability, buddy and the field buffs standing over the unit.
	public void RefreshPassive()
	{
		_passive.ResetBuffResult();
		_passive.SetBuffResult(_buff);
		if (_ability != null)
			_ability.AddBuff(_passive);
		if (buddyBuff != null && currentBuddy != null && currentBuddy.isBack && currentBuddy.back != this)
			buddyBuff.AddBuff(_passive);
		GameManager gm = GameManager.instance;
		if (gm)
		{
			foreach (CharacterUnit owner in gm.GetFieldOwners())
			{
				if (owner.fieldBuff == null || !owner.fieldBuff.IsMatch(this))
					continue;
				bool friend = owner.isPlayer == isPlayer;
				if (friend ? owner.fieldBuff.friendSupport : owner.fieldBuff.enemySupport)
					owner.fieldBuff.AddBuff(this, _passive, friend);
			}
		}
		_passive.criticalRise *= rule.GetCritical();
		_passive.FixGimmickResult();
	}

	public FieldBuff getFieldBuff { get { return fieldBuff; } }

	// A heal that InvertHeal turns into damage comes back negative.
	public int GetInvertHealDamage(int heal)
	{
		if (buff.GetBuff(BuffType.InvertHeal).isActive)
			return -heal;
		if (buff.GetBuff(BuffType.HealBind).isActive)
			return 0;
		return heal;
	}
	#endregion

	#region attack selection
	public AttackParamInfo paramInfo { get { return attackParams[(int)_attackType]; } }

	public AttackParamInfo GetParamInfo(UseAttackType type)
	{
		return attackParams[(int)type];
	}

	public UseAttackType attackType
	{
		get { return _attackType; }
		set { _attackType = value; }
	}

	public bool CanUse(UseAttackType type)
	{
		if (type == UseAttackType.Attack)
			return true;
		if (buff.GetBuff(BuffType.SkillBind).isActive || gRes.skillBind)
			return false;
		AttackParamInfo p = attackParams[(int)type];
		if (p.skill == null || (type == UseAttackType.Skill && 0 < skillWait))
			return false;
		return p.consume <= chakra || IsNoUseChakra();
	}

	// A tap on the selected unit steps Attack -> Skill -> Secret -> Attack, skipping what its
	// chakra cannot pay for. Returns false when nothing but the normal attack is usable.
	public bool UseAtkChange()
	{
		for (int i = 1; i <= 3; ++i)
		{
			UseAttackType next = (UseAttackType)(((int)_attackType + i) % 3);
			if (CanUse(next))
			{
				_attackType = next;
				return next != UseAttackType.Attack;
			}
		}
		_attackType = UseAttackType.Attack;
		return false;
	}

	int SkillTurn { get { Skill skill = attackParams[(int)UseAttackType.Skill].skill; return skill != null ? skill.turn : 0; } }

	// Pays the chakra (or the skill's wait) of the attack about to run.
	public void ConsumeChakra()
	{
		if (_attackType == UseAttackType.Attack)
			return;
		if (_attackType == UseAttackType.Skill)
			skillWait = SkillTurn;
		if (!IsNoUseChakra())
			chakra = Mathf.Max(0, chakra - paramInfo.consume);
	}

	// The team's boss boost: attacks cost no chakra while it lasts.
	bool IsNoUseChakra()
	{
		return bossBoost != null && bossBoost.IsNoUseChakra();
	}

	public void AddChakra(int value)
	{
		if (0 < value && buff.GetBuff(BuffType.ChakraBind).isActive)
			return;
		// The team's boss boost doubles the chakra gained.
		if (0 < value && bossBoost != null && bossBoost.IsDoubleHealChakra())
			value *= 2;
		// A league season's chakra rule multiplies it too.
		if (0 < value)
			value *= rule.GetChakra();
		chakra = Mathf.Clamp(chakra + value, 0, MaxChakra);
	}

	public void TutorialChakraMax()
	{
		chakra = MaxChakra;
	}
	#endregion
}
