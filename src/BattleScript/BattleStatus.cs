/*
 * Holds the passive-effect side of battle units. PassiveStatus is a per-unit accumulator:
 * ResetBuffResult puts every value back to its starting value, then SetBuffResult,
 * FixGimmickResult and the AddBuff methods of FieldBuff, BuddyBuff and AbilityBuff add into it,
 * and the Get*BoostValue methods read it back per attack type. The three buff classes share
 * BaseBuff, which keeps the parsed script, the attribute and type masks and a language text. Each
 * constructor lets its DetailScript entries fill an Info record, which the buff's properties
 * expose. FieldBuff also scales its values by the distance between a point and its owner's map
 * position.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BattleCompute;

namespace BattleScript
{
	public class PassiveStatus
	{
		public class CounterParam
		{
			public float rate;
			public float rnd;
		}
		
		/// <summary>
		/// Collects gimmick contributions for one pass; FixGimmickResult adds scapeGoat and
		/// attrBoost into the status only while valid is true.
		/// </summary>
		public class GimmickParam
		{
			public float scapeGoat;
			public float attrBoost;
			
			public bool valid = true;
			public List<Gimmick.IGimmick> gimmicks = new List<Gimmick.IGimmick>();
			
			public void Reset()
			{
				valid = true;
				scapeGoat = 0f;
				attrBoost = 0f;
				gimmicks.Clear();
			}
			
			/// <summary>
			/// Each gimmick gets CheckGrant with the current valid flag, from last to first, and
			/// the list is then emptied, so each registered gimmick is told once per refresh.
			/// </summary>
			public void Refresh()
			{
				for (int i = gimmicks.Count-1; 0 <= i; --i) {
					gimmicks[i].CheckGrant(valid);
				}
				gimmicks.Clear();
			}
		}
		
		public GimmickParam gp = new GimmickParam();
		
		public Dictionary<CharacterUnit, CounterParam> attackCounter = new Dictionary<CharacterUnit, CounterParam>();
		
		/// <summary>
		/// Indexed by the buff enum and sized BuffStatus.cachedEnumLength. It is allocated in
		/// ResetBuffResult, so that method must run before SetBuffResult writes into it.
		/// </summary>
		public float[] resist;
		
		public float attrBoost = 1f;
		public float scapeGoat;
		public float attackCounterSensor;
		public float scapeGoatSensor;
		public bool protectSensor;
		public float criticalRise = 1f;
		public int atkRise;
		public int turn;
		public int skill_turn;
		public int secret_turn;
		/// <summary>
		/// Fields starting at 1 and fields starting at 0 are put back to these same values by
		/// ResetBuffResult.
		/// </summary>
		public float relief = 1f; 
		public int speedFix;
		public float speedRate = 1f;
		public float dmgBoost;
		public float skill_dmgboost;
		public float secret_dmgboost;
		
		public float healBoost;
		public float skill_healBoost;
		public float secret_healBoost;
		
		public float probBoost;
		public float skill_probBoost;
		public float secret_probBoost;
		
		public float critical_damage = 1f;
		
		public int bad_condition_rise;
		
		/// <summary>
		/// Five entries, each reset to 1 by ResetBuffResult; this is the same size as AbilityBuff's
		/// attrAbs and attrCounter.
		/// </summary>
		public float[] attrRelief;
		
		public List<DetailScript> atkBuffs = new List<DetailScript>();
		public List<DetailScript> chainBuffs = new List<DetailScript>();
		
		public void ResetBuffResult()
		{
			// Arrays are allocated once and then cleared in place, so the same instances survive
			// across resets.
			if (this.resist == null) {
				this.resist = new float [BattleCompute.BuffStatus.cachedEnumLength];
			}
			for (int i = resist.Length-1; 0 <= i; --i) {
				resist[i] = 0f;
			}
			this.attackCounter.Clear();
			this.scapeGoat = 0f;
			this.attackCounterSensor = 0f;
			this.scapeGoatSensor = 0f;
			this.protectSensor = false;
			this.atkRise = 0;
			this.criticalRise = 1f;
			this.turn = 0;
			this.skill_turn = 0;
			this.secret_turn = 0;
			this.relief = 1f;
			this.speedFix = 0;
			this.speedRate = 1f;
			this.attrBoost = 1f;
			this.dmgBoost = 0f;
			this.skill_dmgboost = 0f;
			this.secret_dmgboost = 0f;
			this.healBoost = 0f;
			this.skill_healBoost = 0f;
			this.secret_healBoost = 0f;
			this.probBoost = 0f;
			this.skill_probBoost = 0f;
			this.secret_probBoost = 0f;
			this.bad_condition_rise = 0;
			this.critical_damage = 1f;
			
			if (this.attrRelief == null) {
				this.attrRelief = new float[5];
			}
			for (int i = 0; i < 5; ++i) {
				this.attrRelief[i] = 1f;
			}
			
			this.atkBuffs.Clear();
			this.chainBuffs.Clear();
			gp.Reset();
		}
		
		public void SetBuffResult(BuffStatus buff)
		{
			// ScapeGoat is added directly. Each buff whose resist type differs from its own type
			// adds its float into the resist slot for that resist type.
			scapeGoat += buff.GetBuff(BuffType.ScapeGoat).getFloat;
			
			foreach (IBuff b in buff) {
				if (b.resist != b.buffType) {
					resist[(int)b.resist] += b.getFloat;
				}
			}
		}
		
		public void FixGimmickResult()
		{
			// An invalidated gimmick pass adds nothing, and the collected values stay in gp until
			// its next Reset.
			if (!gp.valid) {
				return;
			}
			
			this.scapeGoat += gp.scapeGoat;
			this.attrBoost += gp.attrBoost;
		}
		
		/// <summary>
		/// Skill and Secret add the shared turn to their own field; for example, turn 1 and
		/// skill_turn 2 give 3 for Skill. Any other attack type gets 0, without even the shared
		/// value. The three methods below follow the same rule.
		/// </summary>
		public int GetTurnBoostValue(CharacterBase.UseAttackType type)
		{
			switch (type) {
				case CharacterBase.UseAttackType.Skill:
					return turn + skill_turn;
					
				case CharacterBase.UseAttackType.Secret:
					return turn + secret_turn;
			}
			
			return 0;
		}
		
		public float GetDmgBoostValue(CharacterBase.UseAttackType type)
		{
			switch (type) {
				case CharacterBase.UseAttackType.Skill:
					return dmgBoost + skill_dmgboost;
					
				case CharacterBase.UseAttackType.Secret:
					return dmgBoost + secret_dmgboost;
			}
			
			return 0f;
		}
		
		public float GetHealBoostValue(CharacterBase.UseAttackType type)
		{
			switch (type) {
				case CharacterBase.UseAttackType.Skill:
					return healBoost + skill_healBoost;
					
				case CharacterBase.UseAttackType.Secret:
					return healBoost + secret_healBoost;
			}
			
			return 0f;
		}
		
		public float GetProbBoostValue(CharacterBase.UseAttackType type)
		{
			switch (type) {
				case CharacterBase.UseAttackType.Skill:
					return probBoost + skill_probBoost;
					
				case CharacterBase.UseAttackType.Secret:
					return probBoost + secret_probBoost;
			}
			
			return 0f;
		}
	}
	
	public abstract class BaseBuff
	{
		/// <summary>
		/// Parsed script entries; each subclass builds this in its constructor and iterates it to
		/// fill its Info.
		/// </summary>
		protected Param _param;
		
		protected int attrMask;
		protected int typeMask;
		protected int row;
		
		protected string langText {
			get;
			private set;
		}
		
		bool isFormatText;
		
		protected void SetMask(PassiveSkill ps)
		{
			attrMask = ps.stateParam;
			typeMask = ps.stateParam2;
		}
		
		/// <summary>
		/// A mask of 0 matches any unit; otherwise the unit's attribute or paramType must equal the
		/// mask exactly.
		/// </summary>
		public bool IsMatch(CharacterUnit target)
		{
			return (attrMask == 0 || target.attribute == attrMask)
			    && (typeMask == 0 || target.paramType == typeMask);
		}
		
		protected void FormatTextSetup(string langId)
		{
			langText = SingleObject<ExternalData>.instance.GetLanguageData(langId);
			// True when the text holds a numbered placeholder such as {0}, which selects the
			// formatting branch in GetLangText.
			isFormatText = Regex.IsMatch(langText, "{\\d+}");
		}
		
		protected void CalcRow()
		{
			// Counts non-empty lines. Splitting on both CR and LF with empties removed means
			// 'A\r\nB' gives 2 rather than 3, and empty text still gives 1.
			row = Mathf.Max(1, langText.Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries).Length);
		}
		
		/// <summary>
		/// Text with placeholders is filled from args. Plain text with a non-empty first argument
		/// becomes 'text:arg'. Otherwise the text is returned unchanged and args are ignored.
		/// </summary>
		protected string GetLangText(params string[] args)
		{
			if (isFormatText) {
				return TS.Utility.getBuilderInstance().AppendFormat(langText, args).ToString();
			}
			
			if (args.Any() && !string.IsNullOrEmpty(args[0])) {
				return TS.Utility.getBuilderInstance().AppendFormat("{0}:{1}", langText, args[0]).ToString();
			}
			
			return langText;
		}
	}
	
	public class FieldBuff : BaseBuff
	{
		/// <summary>
		/// Values are filled by each script's FieldSetup. For level fields, Lerp runs from the from
		/// value at level 0 to the to value at level 1.
		/// </summary>
		public class Info
		{
			public int fromFix;
			public int toFix;
			
			public int fromHeal;
			public int toHeal;
			
			public int fromChakra;
			public int toChakra;
			
			public float dmgBoost;
		}
		
		CharacterUnit _owner;
		CircleData _circle;
		
		bool _friendSupport;
		bool _enemySupport;
		bool _levelField;
		
		public uint id;
		
		/// <summary>
		/// Reciprocal of the circle width, so a distance times this value gives that distance as a
		/// fraction of the width.
		/// </summary>
		float _levelInv = 1f;
		
		Info info = new Info();
		
		public FieldBuff(CharacterUnit owner)
		{
			ExternalData data = SingleObject<ExternalData>.instance;
			
			_owner = owner;
			
			PassiveSkill passive = null;
			
			// The field skill comes from the owner's fieldSkillId, and its id, circle, script,
			// name and masks are all taken from that record.
			passive = data.GetFieldSkills(owner.fieldSkillId);
			id = passive.id;
			
			_circle = data.GetCircleData(passive.circleId);
			_param = new Param(passive.script);
			
			// A passive with id 0 gets an empty language id.
			FormatTextSetup(passive.id == 0 ? string.Empty : passive.nameLangId);
			CalcRow();
			
			SetMask(passive);
			
			isTrap = false;
			Setup();
		}
		
		/// <summary>
		/// Trap variant where the caller supplies the id and circle. The id field and the masks
		/// keep their defaults here, so IsMatch accepts every unit.
		/// </summary>
		public FieldBuff(CharacterUnit owner, uint id, CircleData circleData)
		{
			ExternalData data = SingleObject<ExternalData>.instance;
			
			_owner = owner;
			
			var passive = data.GetFieldSkills(id);
			_circle = circleData;
			_param = new Param(passive.script);
			
			FormatTextSetup(passive.id == 0 ? string.Empty : passive.nameLangId);
			CalcRow();
			
			isTrap = true;
			Setup();
		}
		
		public CharacterUnit owner {
			get {
				return _owner;
			}
		}
		
		public CircleData circle {
			get {
				return _circle;
			}
		}
		
		public bool isTrap {
			get; private set;
		}
		
		public bool friendSupport {
			get {
				return _friendSupport;
			}
		}
		
		public bool enemySupport {
			get {
				return _enemySupport;
			}
		}
		
		public int getRow {
			get {
				return row;
			}
		}
		
		public float dmgBoost {
			get {
				return info.dmgBoost;
			}
		}
		
		public string GetLabel(Vector2 position)
		{
			// Without level scripts the raw text is shown; otherwise each level script contributes
			// its text for the level at this position.
			if (!_levelField) {
				return langText;
			}
			return GetLangText(GetLevelLabel(position).ToArray());
		}
		
		IEnumerable<string> GetLevelLabel(Vector2 position)
		{
			foreach (DetailScript ds in _param) {
				if (!ds.isLevel) {
					continue;
				}
				
				yield return ds.GetLevelText(GetLevel(position));
			}
		}
		
		public int GetFixDamage(Vector2 point)
		{
			if (!_levelField) {
				return info.fromFix;
			}
			// For example, fromFix 100, toFix 300 and level 0.6 give 220.
			return Mathf.RoundToInt(Mathf.Lerp(info.fromFix, info.toFix, GetLevel(point)));
		}
		
		/// <summary>
		/// Adds into the caller's running totals rather than returning them, so several fields can
		/// be summed into one heal and chakra pair.
		/// </summary>
		public void AddBuffPoint(Vector2 point, ref int heal, ref int chakra)
		{
			if (!_levelField) {
				heal += info.fromHeal;
				chakra += info.fromChakra;
			}
			else {
				float level = GetLevel(point);
				
				heal += Mathf.RoundToInt(Mathf.Lerp(info.fromHeal, info.toHeal, level));
				chakra += Mathf.RoundToInt(Mathf.Lerp(info.fromChakra, info.toChakra, level));
			}
		}
		
		/// <summary>
		/// Any support script sets friendSupport and any non-support script sets enemySupport, so
		/// one field can set both. A circle width of 0 or less falls back to an inverse of 1.
		/// </summary>
		void Setup()
		{
			foreach (var ds in _param) {
				_friendSupport |= ds.support;
				_enemySupport |= !ds.support;
				_levelField |= ds.isLevel;
				
				ds.FieldSetup(_owner, info);
			}
			
			if (_levelField) {
				_levelInv = _circle.width > 0 ? 1f / _circle.width : 1f;
			}
		}
		
		public float GetLevel(Vector2 mapPoint)
		{
			// Maps the integer steps 0 to 5 onto 0 to 1 in steps of 0.2, for use as a Lerp factor.
			return (float)GetLevelInt(mapPoint) * 0.2f;
		}
		
		public int GetLevelInt(Vector2 mapPoint)
		{
			if (!_levelField) {
				return 0;
			}
			
			// Full level 5 within half the width; beyond that, one level drops per tenth of the
			// width. With width 100 and distance 62, rate is 0.62 and ceil(1.2) is 2, giving level
			// 3. At rate 1 or more the result clamps to 0.
			var distance = (mapPoint - _owner.mapPosition).magnitude;
			float rate = distance * _levelInv;
			if (rate <= 0.5f) {
				return 5;
			}
			else {
				int level = Mathf.CeilToInt((rate - 0.5f) * 2f * 5f);
				return Mathf.Clamp(5 - level, 0, 5);
			}
		}
		
		public void AddBuff(CharacterUnit unit, PassiveStatus result, bool support)
		{
			// The owner never buffs itself. Each script on the requested side gets this unit's
			// level before its Field update is applied to result.
			if (_owner == unit) {
				return;
			}
			
			float level = GetLevel(unit.mapPosition);
			
			foreach (var ds in _param) {
				if (ds.support != support) {
					continue;
				}
				
				ds.SetLevel(level);
				
				if (ds.isPassiveType(PassiveType.Field)) {
					ds.PassiveUpdate(PassiveType.Field, result);
				}
			}
		}
	}
	
	
	public class BuddyBuff : BaseBuff
	{
		public class Info
		{
			public EntangledInt heal;
			public float dmgBoost;
			
			public string appendText = string.Empty;
			public float hpRate = 1f;
			public float atkRate = 1f;
		}
		
		public EntangledInt riseHP;
		
		Info info = new Info();
		
		string buddyText = string.Empty;
		
		/// <summary>
		/// Builds the display text once. Each script fills info through BuddySetup and contributes
		/// its GetText, and the resulting list either fills the name text's placeholders or, if the
		/// text has none, its first item follows the text after a colon.
		/// </summary>
		public BuddyBuff(PassiveSkill ps)
		{
			string script = ps.script;
			
			this._param = new Param(script);
			
			SetMask(ps);
			
			FormatTextSetup(ps.nameLangId);
			var list = new List<string>();
			
			foreach (DetailScript ds in _param) {
				ds.BuddySetup(info);
				
				list.Add(ds.GetText());
			}
			buddyText = GetLangText(list.ToArray());
		}
		
		public float dmgBoost {
			get {
				return info.dmgBoost;
			}
		}
		
		public int heal {
			get {
				// Gives 0 when no script has set heal.
				return info.heal != null ? info.heal.Value : 0;
			}
		}
		
		public float hpRate {
			get {
				return info.hpRate;
			}
		}
		
		public float atkRate {
			get {
				return info.atkRate;
			}
		}
		
		public string text {
			get {
				return buddyText;
			}
		}
		
		public void AddBuff(PassiveStatus result)
		{
			foreach (DetailScript ds in _param) {
				if (ds.isPassiveType(PassiveType.Buddy)) {
					ds.PassiveUpdate(PassiveType.Buddy, result);
				}
			}
		}
	}
	
	/// <summary>
	/// Percent holder; ValuePer adds an int amount and RatePer adds a float rate.
	/// </summary>
	public class Percent
	{
		public float percent;
		public Percent(float percent)
		{
			this.percent = percent;
		}
	}
	public class ValuePer : Percent
	{
		public int value;
		
		public ValuePer(float percent, int value) : base(percent)
		{
			this.value = value;
		}
	}
	public class RatePer : Percent
	{
		public float rate;
		
		public RatePer(float percent, float rate) : base(percent)
		{
			this.rate = rate;
		}
	}
	
	public class AbilityBuff : BaseBuff
	{
		public class Info
		{
			public int heal;
			
			public int hpRise;
			
			public int viewAtkRise;
			
			public int chakraRise;
			
			/// <summary>
			/// The -1 in the changeTarget fields and true in blow and follow stay in place unless a
			/// script's AbilitySetup changes them.
			/// </summary>
			public int changeTargetSkill = -1;
			public int changeTargetSecret = -1;
			
			public int startUpChakra;
			public int startUpChakra_solo;
			public int startUpChakra_pvp;
			
			public float[] debuffUp;
			
			public bool blow = true;
			public bool follow = true;
			
			public int nextMapHeal;
			public int nextMapChakra;
			public bool nextMapDispel;
			
			public float[] attrAbs;
			
			public float[] attrCounter;
			
			public bool barrierPass;
			public bool barrierBreak;
			
			public List<ValuePer> damagedChakraHeal = new List<ValuePer>();
			public List<ValuePer> attackedChakraHeal = new List<ValuePer>();
			
			public float consumeSkill;
			public float consumeSecret;
			public int consumeSCount;
			public int consumeSSCount;
			
			public int ignoreGimmick;
			
			public List<RatePer> atkUpHpLessThan = new List<RatePer>();
			public List<RatePer> spdUpHpLessThan = new List<RatePer>();
			
			public float viewSpdRate = 1f;
			public int viewSpdFix;
			
			public List<TurnValue> firstAtkUp = new List<TurnValue>();
			
			public List<GameBattle.GameUtility.Group<float, float>> buildUp = new List<GameBattle.GameUtility.Group<float, float>>();
			public List<GameBattle.GameUtility.Group<float, float>> defeatedBuildUp = new List<GameBattle.GameUtility.Group<float, float>>();
			
			public int defeatedDamage;
			public int defeatedHeal;
			public int defeatedFrontHeal;
		}
		
		/// <summary>
		/// Joins separate commands with '&amp;' into a single script string for the main
		/// constructor.
		/// </summary>
		public AbilityBuff(string[] commands) : this(string.Join("&", commands))
		{
		}
		
		Info info = new Info();
		
		public AbilityBuff(string command)
		{
			// Five attribute slots, matching PassiveStatus.attrRelief; debuffUp is sized by the
			// buff enum like PassiveStatus.resist.
			info.attrAbs = new float[5];
			info.attrCounter = new float[5];
			info.debuffUp = new float[BattleCompute.BuffStatus.cachedEnumLength];
			for (int i = info.debuffUp.Length-1; 0 <= i; --i) {
				info.debuffUp[i] = 0f;
			}
			
			this._param = new Param(command);
			
			foreach (DetailScript ds in _param) {
				ds.AbilitySetup(info);
			}
		}
		
		public int heal {
			get {
				return info.heal;
			}
		}
		
		public int hpRise {
			get {
				return info.hpRise;
			}
		}
		
		public int viewAtkRise {
			get {
				return info.viewAtkRise;
			}
		}
		
		public int chakraRise {
			get {
				return info.chakraRise;
			}
		}
		
		public int startUpChakra {
			get {
				return info.startUpChakra;
			}
		}
		
		public int startUpChakra_solo {
			get {
				return info.startUpChakra_solo;
			}
		}
		
		public int startUpChakra_pvp {
			get {
				return info.startUpChakra_pvp;
			}
		}
		
		/// <summary>
		/// Arrays and lists from here on are returned by reference, so a caller that changes them
		/// changes this buff's info.
		/// </summary>
		public float[] debuffUp {
			get {
				return info.debuffUp;
			}
		}
		
		public int nextMapHeal {
			get {
				return info.nextMapHeal;
			}
		}
		
		public int nextMapChakra {
			get {
				return info.nextMapChakra;
			}
		}
		
		public bool nextMapDispel {
			get {
				return info.nextMapDispel;
			}
		}
		
		public float[] attrAbs {
			get {
				return info.attrAbs;
			}
		}
		
		public float[] attrCounter {
			get {
				return info.attrCounter;
			}
		}
		
		public bool barrierPass {
			get {
				return this.info.barrierPass;
			}
		}
		
		public bool barrierBreak {
			get {
				return this.info.barrierBreak;
			}
		}
		
		public int changeTargetSkill {
			get {
				return info.changeTargetSkill;
			}
		}
		
		public int changeTargetSecret {
			get {
				return info.changeTargetSecret;
			}
		}
		
		public float consumeSkill {
			get {
				return info.consumeSkill;
			}
		}
		
		public float consumeSecret {
			get {
				return info.consumeSecret;
			}
		}
		
		public int consumeSCount {
			get {
				return info.consumeSCount;
			}
		}
		
		public int consumeSSCount {
			get {
				return info.consumeSSCount;
			}
		}
		
		public bool blow {
			get {
				return info.blow;
			}
		}
		
		public bool follow {
			get {
				return info.follow;
			}
		}
		
		public int ignoreGimmick {
			get {
				return info.ignoreGimmick;
			}
		}
		
		public float viewSpdRate {
			get {
				return info.viewSpdRate;
			}
		}
		
		public int viewSpdFix {
			get {
				return info.viewSpdFix;
			}
		}
		
		public List<ValuePer> damagedChakraHeal {
			get {
				return info.damagedChakraHeal;
			}
		}
		
		public List<ValuePer> attackedChakraHeal {
			get {
				return info.attackedChakraHeal;
			}
		}
		
		public List<RatePer> atkUpHpLessThan {
			get {
				return info.atkUpHpLessThan;
			}
		}
		
		public List<RatePer> spdUpHpLessThan {
			get {
				return info.spdUpHpLessThan;
			}
		}
		
		public List<TurnValue> firstAtkUp {
			get {
				return info.firstAtkUp;
			}
		}
		
		public List<GameBattle.GameUtility.Group<float, float>> buildUp {
			get {
				return info.buildUp;
			}
		}
		
		public List<GameBattle.GameUtility.Group<float, float>> defeatedBuildUp {
			get {
				return info.defeatedBuildUp;
			}
		}
		
		public int defeatedDamage {
			get {
				return info.defeatedDamage;
			}
		}
		
		public int defeatedHeal {
			get {
				return info.defeatedHeal;
			}
		}
		
		public int defeatedFrontHeal {
			get {
				return info.defeatedFrontHeal;
			}
		}
		
		/// <summary>
		/// Applies only Ability-type scripts to result; the values set up in info reach callers
		/// through the properties instead.
		/// </summary>
		public void AddBuff(PassiveStatus result)
		{
			foreach (DetailScript ds in _param) {
				if (ds.isPassiveType(PassiveType.Ability)) {
					ds.PassiveUpdate(PassiveType.Ability, result);
				}
			}
		}
	}
}
