/*
 * Plays the connect sequence for units whose connect buffs have woken, moving every queued unit's
 * Effect through a shared phase: lines from each target to the unit, a plate step, then cut-ins
 * with labels. Add queues an Effect, and the next Update starts it with a delay based on its start
 * order. Update calls each Effect with the manager's current phase and moves all of them on only
 * in a frame where every one reports done and the shared wait had already expired. The same wait
 * spaces cut-ins across all Effects. When no Effect remains, Reset runs; an outside Reset call
 * hands live Effects to GameManager as lost data, to be faded through LostUpdate.
 */
using UnityEngine;
using System;

using GameBattle;

/// <summary>
/// コネクト処理を統括する
/// </summary>
public class BattleConnectManager : RoutineManagerBase
{
	private enum Phase
	{
		LineEffect,
		PlateEffect,
		CutInEffect,
		End,
	}

	public interface IConnectLabelAccessor
	{
		string getLabel { get; }
	}

	/// <summary>
	/// One cut-in per awake connect buff; it starts only when the manager's shared wait is zero,
	/// then pushes that wait forward.
	/// </summary>
	private class ConnectCutIn : IConnectLabelAccessor
	{
		private BattleScript.ConnectBuff connect;
		private BattleConnectManager manager;

		private UILabel label;
		private SpriteEffectController cutin;
		private SpriteStudioForUnity.SSPart labelNode;

		private bool isStart;

		public ConnectCutIn (BattleScript.ConnectBuff connect, BattleConnectManager manager)
		{
			this.connect = connect;
			this.manager = manager;
		}

		/// <summary>
		/// Returns an empty string once Destroy has cleared the buff.
		/// </summary>
		public string getLabel { get { return ((this.connect == null) ? string.Empty : this.connect.getLabel); } }

		private void RemoveCutIn ()
		{
			// Destroy-end callback of the cut-in: dropping the bone node stops the label following
			// it and makes LostUpdate zero the label's alpha.
			this.labelNode = null;
		}

		public void CheckStart ()
		{
			if (this.isStart == true)
			{
				return;
			}
			// The wait is shared by every cut-in, so only one can start each time it runs out.
			if (0.0f < this.manager.wait)
			{
				return;
			}

			this.cutin = this.manager.createCutIn.Invoke ();
			this.connect.owner.SetChainEffect (this.cutin, 0);

			this.cutin.mulColor = Color.white;
			this.cutin.PlayEffect ();
			this.cutin.SetPlayEndDestroy (true);
			this.cutin.SetDestroyEndCallback (this.RemoveCutIn);

			/* Get */
			this.labelNode = this.cutin.GetBoneNode ("moji_8");

			if (this.labelNode != null && this.label == null)
			{
				this.label = this.manager.createLabel.Invoke ();
			}

			this.connect.owner.SetConnectLabel (this);
			/* Label */
			if (this.label != null)
			{
				this.label.text = this.connect.getLabel;
				this.label.cachedGameObject.SetActive (true);
			}
			this.isStart = true;
			// The next cut-in may start after 40% of this one: a 2-second cut-in sets the wait to
			// 0.8 seconds.
			this.manager.wait = this.cutin.GetTimeLength () * 0.4f;
		}

		public bool Update ()
		{
			this.CheckStart ();

			/* Update */
			if (this.label != null && this.labelNode != null)
			{
				this.label.cachedTransform.position = labelNode.cachedTransform.position;
				this.label.alpha = labelNode.getOpacity;
			}

			// The cut-in destroys itself when it finishes, and Unity's overloaded equality then
			// reports it as null, which marks this cut-in done.
			return (this.cutin == null && this.isStart == true);
		}

		public void UpdateReset ()
		{
			if (this.cutin != null)
			{
				this.cutin.Pause (true);
			}
		}

		public void LostUpdate (ref Color color)
		{
			if (this.cutin != null)
			{
				this.cutin.mulColor = color;
			}
			if (this.label != null)
			{
				this.label.color = color;
				// Scales the label's current alpha by the bone's alpha, or to zero once the bone
				// node is gone.
				this.label.alpha *= (this.labelNode == null) ? 0.0f : this.labelNode.alpha;
			}
		}

		public void Destroy ()
		{
			if (this.cutin != null)
			{
				GameObject.Destroy (this.cutin.cachedGameObject);
			}
			if (this.label != null)
			{
				GameObject.Destroy (this.label.cachedGameObject);
			}
			this.cutin = null;
			this.label = null;
			this.manager = null;
			this.connect = null;
		}
	}

	private class Effect : GameManager.ILostData
	{
		/// <summary>
		/// Delay in seconds between Effects starting, multiplied by start order.
		/// </summary>
		const float NEXT_WAIT = 0.5f;
		/// <summary>
		/// Vertical lift for plate line points, scaled each frame by the round-trip curve.
		/// </summary>
		const float PLATE_LINE_UP_Y = 170.0f;

		private Phase phase;
		private CharacterUnit unit;
		private BattleConnectManager manager;

		private bool lineInit;
		private ConnectLine[] line;
		private ConnectLine[] plateLine;
		private GameUtility.CLerp lineT;

		private float waitTimer;
		/// <summary>
		/// Count of target ahead-effects still alive; the line phase does not proceed until it is
		/// back to zero.
		/// </summary>
		private int aheadCount;

		private SpriteEffectController unitEf;
		private BetterList<CharacterUnit> targetList = new BetterList<CharacterUnit>();
		private Vector2 endP = Vector2.zero;

		private BetterList<BattleScript.ConnectBuff> connectList = new BetterList<BattleScript.ConnectBuff>();

		/// <summary>
		/// Matches connectList in length and index; built in Start.
		/// </summary>
		private ConnectCutIn[] ccList;

		/// <summary>
		/// Fade used by LostUpdate, running from 1 to 0 with EaseOutCubic.
		/// </summary>
		private GameUtility.CLerp lostT = 0.5f;

		public Effect (CharacterUnit unit, BattleConnectManager manager)
		{
			this.unit = unit;
			this.manager = manager;

			this.lostT.start = 1;
			this.lostT.next = 0;
			this.lostT.easing = GameUtility.EaseOutCubic;
		}

		/// <summary>
		/// これ以下のフェイズになったら、削除要素として判断する
		/// </summary>
		public bool isEnd
		{
			get
			{
				return (this.phase == Phase.End);
			}
		}

		private void SetUnitEffect ()
		{
			if (this.unitEf != null)
			{
				GameObject.Destroy (this.unitEf.cachedGameObject);
			}
			this.unitEf = this.manager.createEffect.Invoke ();
			this.unitEf.cachedTransform.position = this.unit.WaistPosition;
			this.unitEf.SetActive (true);
			this.unitEf.PlayEffect ();
			this.unitEf.SetPlayEndDestroy (true);

			// The line tween takes its timing from this effect's time label.
			this.lineT = this.unitEf.GetLabelTime (string.Empty, "time");
		}

		/// <summary>
		/// スタートの際は引数として順番を渡して、ディレイをかけるようにする
		/// </summary>
		public void Start (int number)
		{
			bool state = false;

			// Only awake buffs count; each adds its targets to targetList only once, requesting an
			// ahead effect for every new target, so a unit shared by two buffs gets one line.
			for (int i = this.unit.connectBuff.Length - 1; 0 <= i; --i)
			{
				var connect = this.unit.connectBuff[i];

				if (connect.IsWakeUp == false)
				{
					continue;
				}
				state = true;

				this.connectList.Add (connect);

				foreach (var e in connect)
				{
					if (this.targetList.Contains (e) == false)
					{
						// 相手にエフェクトつける
						var connectEffect = this.manager.callConnectAHeadEffect.Invoke(e);
						
						if (connectEffect != null)
						{
							this.aheadCount++;
							connectEffect.SetDestroyEndCallback (
								()=>{
									this.aheadCount--;
								});
						}

						this.targetList.Add (e);
					}
				}
			}
			// A dead unit, or no awake buff, sends the Effect straight to End, and the manager
			// destroys it on its next pass.
			state &= this.unit.isAlive;

			//自分のじゃないならコネクトの画像を作らない
			if (!this.unit.isPlayerControl)
			{
				// Effects of units not under player control keep their lines but get no cut-ins,
				// since ccList is sized from this list.
				this.connectList.Clear();
			}
			
			this.ccList = new ConnectCutIn[this.connectList.size];
			for (int i = this.connectList.size - 1; 0 <= i; --i)
			{
				this.ccList[i] = new ConnectCutIn (this.connectList[i], this.manager);
			}

			if (state == false)
			{
				this.phase = Phase.End;
				return;
			}

			// Example: start order 2 gives 1.0 second before the line phase proceeds.
			this.waitTimer = number * NEXT_WAIT;
		}

		public void Next ()
		{
			switch (this.phase)
			{
				case Phase.LineEffect:
					this.phase = Phase.PlateEffect;
					break;
				case Phase.PlateEffect:
					this.phase = Phase.CutInEffect;
					break;
				case Phase.CutInEffect:
					this.phase = Phase.End;
					break;
				case Phase.End:
					break;
			}
		}


		private void LineInit ()
		{
			if (this.lineInit == true)
			{
				return;
			}
			// Lines start at each target's flipped view center, with X negated in a mirrored
			// world; plate lines start at the target's world position scaled by half the virtual
			// screen height.
			this.line = new ConnectLine[this.targetList.size];
			this.plateLine = new ConnectLine[this.targetList.size];
			this.endP = this.unit.viewCenterPosition.FlipY ();
			
			for (int i = this.targetList.size - 1; 0 <= i; --i)
			{
				Vector3 pos = this.targetList.buffer[i].viewCenterPosition.FlipY ();
				if (GameUtility.mirrorWorld == true)
				{
					pos.x = -pos.x;
				}
				this.line[i] = this.manager.createLine.Invoke (pos);
				this.plateLine[i] = this.manager.createPlateLine.Invoke (this.targetList.buffer[i].cacheTrans.position * SystemConfig.virtualScreenHeight * 0.5f);
			}
			this.SetUnitEffect ();
			this.lineT.start = 0;
			this.lineT.next = 1f;
			this.lineInit = true;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public bool Update (Phase current)
		{
			// Returns false while this Effect is not in the manager's phase, which holds the whole
			// group back.
			if (this.phase != current)
			{
				/* Phase チェックは自分が開始した際に合わせる */
				return false;
			}

			switch (this.phase)
			{
				case Phase.LineEffect:

					if (0 < this.aheadCount)
					{
						return false;
					}

					if (0.0f < this.waitTimer)
					{
						this.waitTimer = Mathf.Max (
							0,
							this.waitTimer - Time.deltaTime);
						return false;
					}
					// Reached only once aheadCount is zero and the start delay has elapsed;
					// LineInit guards itself, so later frames reuse the lines it made.
					this.LineInit ();


					// After the tween ends, the phase finishes only when every line and plate line
					// reports EndRemove true; &= evaluates each call, so every line is asked every
					// frame.
					if (this.lineT.isEnd == true)
					{
						bool allFin = true;
						for (int i = this.targetList.size - 1; 0 <= i; --i)
						{
							allFin &= this.line[i].EndRemove ();
							allFin &= this.plateLine[i].EndRemove ();
						}
						return (allFin);
					}

					this.lineT.time = 1f;
					float tt = this.lineT;

					// Line ends move toward the unit with ease-in cubic; the plate point moves
					// linearly in tt and gets extra height of EaseQuadRoundTrip(tt) times 170.
					float ttt = GameUtility.EaseInCubic (tt);
					float tttt = GameUtility.EaseQuadRoundTrip (tt);

					for (int i = this.targetList.size - 1; 0 <= i; --i)
					{
						Vector3 pos = Vector2.Lerp (this.targetList[i].viewCenterPosition.FlipY (), this.endP, ttt);
						if (GameUtility.mirrorWorld == true)
						{
							pos.x = -pos.x;
						}
						this.line[i].UpdatePoint (pos);

						Vector2 fromPos = this.targetList[i].cacheTrans.position;
						Vector2 toPos = this.unit.cacheTrans.position;
						Vector2 plateTargetPos = Vector2.Lerp (fromPos, toPos, tt);
						plateTargetPos.x *= SystemConfig.virtualScreenHeight * 0.5f;
						plateTargetPos.y = (plateTargetPos.y * SystemConfig.virtualScreenHeight * 0.5f) + (tttt * PLATE_LINE_UP_Y);
						this.plateLine[i].UpdatePoint (plateTargetPos);
					}

					// Opens the unit's plate in the frame the tween completes; from the next frame
					// the removal check above runs instead.
					if (this.lineT.isEnd == true)
					{
						this.unit.OpenConnectEffectPlate ();
					}
					break;

				case Phase.PlateEffect:
					// The plate step has no work of its own and reports done at once.
					return true;

				case Phase.CutInEffect:
					bool state = true;

					// &= keeps every cut-in updated even after one reports unfinished, so later
					// ones can still start.
					for (int i = this.connectList.size - 1; 0 <= i; --i)
					{
						state &= this.ccList[i].Update ();
					}
					return state;

				case Phase.End:
					return true;
			}


			return false;
		}

		/// <summary>
		/// 更新を停止する
		/// </summary>
		public void UpdateReset ()
		{
			// Pauses the unit effect and all cut-ins; LostUpdate later unpauses only the unit
			// effect.
			if (this.unitEf != null)
			{
				this.unitEf.Pause (true);
			}

			for (int i = this.connectList.size - 1; 0 <= i; --i)
			{
				this.ccList[i].UpdateReset ();
			}
		}

		/// <summary>
		/// 外部事象で削除になる際に呼ばれる
		/// </summary>
		public bool LostUpdate ()
		{
			// Steps the fade each call; returns true only when all surviving lines are removed and
			// the fade has ended.
			this.lostT.time = 1f;
			bool state = true;

			if (this.line != null)
			{
				for (int i = this.line.Length - 1; 0 <= i; --i)
				{
					// Unity's bool conversion skips lines that were already destroyed.
					if (this.line[i] == false)
					{
						continue;
					}
					state &= this.line[i].EndRemove ();
				}
			}
			if (this.plateLine != null)
			{
				for (int i = this.plateLine.Length - 1; 0 <= i; --i)
				{
					if (this.plateLine[i] == false)
					{
						continue;
					}
					state &= this.plateLine[i].EndRemove ();
				}
			}

			Color color = Color.white;
			color.a = this.lostT;

			if (this.unitEf != null)
			{
				this.unitEf.Pause (false);
				this.unitEf.mulColor = color;
			}

			for (int i = this.connectList.size - 1; 0 <= i; --i )
			{
				this.ccList[i].LostUpdate(ref color);
			}

			state &= this.lostT.isEnd;

			return state;
		}

		/// <summary>
		/// リフレッシュコールで削除される際に呼ばれる
		/// </summary>
		public void Trash ()
		{
			// Discarded without fading: same cleanup as Destroy.
			this.Destroy ();
		}

		/// <summary>
		/// 破棄メソッド
		/// </summary>
		public void Destroy ()
		{
			this.unit = null;
			this.manager = null;

			if (this.line != null)
			{
				for (int i = this.line.Length - 1; 0 <= i; --i)
				{
					if (this.line[i] != null)
					{
						GameObject.Destroy (this.line[i].cacheGameObject);
					}
				}
			}
			if (this.plateLine != null)
			{
				for (int i = this.plateLine.Length - 1; 0 <= i; --i)
				{
					if (this.plateLine[i] != null)
					{
						GameObject.Destroy (this.plateLine[i].cacheGameObject);
					}
				}
			}
			if (this.unitEf != null)
			{
				GameObject.Destroy (this.unitEf.cachedGameObject);
			}
			// Loops by connectList.size; after Start ccList matches it, and an Effect that never
			// started has an empty connectList, so a null ccList is never indexed.
			for (int i = this.connectList.size - 1; 0 <= i; --i)
			{
				this.ccList[i].Destroy ();
			}

			this.targetList.Release ();
			this.targetList = null;

			this.line = null;
			this.plateLine = null;
			this.unitEf = null;

			this.connectList.Release ();
			this.connectList = null;

			this.ccList = null;

			this.lineT = null;
		}
	}

	/// <summary>
	/// Start order handed to the next Effect to start; Reset sets it back to zero.
	/// </summary>
	private int number;
	/// <summary>
	/// Cut-in spacing in seconds, counted down in each Update and set by ConnectCutIn.CheckStart.
	/// </summary>
	private float wait;
	/// <summary>
	/// The phase Effects must be in to make progress; it advances only when every Effect reports
	/// done.
	/// </summary>
	private Phase current;

	private Func<SpriteEffectController> createEffect;
	private Func<SpriteEffectController> createCutIn;
	private Func<UILabel> createLabel;
	private Func<Vector2, ConnectLine> createLine;
	private Func<Vector2, ConnectLine> createPlateLine;
	private Func<SpriteEffectController> callConnectUIEffect;
	private Func<CharacterUnit, SpriteEffectController> callConnectAHeadEffect;

	/// <summary>
	/// nexts holds every live Effect; starts holds those added since the last Update and not yet
	/// started.
	/// </summary>
	private BetterList<Effect> nexts = new BetterList<Effect> ();
	private BetterList<Effect> starts = new BetterList<Effect> ();


	public BattleConnectManager ()
	{
	}

	/// <summary>
	/// 更新中かどうか
	/// </summary>
	public bool isUpdate
	{
		get { return (this.nexts.size != 0); }
	}

	public void SetCreateConnectEffect (Func<SpriteEffectController> callback)
	{
		this.createEffect = callback;
	}
	public void SetCreateConnectCutIn (Func<SpriteEffectController> callback)
	{
		this.createCutIn = callback;
	}
	public void SetCreateLabel (Func<UILabel> callback)
	{
		this.createLabel = callback;
	}

	public void SetCreateConnectLine (Func<Vector2, ConnectLine> callback)
	{
		this.createLine = callback;
	}
	public void SetCreateConnectPlateLine (Func<Vector2, ConnectLine> callback)
	{
		this.createPlateLine = callback;
	}

	public void SetCallConnectUIEffect (Func<SpriteEffectController> callback)
	{
		this.callConnectUIEffect = callback;
	}

	public void SetCallConnectAHeadEffect (Func<CharacterUnit, SpriteEffectController> callback)
	{
		this.callConnectAHeadEffect = callback;
	}

	/// <summary>
	/// 初期化メソッド
	/// </summary>
	public void Initialize ()
	{
	}

	/// <summary>
	/// リセットコール
	/// </summary>
	public void Reset ()
	{
		var gameManager = GameManager.instance;

		// Live Effects go to GameManager to fade out rather than being destroyed here; the group
		// then restarts from LineEffect with start order zero.
		for (int i = this.nexts.size - 1; 0 <= i; --i )
		{
			gameManager.AddLostData (this.nexts[i]);
		}

		this.nexts.Clear ();
		this.number = 0;
		this.current = Phase.LineEffect;
	}

	/// <summary>
	/// 引数のキャラクターをコネクト状態に入る
	/// </summary>
	public void Add (CharacterUnit unit)
	{
		Effect effect = new Effect (unit, this);

		this.nexts.Add (effect);
		this.starts.Add (effect);
	}

	/// <summary>
	/// 更新コール
	/// </summary>
	public void Update ()
	{
		if (this.isUpdate == false)
		{
			return;
		}

		// Sampled before the countdown, so a frame that begins with wait above zero never advances
		// the phase, even if wait reaches zero during it.
		bool end = (this.wait <= 0);
		this.wait = Mathf.Max (0, this.wait - Time.deltaTime);

		/* start */
		if (this.starts.size != 0)
		{
			bool state = false;
			// Backward loop, so the most recently added Effect gets order 0. Effects that ended
			// inside Start take no order, keeping delays consecutive, and the UI effect fires once
			// if any Effect started.
			for (int i = this.starts.size - 1; 0 <= i; --i)
			{
				this.starts[i].Start (this.number);

				if (this.starts[i].isEnd == false)
				{
					state = true;
					++this.number;

				}
			}

			this.starts.Clear ();

			if (state)
			{
				this.callConnectUIEffect.Invoke();
			}
		}

		/* update */
		for (int i = this.nexts.size - 1; 0 <= i; --i)
		{
			// Ended Effects are destroyed and removed without affecting end.
			if (this.nexts[i].isEnd == true)
			{
				this.nexts[i].Destroy ();
				this.nexts.RemoveAt (i);
				continue;
			}

			end &= this.nexts[i].Update (this.current);
		}

		// All Effects advance together; the manager's phase stops at End, where the Effects report
		// isEnd and are removed on the next frame.
		if (end == true)
		{
			for (int i = this.nexts.size - 1; 0 <= i; --i)
			{
				this.nexts[i].Next ();
			}

			switch (this.current)
			{
				case Phase.LineEffect:
					this.current = Phase.PlateEffect;
					break;
				case Phase.PlateEffect:
					this.current = Phase.CutInEffect;
					break;
				case Phase.CutInEffect:
					this.current = Phase.End;
					break;
			}
		}

		// Once the last Effect is removed, Reset restores the start state for the next group.
		if (this.isUpdate == false)
		{
			this.Reset ();
		}
	}

	public void Destroy ()
	{
		// Every entry in starts is also in nexts, so starts is released without destroying its
		// entries.
		for (int i = this.nexts.size - 1; 0 <= i; --i)
		{
			this.nexts[i].Destroy ();
		}
		this.nexts.Release ();
		this.starts.Release ();
	}
}
