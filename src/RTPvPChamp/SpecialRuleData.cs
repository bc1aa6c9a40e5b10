using UnityEngine;

using static GameBattle.GameUtility;

namespace RTPvPChamp
{
    /// <summary>
    /// The meaning of state and stateValue depends on the rule kind, as listed below.
    /// </summary>
    [System.Serializable]
    public class SpecialRuleData : CloneObject<SpecialRuleData>
    {
        //NotCListでは拘束率
        //ユニット制限では上限を超える数値
        //ランダム制限では発生した制限ID
        //NotSListでは発動していれば１

        public uint ruleId;	//特殊ルールID

		//for Serialize
		public uint state;	//特殊ルール状態
		public string nameJP = string.Empty;	//ルール名
		public string langID = string.Empty;	//表示文字,のちlineに変更するかも
		public string stateValue = string.Empty;		//状態値

        public SpecialRuleData()
        {
		}
    }
}
