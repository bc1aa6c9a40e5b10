/*
 * Spawns chakra particle bursts for one character and turns collected bursts into a combo value.
 * Collect emits particles that fly to the owner's current screen point and, on arrival, call
 * Catch; LostEmit emits the same burst with no collection. Every burst comes from the bpCall
 * factory and shares one CustomParticle setup. Update has to run each frame to keep the target
 * point on the moving owner and to drop finished bursts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleComboSphere {
	int value = 0;
	List<BattleParticle> bpUpdateList = new List<BattleParticle>();
	BattleParticle.CustomParticle cp = new BattleParticle.CustomParticle();
	Func<BattleParticle> bpCall = null;
	Action<int> catchCall = null;
	CharacterUnit owner = null;
	GameManager gm = null;
	Vector2 v2 = Vector2.zero;

	public BattleComboSphere(Func<BattleParticle> bpCall, CharacterUnit owner, Action<int> catchCall) {
		this.bpCall = bpCall;
		this.owner = owner;
		this.catchCall = catchCall;
		this.gm = GameManager.instance;
		// The list is still empty here, so this only clears it.
		this.Destroy();
		// パーティクル設定
		this.cp.emitType = BattleParticle.ParticleType.Splash;
		this.cp.circleType = BattleParticle.AddCircleType.YUp;
		this.cp.endScale = 2f;
		this.cp.minDist = 0;
		this.cp.maxDist = 10;
		this.cp.minSize = 25;
		this.cp.maxSize = 50;
		this.cp.minScalar = 4;
		this.cp.maxScalar = 7;
		this.cp.minWait = 0;
		this.cp.maxWait = 0.1f;
		this.cp.minTime = 0.5f;
		this.cp.maxTime = 0.55f;
		this.cp.accelerate = Vector2.zero;
	}
	/// <summary>
	/// チャクラの出現
	/// </summary>
	public void Collect(int val, Vector2 emitPoint) {
		var bp = this.Create();
		bp.emitPoint = emitPoint;
		bp.SetCollectCallback(() => {
			this.Catch(val);
			bp = null;
		});
		bp.Play();
		bp.SetPlayEndDestroy(true);
		// The owner's position, scaled by half the screen height and passed through
		// SafeFollowConvertToPoint, gives the point the particles head for.
		v2 = owner.cacheTrans.position * (gm.ScreenHeight * 0.5f);
		gm.SafeFollowConvertToPoint(ref v2);
		bp.collectP = v2;
		// 更新リストに登録
		this.bpUpdateList.Add(bp);
	}
	/// <summary>
	/// 取得したConboゲージにセット
	/// </summary>
	/// <param name="value"></param>
	void Catch(int value) {
		// Keeps the highest value caught: with 5 stored, Catch(3) leaves 5 and still reports 5 to
		// catchCall.
		this.value = Mathf.Max(this.value, value);
		this.catchCall(this.value);
	}
	/// <summary>
	/// ロストエミット
	/// </summary>
	public void LostEmit(Vector2 emitPoint) {
		var bp = this.Create();
		bp.emitPoint = emitPoint;
		bp.Play();
		bp.SetPlayEndDestroy(true);
	}
	BattleParticle Create() {
		var bp = bpCall();
		bp.texType = BattleParticle.TextureType.Chakra;
		bp.cachedTransform.localPosition = Vector3.zero;
		bp.cachedTransform.localScale = Vector3.one;
		bp.customData = this.cp;
		bp.maxEmit = 10;
		bp.stopEmitNum = 1;
		return bp;
	}

	public void UpdateValue(int value) {
		// Unlike Catch, this can lower the value and does not call catchCall.
		this.value = value;
	}
	public void Update() {
		// Walks newest first. Destroyed particles are removed; stopped ones are destroyed and then
		// removed on a later pass, once Unity reports them gone. The first one still running gets
		// the owner's current point, and the loop ends there.
		for (var i = this.bpUpdateList.Count - 1; 0 <= i; i--) {
			var item = this.bpUpdateList[i];
			if (!item) {
				this.bpUpdateList.RemoveAt(i);
				continue;
			}
			if (item.isAllStop()) {
				if (item) UnityEngine.Object.Destroy(item.cachedGameObject);
				continue;
			}
			v2 = owner.cacheTrans.position * (gm.ScreenHeight * 0.5f);
			gm.SafeFollowConvertToPoint(ref v2);
			item.collectP = v2;
			return;
		}
	}
	/// <summary>
	/// Destroys every tracked particle object that still exists and empties the list.
	/// </summary>
	public void Destroy() {
		foreach (var item in this.bpUpdateList) {
			if (item) UnityEngine.Object.Destroy(item.cachedGameObject);
		}
		this.bpUpdateList.Clear();
	}
}
