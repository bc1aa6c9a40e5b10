/*
 * Gives a battle gimmick every member of ICalculateObject, plus its own setup, turn, drawing and
 * event hooks. Because it extends ICalculateObject, the same calculation code can read a gimmick
 * and a character as participants. Three entry points set up a gimmick: MapInit, WaveInit and
 * TrapInit. The Set...Call methods pass in the callbacks the gimmick later uses to report damage,
 * hits, slips, heals, misses, hit effects and its own removal.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static GameManager;
using BattleScript;
using BattleCompute;

namespace Gimmick
{
	public interface IGimmick : ILostData, SpriteUserSettingManager.ICallObject, ICalculateObject, GameBattle.GameUtility.IModuleAccessor
	{
		Status status { get; }
		MapObjSort mos { get; }

		bool isUpdateDraw { get; set; }

		bool enabled
		{
			get;
			set;
		}

		bool isSupport { get; }

		Effect.Type effectType { get; }

		bool isMapGimmick { get; }

		/// <summary>
		/// Setup taking map info and the units it should affect.
		/// </summary>
		void MapInit( Info info, IEnumerable< CharacterUnit > targetList );

		void WaveInit( Data data, Wave wave, Vector2 point, bool isLast, Controller ctrl );

		/// <summary>
		/// Setup for a trap: it takes a range, an owning unit, a point and separate defender and
		/// attacker lists.
		/// </summary>
		void TrapInit(
			Data data,
			CircleData range,
			CharacterUnit owner,
			Vector2 point,
			IEnumerable< CharacterUnit > defenderList,
			IEnumerable< CharacterUnit > attackerList );

		void Reflect( Status status, IEnumerable< CharacterUnit > targetList );

		void Record();

		void AddLoadList();

		void LoadEndAttachObject(List< MapObjSort > mapObjList, Func< int, Vector2, MapObjSort > creater);

		/// <summary>
		/// Returns an IEnumerator, so the floor effect can be built step by step, for example as a
		/// Unity coroutine, with the given delegate creating the effect.
		/// </summary>
		IEnumerator SetFloorEffect( GameManager.delegate_CreateMapGimmickEffect floorCreate );

		void SetUseImageData( Func< HpBar > createHp, Func< UILabel > createLabel );

		bool CurrentTarget();

		bool DamageRefresh();

		void Update();

		void CurrentMark();

		void TurnDecrement();

		void Simulate( CharacterUnit unit, Vector2 mapPosition );

		void TurnUpdate( GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn );

		bool TurnRefresh();

		void CheckViewUpdateController();

		string GetDetail( CharacterUnit unit, Vector2 mapPosition );

		void PassiveSet(CharacterUnit unit, PassiveStatus ps);

		void CheckGrant( bool valid );

		/// <summary>
		/// Both polygon methods take ref counters, so each call can read and advance the caller's
		/// totals or write positions while several gimmicks fill one shared set of vertex, normal,
		/// index and color arrays.
		/// </summary>
		void GetPolygonCount( ref int vtx, ref int tri );
		void SetPolygon( ref int currentVtx, ref int currentTri, Vector3[] vtxs, Vector3[] nols, int[] tris, UnityEngine.Color[] cols );

		void SetDamageEmitCall( Action< BattleLabelManager.DamageParams, GameBattle.GameUtility.IModuleAccessor > callback );

		void SetHitEmitCall( Action< GameBattle.GameUtility.IModuleAccessor, GameBattle.GameUtility.IModuleAccessor > callback );

		void SetSlipEmitCall( Action< int, int, GameBattle.GameUtility.IModuleAccessor > callback );

		void SetHealEmitCall( Action< int, Vector2 > callback );

		void SetMissEmitCall( Action< Vector2 > callback );

		void SetHitTypeCall( Func< SpriteUserSettingManager.HitType, Transform, SpriteEffectController > callback );

		/// <summary>
		/// The callback receives the gimmick itself, so the receiver can tell which gimmick is to
		/// be removed.
		/// </summary>
		void SetRemoveGimmick( Action< IGimmick > callback );
	}
}
