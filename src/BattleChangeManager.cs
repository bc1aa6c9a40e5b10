/*
 * Swaps the front and back members of a buddy pair and animates each swap through a ChangeBuddy.
 * The ChangeBuddy moves both units' local position and scale toward the pair's icon targets and
 * blends the frame's attribute display. SetChangeBuddy adds the ChangeBuddy to the manager's list
 * before setting it up. Update advances every entry, removes finished ones and reports each
 * completed, uncancelled swap to the end-mount callback. When the pair faces front, the swap waits
 * on an entry effect from the create callback and remounts the new front's controller once that
 * effect plays out. The drag methods move units only while no swap is running, and
 * NoUpdateChangeBuddy swaps at once with no animation.
 */
using UnityEngine;
using System;
using System.Linq;

using GameBattle;

/// <summary>
/// パートナーチェンジ処理を統括する
/// </summary>
public class BattleChangeManager : RoutineManagerBase
{
	/// <summary>
	/// Creates the entry effect for a front-facing swap; it is invoked once per such swap from
	/// ChangeBuddy.SetChangeBuddy, so it must be set before one happens.
	/// </summary>
	private Func<SpriteEffectController> inEffectCall;
	/// <summary>
	/// Receives the new front unit, plus true when no other uncancelled swap remains in the list at
	/// that moment.
	/// </summary>
	private Action<CharacterUnit, /* nextChange */bool> endMountCall; // 完全にMount完了した際に利用する

	/// <summary>
	/// Active swaps; while this is non-empty, isChange() is true and all drag calls are ignored.
	/// </summary>
	private BetterList<ChangeBuddy> changes = new BetterList<ChangeBuddy>();

	/// <summary>
	/// チェンジの演出時に フロントの目標位置を あるレイヤーデータとバックを絡めて、補完し求める
	/// </summary>
	public class frontToVector
	{
		private Vector3 _from;
		/// <summary>
		/// The end point is stored as an offset from the start, so to is rebuilt as from + offset
		/// and Lerp is one multiply-add.
		/// </summary>
		private Vector3 _len;

		public Vector3 from
		{
			get
			{
				return this._from;
			}
		}
		public Vector3 to
		{
			get
			{
				return (_from + _len);
			}
		}

		public void Set(Vector3 fromV, Vector3 toV)
		{
			_from = fromV;
			_len = toV - fromV;
		}

		/// <summary>
		/// Not clamped: with from (0,0,0) and to (10,0,0), t = 0.5 gives (5,0,0) and t = 1.2 gives
		/// (12,0,0).
		/// </summary>
		public Vector3 Lerp(float t)
		{
			return _from + (_len * t);
		}
	}

	/// <summary>
	/// ダイレクトチェンジの際に双方に与えるクラス
	/// </summary>
	public class ChangeBuddy
	{
		private BattleChangeManager owner;

		private SpriteEffectController inEffect;

		/// <summary>
		/// Position and scale tracks for the unit that ends up in front and the one that ends up
		/// behind; each starts at that unit's current transform.
		/// </summary>
		frontToVector frontIconP = new frontToVector();
		frontToVector frontIconS = new frontToVector();
		frontToVector backIconP = new frontToVector();
		frontToVector backIconS = new frontToVector();

		MountType mountType;
		GameUtility.CLerp changeTime;

		private GameManager.BuddyUnit buddy;
		private int attrChangeId;
		private bool cancel;
		private CharacterUnit frontUnit;
		private CharacterUnit backUnit;

		public CharacterUnit getFront { get { return this.frontUnit; } }

		public bool getCancel { get { return this.cancel; } }

		/// <summary>
		/// Returns false and marks the entry cancelled when no swap can happen, but the entry still
		/// eases both units back to their icon targets until its Update finishes.
		/// </summary>
		public bool SetChangeBuddy (BattleChangeManager owner, GameManager.BuddyUnit buddy, bool force)
		{
			this.owner = owner;

			this.buddy = buddy;

			/* Check */
			if (!buddy.isBack || ((!force && buddy.isChangeBind) || !buddy.back.isAlive))
			{
				// Cancel case: no back unit, a bind that force does not override, or a dead back.
				// Units keep their roles and ease from wherever they are, for example after a
				// drag, back to the icon targets using the short 0.1 setting.
				changeTime = 0.1f;
				changeTime.start = 0;
				changeTime.next = 1f;
				changeTime.easing = GameUtility.EaseOutQuart;

				this.frontUnit = buddy.front;
				this.backUnit = buddy.back;

				this.frontIconP.Set (this.frontUnit.cacheTrans.localPosition, buddy.frontIconP);
				this.frontIconS.Set (this.frontUnit.cacheTrans.localScale, buddy.frontIconS);

				this.backIconP.Set (this.backUnit.cacheTrans.localPosition, buddy.backIconP);
				this.backIconS.Set (this.backUnit.cacheTrans.localScale, buddy.backIconS);

				this.cancel = true;
				return false;
			}

			// Real swap: the old back becomes the front while the targets stay the pair's icon
			// slots, so each unit travels from its current place into the other slot.
			this.frontUnit = buddy.back;
			this.backUnit = buddy.front;

			this.frontIconP.Set (this.frontUnit.cacheTrans.localPosition, buddy.frontIconP);
			this.frontIconS.Set (this.frontUnit.cacheTrans.localScale, buddy.frontIconS);

			this.backIconP.Set (this.backUnit.cacheTrans.localPosition, buddy.backIconP);
			this.backIconS.Set (this.backUnit.cacheTrans.localScale, buddy.backIconS);

			// isFront is read only after this flip.
			buddy.change = !buddy.change;

			bool isFront = buddy.isFront;

			/* Unmount */
			buddy.front.UnMountController ();
			// Both controllers are released; the only remount in this class is of the new front,
			// from Update, once the entry effect reaches its Mount step.
			buddy.back.UnMountController ();

			if (isFront == true)
			{
				// buddy.back is still the old back here, so the incoming unit inherits the
				// outgoing front's facing and map position.
				buddy.back.dir = buddy.front.dir;
				buddy.back.mapPosition = buddy.front.mapPosition;

				this.inEffect = owner.inEffectCall.Invoke ();
				this.inEffect.PlayEffect (string.Empty, "Start");

				// The tween takes its timing from the effect's current label instead of the fixed
				// 0.5 used in the other branch.
				this.changeTime = this.inEffect.GetCurrentLabelTime ();
				this.mountType = MountType.Emit;

				// Map Y is flipped into local space; in a mirrored world X is negated and the
				// facing inverted, so the effect's X scale is -1 when exactly one of unit reverse
				// and world mirror applies.
				Vector2 pos = frontUnit.mapPosition.FlipY ();
				bool mirror = frontUnit.isReverse;

				if (GameUtility.mirrorWorld == true)
				{
					pos.x = -pos.x;
					mirror = !mirror;
				}

				this.inEffect.cachedTransform.localPosition = pos;
				this.inEffect.cachedTransform.localScale = new Vector3 (!mirror ? 1 : -1, 1, 1);
			}
			else
			{
				changeTime = 0.5f;
			}
			// Both swap branches share the 0-to-1 range and EaseOutQuart easing.
			changeTime.start = 0;
			changeTime.next = 1f;
			changeTime.easing = GameUtility.EaseOutQuart;

			/* Swap */
			Vector2 mute = GameUtility.BackPosition;

			// buddy.front still refers to the outgoing unit, so it is parked at BackPosition
			// before the references are reassigned.
			buddy.front.mapPosition = mute;

			buddy.front = frontUnit;
			buddy.back = backUnit;

			/* AttributeChange */
			this.attrChangeId = buddy.frame.AttrChange (1);
			buddy.frame.AttrChangerLerpTSetup (this.attrChangeId);

			// A swap that happened still counts as cancelled when the pair has no live back
			// afterwards, which suppresses the end-mount callback.
			this.cancel = (buddy.isBack == false || buddy.back.isAlive == false);

			return true;
		}

		/// <summary>
		/// Returns true when the entry is finished. Each call steps the tween and moves both units
		/// and the attribute blend; once the tween ends it either finishes at once when there is no
		/// entry effect, or walks through Emit then Mount.
		/// </summary>
		public bool Update ()
		{
			this.changeTime.time = 1;
			float tt = changeTime;

			this.frontUnit.cacheTrans.localPosition = this.frontIconP.Lerp (tt);
			this.frontUnit.cacheTrans.localScale = this.frontIconS.Lerp (tt);

			this.backUnit.cacheTrans.localPosition = this.backIconP.Lerp (tt);
			this.backUnit.cacheTrans.localScale = this.backIconS.Lerp (tt);

			this.buddy.frame.AttrChangerLerpT (this.attrChangeId, this.changeTime);

			if (this.changeTime.isEnd == true)
			{
				if (this.inEffect == null)
				{
					this.buddy = null;
					this.backUnit.BattleUpdate ();
					return true;
				}

				switch (this.mountType)
				{
					case MountType.Emit:

						// Emit waits for the Start label to stop, then plays the rest, mounts the
						// new front and lets the effect destroy itself when done.
						if (this.inEffect.isPlay () == false)
						{
							this.inEffect.PlayEffect ("Start", string.Empty);

							this.mountType = MountType.Mount;
							this.frontUnit.MountController ();

							this.inEffect.SetPlayEndDestroy (true);
						}

						break;

					case MountType.Mount:

						// Uses Unity's object-to-bool conversion, so this turns true once the
						// self-destroying effect has been destroyed.
						if (this.inEffect == false)
						{
							return true;
						}
						break;
				}
			}

			// The back unit gets a battle update on every frame the swap is still running.
			this.backUnit.BattleUpdate ();
			return false;
		}

		public void Destroy ()
		{
			this.buddy = null;
		}
	}

	/// <summary>
	/// マウント状態を記録しているクラス
	/// </summary>
	public enum MountType
	{
		Emit,
		Mount,
	}

	public BattleChangeManager ()
	{
	}

	public void Initialize ()
	{
	}

	public void SetInEffectCreateCall (Func<SpriteEffectController> callback)
	{
		this.inEffectCall = callback;
	}

	public void SetEndMountCall (Action<CharacterUnit, bool> callback)
	{
		this.endMountCall = callback;
	}

	/// <summary>
	/// ダイレクトチェンジモードか
	/// </summary>
	public bool isChange ()
	{
		return (this.changes.size != 0);
	}

	/// <summary>
	/// 引数で渡されたバディユニットとチェンジモードを開始する
	/// </summary>
	public bool SetChangeBuddy (GameManager.BuddyUnit buddy)
	{
		return (this.SetChangeBuddy (buddy, false));
	}
	public bool SetChangeBuddy (GameManager.BuddyUnit buddy, bool forceChange)
	{
		if (buddy == null)
		{
			return false;
		}

		// Added before setup, so even a swap that SetChangeBuddy rejects stays listed, keeping
		// isChange true, until its Update returns true.
		ChangeBuddy item = new ChangeBuddy ();
		this.changes.Add (item);

		return item.SetChangeBuddy (this, buddy, forceChange);
	}

	/// <summary>
	/// Swaps at once with no tween or effect: positions and scales are exchanged directly and
	/// AttrChange is called with 0 rather than the 1 used by the animated path.
	/// </summary>
	public void NoUpdateChangeBuddy (GameManager.BuddyUnit buddy)
	{
		bool isChange = true;

		if (!buddy.isBack)
		{
			return;
		}

		CharacterUnit front = buddy.front;
		CharacterUnit back = buddy.back;

		// Unlike SetChangeBuddy, isFront is read before change is toggled; when it is true, the
		// incoming unit takes the outgoing front's map position.
		buddy.back.mapPosition = !buddy.isFront ? buddy.back.mapPosition : buddy.front.mapPosition;
		buddy.front.mapPosition = GameUtility.BackPosition;
		// XOR with true flips the flag, matching the toggle in the animated path.
		buddy.change ^= isChange;

		Vector3 tmpPos = front.cacheTrans.localPosition;
		Vector3 tmpScale = front.cacheTrans.localScale;

		front.cacheTrans.localPosition = back.cacheTrans.localPosition;
		front.cacheTrans.localScale = back.cacheTrans.localScale;

		back.cacheTrans.localPosition = tmpPos;
		back.cacheTrans.localScale = tmpScale;

		buddy.front = back;
		buddy.back = front;

		buddy.frame.AttrChange (0);
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update ()
	{
		// Iterates backward so RemoveAt does not shift entries still to be visited.
		for (int i = this.changes.size - 1; 0 <= i; --i)
		{
			if (this.changes[i].Update () == true)
			{
				ChangeBuddy item = this.changes[i];
				this.changes.RemoveAt (i);

				if (item.getFront != null && item.getCancel == false)
				{
					// True only when every remaining entry is cancelled: of two swaps finishing in
					// separate frames, the first reports false and the second true.
					bool nexitChange = true;
					foreach (var e in this.changes)
					{
						if (e.getCancel == false)
						{
							nexitChange = false;
						}
					}

					this.endMountCall.Invoke (item.getFront, nexitChange);
				}
			}
		}
	}

	/// <summary>
	/// SetDrag and ResetDrag call DragBuddy with the second argument true and false respectively
	/// and a zero offset; both do nothing during a swap or for a null pair.
	/// </summary>
	public void SetDrag (GameManager.BuddyUnit buddy, bool isFront)
	{
		if (isChange ())
		{
			return;
		}

		if (buddy == null)
		{
			return;
		}

		if (isFront)
		{
			buddy.front.DragBuddy (true, true, Vector2.zero);
		}
		else
		{
			buddy.back.DragBuddy (false, true, Vector2.zero);
		}
	}
	public void ResetDrag (GameManager.BuddyUnit buddy, bool isFront)
	{
		if (isChange ())
		{
			return;
		}

		if (buddy == null)
		{
			return;
		}

		if (isFront)
		{
			buddy.front.DragBuddy (true, false, Vector2.zero);
		}
		else
		{
			buddy.back.DragBuddy (false, false, Vector2.zero);
		}
	}


	public void Drag (GameManager.BuddyUnit buddy, bool isFront, float t)
	{
		if (isChange ())
		{
			return;
		}

		if (buddy == null)
		{
			return;
		}

		if (isFront == true)
		{
			// The offset is fraction t of the gap to the partner: with the front at (0,0) and the
			// back at (100,40), t = 0.25 gives (25,10).
			Vector2 len = (Vector2)(buddy.back.cacheTrans.localPosition - buddy.front.cacheTrans.localPosition);
			Vector2 v = len * t;

			buddy.front.DragBuddy (true, true, v);
		}
		else
		{
			Vector2 len = (Vector2)(buddy.front.cacheTrans.localPosition - buddy.back.cacheTrans.localPosition);
			Vector2 v = len * t;

			buddy.back.DragBuddy (false, true, v);
		}

		// The back unit gets a battle update after either drag direction.
		buddy.back.BattleUpdate ();
	}

	public void Destroy ()
	{
		// Each entry drops its pair reference, then the list is released and both callbacks are
		// cleared, so they must be set again before further use.
		for (int i = this.changes.size - 1; 0 <= i; --i)
		{
			this.changes[i].Destroy ();
		}
		this.changes.Release ();

		this.inEffectCall = null;
		this.endMountCall = null;
	}
}
