/*
 * Base class for team-building rules. Every virtual check returns false and every hook does
 * nothing, so a subclass overrides only what it enforces. Name2Reguration forbids two team members
 * with the same sameId. Its IsViolate scans the current league team directly. Its
 * IsViolateOnTeamBrigade reads the sameIdList counts, which CacheJudgeData has to fill first.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace RTPvPChamp
{
	public class TeamRuleController
	{
		public string lngId = string.Empty;	//表示文字列をこれからとってくる
		public string name = string.Empty;  //表示文字列
		public List<int> attrList = new List<int>(); //同じ属性を持ってはならないルール
		/// <summary>
		/// Maps sameId to how many current-team members carry it. Only CacheJudgeData fills it.
		/// </summary>
		public Dictionary<uint,uint> sameIdList = new Dictionary<uint, uint>();//キャラのid

		/// <summary>
		/// Reads the ExternalData singleton on each access instead of caching it.
		/// </summary>
		public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

		public virtual RTPvPChampSpecialRuleAsset.StateType stateType { get { return RTPvPChampSpecialRuleAsset.StateType.None; } }
		
		public virtual bool IsViolate()
		{
			return false;
		}

		public virtual bool IsViolateOnSelectMultiUnit(Unit unit, Net.CharaData charaData)
		{
			return false;
		}

		public virtual bool IsViolateOnSelectOneUnit(Unit unit)
		{
			return false;
		}

		public virtual bool IsViolateOnTeamBrigade(Unit unit)
		{
			return false;
		}

		public virtual void CacheJudgeData()
		{

		}

		public virtual void StatusUp()
		{

		}
	}

	/// <summary>
	/// 元は「ネームルール」
	/// 名前→sameId
	/// Idが同じでは出撃不能
	/// </summary>
	public class Name2Reguration : TeamRuleController
	{

		/// <summary>
		/// The display name is resolved from language data once, when the rule is constructed.
		/// </summary>
		public Name2Reguration (string lngId)
		{
			this.name = ed.GetLanguageData(lngId);
		}

        public override RTPvPChampSpecialRuleAsset.StateType stateType { get { return RTPvPChampSpecialRuleAsset.StateType.Name2; } }


		/// <summary>
		/// 選択中のチームの情報から算出
		/// チームについた時点で、重複判定・出撃不能
		/// return violateに入れる
		/// </summary>
		public override bool IsViolate () 
		{
			// Walks the current league team and returns true at the first sameId seen a second
			// time. Null slots are skipped.
			List<Net.CharaData> datas = ed.GetLeagueTeamCharaDatas(ed.currentLeagueTeamNo);
			List<uint> sameIds = new List<uint>();
			foreach(var data in datas)
			{
				if(data == null)
					continue;

				Unit unit = ed.GetUnit(data.chara_id);

				//重複しているキャラがあったため
				if(sameIds.Contains(unit.sameId)) 
				{
					return true;
				}

				sameIds.Add(unit.sameId);
			}
		
			return false;
		}

		/// <summary>
		/// キャラ選択中の出撃不能のぐらー
		/// </summary>
		public override bool IsViolateOnSelectMultiUnit (Unit unit, Net.CharaData charaData)
		{
			//ここでは関係ない
			return false;
		}

		public override bool IsViolateOnSelectOneUnit(Unit unit)
		{
			//ここでは関係ない
			return false;
		}

		/// <summary>
		/// チーム編成中の出撃不能のぐらー
		/// </summary>
		public override bool IsViolateOnTeamBrigade(Unit unit)
		{
			if( unit == null )
			{
				return false;
			}

			// Keeps only the sameIds counted two or more times. Example: counts {7:2, 9:1} flag
			// units with sameId 7 but not 9.
			List<uint> sameIds = sameIdList.Where(a=>(a.Value >= 2)).Select(a=>a.Key).ToList();
			return sameIds.Contains(unit.sameId);
		}

		public override void CacheJudgeData()
		{
			// Clearing first means counts from an earlier team or an earlier call do not
			// accumulate.
			sameIdList.Clear();
			foreach( var chara in ed.GetLeagueTeamCharaDatas(ed.currentLeagueTeamNo) )
			{
				if( chara == null )
				{
					continue;
				}
				var unit = ed.GetUnit( chara.chara_id );
				// Slots whose chara_id has no Unit are left out of the counts.
				if( unit == null )
				{
					continue;
				}
				if( !sameIdList.ContainsKey( unit.sameId ) )
				{
					sameIdList.Add( unit.sameId , 1) ;
				}
				else
				{
					var dic = sameIdList;
					var tmpVal = dic[unit.sameId];
					tmpVal++;
					dic[unit.sameId] = tmpVal;
				}
			}
		}
	}
}
