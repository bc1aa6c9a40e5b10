using UnityEngine;

/// <summary>
/// Skill setting constants; enum values are positional, so inserting a member shifts every later
/// value.
/// </summary>
[System.Serializable]
public class CommonSkillConfig
{
    /// <summary> 効果種類 </summary>
    public enum EffectType
    {
        /// <summary>HP上昇</summary>
        HpUp = 0,
        /// <summary>HP微上昇</summary>
        HpPlusUp,
        /// <summary>攻撃力上昇</summary>
        AtkUp,
        /// <summary>攻撃力微上昇</summary>
        AtkPlusUp,
        /// <summary>行動数変化</summary>
        ChakraMapMoves,
        /// <summary>回避比率</summary>
        Avoidance,
        /// <summary>弱体化耐性</summary>
        Immune,
        /// <summary>攻撃範囲拡大</summary>
        AtkRange,
        /// <summary>弱体化効果比率</summary>
        DiseaseRate,
        /// <summary>攻撃行動で回復</summary>
        ChakraUp,
        /// <summary>属性軽減</summary>
        AttrDamageCut,
        /// <summary>加速状態の効果・持続ターン数</summary>
        ComboRate,
        /// <summary>開始時のマスを変化</summary>
        StartChakra,
        /// <summary>属性攻撃力上昇</summary>
        AffDamageUp,
    }

    /// <summary> 影響種類（弱体化種類） </summary>
    public enum ImmuneType
    {
        /// <summary>攻撃力減少</summary>
        DownAtk = 0,
        /// <summary>継続ダメージ</summary>
        SlipDamage,
        /// <summary>回復無効</summary>
        NotHealHp,
        /// <summary>行動不可</summary>
        NotAction,
        /// <summary>奥義不可</summary>
        NotSkill,
        /// <summary>変化不可</summary>
        NotChange,
        /// <summary>割り込み回復不可</summary>
        NotHealChakra,
    }

    /// <summary> 条件種類 </summary>
    public enum LimitedType
    {
        /// <summary>かつ</summary>
        And = 1,    
        /// <summary>または</summary>
        Or,
        /// <summary>含まれない</summary>
        Not,
    }

    /// <summary> チーム条件種類 </summary>
    public enum StateType
    {
        /// <summary>星</summary>
        Range = 1,
        /// <summary>属性</summary>
        Attribute,
        /// <summary>所属</summary>
        Affiliation,
        /// <summary>レアリティ</summary>
        Rarity,
    }

    /// <summary>ステータス条件最大行</summary>
    public static readonly int StateParamListMax = 5;
    /// <summary>限定条件最大行</summary>
    public static readonly int LimitedListMax = 1;

    /// <summary> 各参照詳細数 </summary>
    public static readonly int[] EffectNum = new int[] {
        1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 2,
    };
}
