/*
 * Holds one battle rule entry. The attr and type bit masks, combined by maskType, decide which
 * units it applies to. Each LuckParam field holds one luck-scaled modifier that
 * BattleRuleController reads through a selector. DeepCopy gives a clone its own nested rule and
 * LuckParam objects instead of sharing them with the source.
 */
using static GameBattle.GameUtility;
using UnityEngine;

namespace RTPvPChamp
{
    [System.Serializable]
    public class ClientRuleData : CloneObject<ClientRuleData>
    {
        /// <summary>
        /// This is a bit mask, not a single value: bit n selects attribute n. Zero means no
        /// attribute restriction. type works the same way for chara types.
        /// </summary>
        public uint               attr;
        public uint               type;
        /// <summary>
        /// Chooses how attr and type combine in BattleRuleController.IsMask: one side only, both,
        /// or either.
        /// </summary>
        public MaskType           maskType;
        public bool               changeRange;
        public SpecialRuleData    rule   = new SpecialRuleData();
        public LuckParam          critical = new LuckParam();
        public LuckParam          cDamage  = new LuckParam();
        public LuckParam          damage   = new LuckParam();
        public LuckParam          lifeUp   = new LuckParam();
        public LuckParam          chain    = new LuckParam();
        public LuckParam          follow   = new LuckParam();
        public LuckParam          chakra   = new LuckParam();
        public LuckParam          attack   = new LuckParam();
        public LuckParam          speedRise = new LuckParam();
        public LuckParam          atkRise   = new LuckParam();

        /// <summary>
        /// Each nested object is assigned its own Clone. Without this, a clone and its source would
        /// share the same LuckParam and SpecialRuleData instances.
        /// </summary>
        protected override void DeepCopy(ClientRuleData clone)
        {
            clone.rule     = rule.Clone;
            clone.critical = critical.Clone;
            clone.cDamage  = cDamage.Clone;
            clone.damage   = damage.Clone;
            clone.lifeUp   = lifeUp.Clone;
            clone.chain    = chain.Clone;
            clone.follow   = follow.Clone;
            clone.chakra   = chakra.Clone;
            clone.attack   = attack.Clone;
            clone.speedRise = speedRise.Clone;
            clone.atkRise   = atkRise.Clone;
        }
    }
}
