/*
 * Sums rule modifiers for one unit. Each ClientRuleData entry whose attribute or type mask matches
 * the unit adds a luck-scaled value from one of its LuckParam fields, and the sum is added to a
 * fixed default. Set must run before the getters. While owner or data is null, every getter
 * returns its default (1.0f for rates, 1 or 0 for integers) and IsSkillRange returns false. The
 * attribute tested comes from the optional IAttrAccessor when one is given, otherwise from the
 * owner unit.
 */
using System.Linq;
using System;


namespace RTPvPChamp
{
    public class BattleRuleController
    {
        /// <summary>
        /// Supplies the attribute that AttrMask tests in place of owner.attr. It is only used when
        /// a non-null accessor is passed to Set.
        /// </summary>
        public interface IAttrAccessor
        {
            int attribute { get; }
        }

        Unit                owner;
        IAttrAccessor       attr;
        int                 luck;
        ClientRuleData[]    data;

        const int DEFAULT = 1;
        /// <summary>
        /// Only owner and data are checked. A null attr is allowed because AttrMask falls back to
        /// owner.attr.
        /// </summary>
        bool IsValid
        {
            get
            {
                return owner != null && data != null;
            }
        }

        public void Set(Unit owner, int luck, ClientRuleData[] data)
        {
            Set(owner, null, luck, data);
        }

        /// <summary>
        /// Replaces all four fields at once, so a later call fully overrides an earlier one,
        /// including clearing attr when null is passed.
        /// </summary>
        public void Set(Unit owner, IAttrAccessor attr, int luck, ClientRuleData[] data)
        {
            this.owner = owner;
            this.luck  = luck;
            this.data  = data;
            this.attr  = attr;
        }

        /// <summary>
        /// A null entry never matches, and MaskType.None or any unlisted mask type matches every
        /// unit. A zero attr or type field means no restriction on that side. Example: And with
        /// attr=0 and a type mask checks only the type. Or with attr set but not matching and type
        /// set and matching still matches.
        /// </summary>
        bool IsMask(ClientRuleData data)
        {
            if (data == null)
            {
                return false;
            }
            switch (data.maskType)
            {
                case MaskType.None       : break;
                case MaskType.Attribute  : return data.attr == 0 || AttrMask (data);
                case MaskType.Type       : return data.type == 0 || TypeMask (data);
                case MaskType.And        : 
                {
                    var res = true;
                    res &= data.attr == 0 || AttrMask (data);
                    res &= data.type == 0 || TypeMask (data);
                    return res;
                }
                case MaskType.Or         : 
                {
                    var res = false;
                    // Under Or, an entry with neither attr nor type set matches, so an
                    // unrestricted entry is not excluded by the OR of two empty tests.
                    res |= data.attr == 0 && data.type == 0;
                    res |= data.attr != 0 && AttrMask (data);
                    res |= data.type != 0 && TypeMask (data);
                    return res;
                }
            }
            return true;
        }

        bool AttrMask(ClientRuleData data)
        {
            // Tests the bit for the unit's attribute number. Example: attribute 3 checks 1<<3 = 8,
            // so a mask of 0b1000 matches.
            return Mask(data.attr, attr == null ? owner.attr : attr.attribute);
        }

        bool TypeMask(ClientRuleData data)
        {
            // The entry matches if any non-zero chara type of the owner has its bit set in
            // data.type. Type 0 is skipped, so it can never match.
            foreach (var t in owner.charaTypes)
            {
                if (t == 0)
                {
                    continue;
                }
                if (Mask(data.type, (int)t))
                {
                    return true;
                }
            }
            return false;
        }

        bool Mask(uint mask, int value)
        {
            // The mask is reinterpreted as int before the AND. Example: value 2 with mask 0b0110
            // gives 4 & 6 = 4, so it matches.
            return ((int)mask & (1 << value)) != 0;
        }

        float GetRate(Func<ClientRuleData, LuckParam> pick, float @default)
        {
            // Entries that do not match add 0, and so does a matching entry whose LuckParam is not
            // valid, because it is asked with default 0. Example: matching rates 0.2 and 0.1 with
            // default 1.0 give 1.3. An empty data array gives the default alone.
            return data.Sum(d => { return IsMask(d) ? pick(d).GetRate(luck, 0.0f) : 0.0f; }) + @default;
        }

        int GetValue(Func<ClientRuleData, LuckParam> pick, int @default)
        {
            // Integer version of GetRate. Each matching entry's value is rounded separately before
            // summing, so 0.4 + 0.4 adds 0, not 1.
            return data.Sum(d => { return IsMask(d) ? pick(d).GetValue(luck, 0) : 0; }) + @default;
        }


        /// <summary>
        /// Returns the array passed to Set itself, so changes to its entries change later getter
        /// results.
        /// </summary>
        public ClientRuleData[] GetBaseData()
        {
            return data;
        }

        public float GetCritical()
        {
            return IsValid ? GetRate(d => d.critical, 1.0f) : 1.0f;
        }
        
        public float GetCDamage()
        {
            return IsValid ? GetRate(d => d.cDamage, 1.0f) : 1.0f;
        }
        
        public float GetDamage()
        {
            return IsValid ? GetRate(d => d.damage, 1.0f) : 1.0f;
        }

        public float GetLifeUp()
        {
            return IsValid ? GetRate(d => d.lifeUp, 1.0f) : 1.0f;
        }

        public float GetChain()
        {
            return IsValid ? GetRate(d => d.chain, 1.0f) : 1.0f;
        }

        public float GetFollow()
        {
            return IsValid ? GetRate(d => d.follow, 1.0f) : 1.0f;
        }

        public int GetChakra()
        {
            return IsValid ? GetValue(d => d.chakra, 1) : 1;
        }

        public int GetAttack()
        {
            return IsValid ? GetValue(d => d.attack, 1) : 1;
        }

        /// <summary>
        /// Speed and atkRise start from 0 rather than 1, so with no matching entries they return 0.
        /// </summary>
        public int GetSpeed()
        {
            return IsValid ? GetValue(d => d.speedRise, 0) : 0;
        }

        public int GetAtkRise()
        {
            return IsValid ? GetValue(d => d.atkRise, 0) : 0;
        }

        public bool IsSkillRange()
        {
            // True when at least one entry both matches the unit and has changeRange set. Any
            // stops at the first such entry.
            return IsValid && data.Any(d => IsMask(d) && d.changeRange);
        }
    }


}
