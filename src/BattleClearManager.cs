/*
 * Runs the stage-clear sequence as a phase machine. GameClear starts the clear effect and pauses
 * BGM. Update loops the effect once its Start label finishes and then waits for touches. GameExit
 * plays the closing part, after which the effect is destroyed and the exit callback fires.
 * Initialize must run first to set the input source and the Battle phase, and the callbacks must
 * be set before GameClear.
 */
using UnityEngine;
using System;

using GameBattle;

/// <summary>
/// クリア演出を統括しているクラス
/// </summary>
public class BattleClearManager : RoutineManagerBase
{
	public enum ClearPhase
	{
		Battle,
		Clear,
		Touch,
		End,
		Exit,
	}

	private ClearPhase phase;
	readonly string[] EffectLabels = new string[] { "Start", "Action" };

	private SpriteEffectController clearEffect;
	private InputManager input;

	private Func<SpriteEffectController> clearEffectCall;
	private Action inputCall;
	private Action loopStartCall;
	private Action exitCall;

	public BattleClearManager ()
	{
	}

	public void SetClearEffectCallBack (Func<SpriteEffectController> callback)
	{
		this.clearEffectCall = callback;
	}

	public void SetTouchInputCallBack (Action callback)
	{
		this.inputCall = callback;
	}

	public void SetLoopStartCallBack (Action callback)
	{
		this.loopStartCall = callback;
	}

	public void SetExitCallBack (Action callback)
	{
		this.exitCall = callback;
	}

	public void Initialize ()
	{
		this.input = InputManager.getInstance;
		this.phase = ClearPhase.Battle;
	}

	public void Update ()
	{
		switch (this.phase)
		{
			case ClearPhase.Battle:
				break;

			case ClearPhase.Clear:

				if (this.clearEffect.isPlay () == true)
				{
					return;
				}

				// Loops between the Start and Action labels without resetting; loopStartCall fires
				// once, when the loop begins.
				this.clearEffect.PlayEffect (
					this.EffectLabels[0],
					this.EffectLabels[1],
					isLabelLoop: true,
					isReset: false);

				this.phase = ClearPhase.Touch;
				this.loopStartCall.Invoke ();
				break;

			case ClearPhase.Touch:

				// Fires on every frame a touch is seen; only GameExit moves the phase on.
				if (this.input.Action == InputManager.TouchAction.Touch)
				{
					this.inputCall.Invoke ();
				}
				break;

			case ClearPhase.End:

				if (this.clearEffect.isPlay () == true)
				{
					return;
				}

				GameObject.Destroy (this.clearEffect.cachedGameObject);

				this.phase = ClearPhase.Exit;
				this.exitCall.Invoke ();
				break;

			case ClearPhase.Exit:
				break;
		}
	}

	/// <summary>
	/// クリアしているか
	/// </summary>
	public bool IsClear ()
	{
		return (this.phase != ClearPhase.Battle);
	}

	/// <summary>
	/// クリア演出を開始する
	/// </summary>
	public void GameClear ()
	{
		if (this.phase != ClearPhase.Battle)
		{
			return;
		}

		// If the factory returns null the phase stays Battle, so a later GameClear can try again.
		this.clearEffect = this.clearEffectCall.Invoke ();
		if (this.clearEffect == null)
		{
			return;
		}

		this.phase = ClearPhase.Clear;

		this.clearEffect.SetActive (true);
		this.clearEffect.PlayEffect (string.Empty, this.EffectLabels[0]);

		//クリア演出中はBGMを一時停止する
		SingleObject<AudioManager>.instance.SetPause (CriAudioManager.AudioCategory.BGM, true);

	}

	/// <summary>
	/// クリア演出終了コールを行う
	/// </summary>
	public void GameExit ()
	{
		// Ignored outside Touch, so repeat calls, or calls before the loop has started, do
		// nothing.
		if (this.phase != ClearPhase.Touch)
		{
			return;
		}

		this.clearEffect.PlayEffect (this.EffectLabels[1], string.Empty);

		this.phase = ClearPhase.End;
	}

	public void Destroy ()
	{
		if (this.clearEffect != null)
		{
			GameObject.Destroy (this.clearEffect.cachedGameObject);
		}
	}
}
