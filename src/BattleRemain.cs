/*
 * Drives the remaining-lives display. Initialize hides life and back sprites beyond the allowed
 * maximum and records the plate's sprite name and position, and BattleUpdate pulses the alert
 * sprite while exactly one life is shown. RemoveLife uses up a life at once in currentLife but
 * queues a ParticleMode task, which flies a particle from the unit to the life sprite. That task's
 * Final queues a LifeUpdate that fades the sprite, shakes the plate and only then lowers viewLife.
 * Initialize must run before the plate, alert or tasks are used, and SetParticleCreate must supply
 * the factory before any ParticleMode task is set up.
 */
using UnityEngine;
using BattleScript;

public class BattleRemain : MonoBehaviour
{
	[SerializeField] private UISprite plate;
	[SerializeField] private UISprite[] back = new UISprite[]{};
	[SerializeField] private UISprite[] life = new UISprite[]{};
	[SerializeField] private UISprite alert;
	
	[SerializeField] BattleParticle.TextureType pTexType = BattleParticle.TextureType.Dark;
	
	/// <summary>
	/// Sprite name recorded in Initialize and restored by plateEnabled, so enabling the plate
	/// before Initialize assigns the empty string.
	/// </summary>
	string plateSpriteName = string.Empty;
	string startSE = string.Empty;
	string endSE = string.Empty;
	
	/// <summary>
	/// The plate is hidden by clearing its sprite name rather than disabling the sprite, and
	/// reading the property reports whether a name is set.
	/// </summary>
	public bool plateEnabled
	{
		set {
			plate.spriteName = !value ? string.Empty : plateSpriteName;
		}
		
		get {
			return !string.IsNullOrEmpty(plate.spriteName);
		}
	}
	
	System.Func<BattleParticle> particleCreate;
	/// <summary>
	/// currentLife counts lives not yet used and drops as soon as RemoveLife queues its task.
	/// viewLife counts lives still drawn and drops only in LifeUpdate.Final, so the two differ
	/// while animations run.
	/// </summary>
	int currentLife;
	int viewLife;
	
	Vector3 plateBasePosition = Vector3.zero;
	
	GameBattle.GameUtility.CLerp alertT;
	
	public void Initialize(GameManager.Remain remain)
	{
		// Trims from the end: with 5 sprites and Max 3, indices 4 and 3 are hidden and currentLife
		// ends at 3. If Max is at least the sprite count, nothing is hidden and currentLife stays
		// at the array length.
		viewLife = remain.Max;
		currentLife = life.Length;
		
		while (viewLife < currentLife) {
			life[currentLife-1].enabled = false;
			back[currentLife-1].enabled = false;
			currentLife--;
		}
		
		alert.enabled = false;
		alertT = 0.7f;
		alertT.start = 0f;
		alertT.next = 1f;
		alertT.easing = GameBattle.GameUtility.EaseOutCubic;
		
		// Recorded after setup so that plateEnabled and the plate shake in LifeUpdate can return
		// to these values.
		plateSpriteName = plate.spriteName;
		plateBasePosition = plate.cachedTransform.localPosition;
	}
	
	public void SetSE(string startSE, string endSE)
	{
		this.startSE = startSE;
		this.endSE = endSE;
	}
	
	public void BattleUpdate()
	{
		// Keyed to viewLife, so the alert appears only after a fade has finished, not when the
		// life is queued. Alpha falls as scale grows: at t 0.5 the alpha is 0.5 and the scale is
		// 2.
		if (viewLife == 1) {
			alertT.repeat = 1f;
			float t = alertT;
			
			alert.alpha = 1f - t;
			alert.cachedTransform.localScale = Vector3.one * (1f + t * 2f);
			alert.enabled = true;
		}
		else {
			alert.enabled = false;
		}
	}
	
	public void SetParticleCreate(System.Func<BattleParticle> callback)
	{
		this.particleCreate = callback;
	}
	
	public void RemoveLife(CharacterUnit unit)
	{
		if (currentLife == 0) {
			return;
		}
		
		// The pre-decrement picks the highest remaining sprite, so lives are used up from the end
		// of the array, the same end Initialize trims from.
		GameManager.instance.AddTask(new ParticleMode(this, life[--currentLife], unit));
	}
	
	public void RemoveLifeImmediate(int nextLife)
	{
		if (currentLife == 0) {
			return;
		}
		
		// Hides sprites from currentLife-1 down to nextLife without animation; with currentLife 4
		// and nextLife 2, indices 3 and 2 are switched off. viewLife is left unchanged. A nextLife
		// above currentLife hides nothing but still sets currentLife to it.
		nextLife = Mathf.Max(0, nextLife);
		for (int i = currentLife - 1; nextLife <= i; --i) {
			life[i].enabled = false;
		}
		
		this.currentLife = nextLife;
	}
	
	
	public UISprite[] getLifeSprite
	{
		get {
			return this.life;
		}
	}
	public UISprite[] getBackSprite
	{
		get {
			return this.back;
		}
	}
	
	GameObject _cachedGameObject;
	public GameObject cachedGameObject
	{
		get
		{
			// Unity's overloaded truth test on objects; the cache is filled on first access.
			if (!this._cachedGameObject) {
				this._cachedGameObject = this.gameObject;
			}
			return this._cachedGameObject;
		}
	}
	
	Transform _cachedTransform;
	public Transform cachedTransform
	{
		get
		{
			if (!this._cachedTransform) {
				this._cachedTransform = transform;
			}
			return this._cachedTransform;
		}
	}
	
	public UISprite getPlate
	{
		get {
			return this.plate;
		}
	}
	
	/// <summary>
	/// Fades and enlarges one life sprite while shaking the plate, then hides the sprite and lowers
	/// the owner's viewLife when the task ends.
	/// </summary>
	class LifeUpdate : GameManager.ITask
	{
		BattleRemain owner;
		UISprite life;
		
		GameBattle.GameUtility.CLerp lerp = 0.5f;
		
		public LifeUpdate(BattleRemain owner, UISprite life)
		{
			this.owner = owner;
			this.life = life;
		}
		
		public bool isEnd {
			get {
				return lerp.isEnd;
			}
		}
		
		public void Setup()
		{
			lerp.start = 0f;
			lerp.next = 1f;
			lerp.easing = GameBattle.GameUtility.EaseOutQuad;
		}
		
		public void UpdateReset()
		{
		}
		
		public void Update()
		{
			lerp.time = 1f;
			float t = lerp;
			float r = 1f - t;
			Vector3 scale;
			// At t 0.25 the sprite gets alpha 0.75 and scale 1.25, and the plate moves by a random
			// amount of up to 0.375 either way on x and y around its base position, so the shake
			// dies out as t reaches 1.
			scale.x = scale.y = 1f + t;
			scale.z = 1f;
			
			life.alpha = r;
			life.cachedTransform.localScale = scale;
			
			scale.x = (UnityEngine.Random.value - 0.5f) * r + owner.plateBasePosition.x;
			scale.y = (UnityEngine.Random.value - 0.5f) * r + owner.plateBasePosition.y;
			scale.z = owner.plateBasePosition.z;
			
			owner.plate.cachedTransform.localPosition = scale;
		}
		
		public void Final()
		{
			life.enabled = false;
			owner.viewLife--;
		}
	}
	
	/// <summary>
	/// Moves a particle emitter along a bent path from the unit to the life sprite. When the task
	/// finishes, it queues the LifeUpdate fade, plays the end sound and stops the particle.
	/// </summary>
	class ParticleMode : GameManager.ITask
	{
		const float CURVE_RANGE = 500f;
		
		BattleRemain owner;
		UISprite life;
		
		BattleParticle.CustomParticle custom;
		BattleParticle particle;
		
		Vector3 from = Vector2.zero;
		Vector3 to = Vector2.zero;
		Vector3 normal = Vector2.zero;
		
		GameBattle.GameUtility.CLerp lerp = 0.5f;
		
		bool nextEmit;
		
		public ParticleMode(BattleRemain owner, UISprite life, CharacterUnit unit)
		{
			this.owner = owner;
			this.life = life;
			
			float offset = GameManager.instance.ScreenHeight * 0.5f;
			
			// Both world positions are multiplied by half the screen height, and emitPoint is
			// later set in that scaled space.
			from = unit.cacheTrans.position * offset;
			to = life.cachedTransform.position * offset;
			
			custom = new BattleParticle.CustomParticle();
			custom.minDist = 5f;
			custom.maxDist = 30f;
			custom.minSize = 80f;
			custom.maxSize = 100f;
			custom.minWait = 0f;
			custom.maxWait = 0.01f;
			custom.minTime = 0.1f;
			custom.maxTime = 0.35f;
			custom.maxScalar = custom.minScalar = 10f;
			
			custom.emitType = BattleParticle.ParticleType.Splash;
		}
		
		public bool isEnd {
			get {
				return lerp.isEnd;
			}
		}
		
		public void Setup()
		{
			// Perpendicular to the flight direction, made by turning the unit direction a quarter
			// turn; Update pushes the path sideways along it.
			normal = GameBattle.GameUtility.VectorRotateRad((to - from).normalized, Mathf.PI * 0.5f);
			
			if (!string.IsNullOrEmpty(owner.startSE)) {
				SingleObject<AudioManager>.instance.SEPlay(owner.startSE, SingleObject<ExternalData>.instance.getSEVolume);
			}
			// Relies on SetParticleCreate having supplied the factory beforehand.
			particle = owner.particleCreate();
			particle.customData = custom;
			particle.texType = owner.pTexType;
			particle.Play(true);
			
			// Replaces the 0.5 value from the field initializer, so isEnd follows this timing.
			lerp = 1.5f;
			lerp.start = 0f;
			lerp.next = 1f;
		}
		
		public void UpdateReset()
		{
		}
		
		public void Update()
		{
			lerp.time = 1f;
			float t = lerp;
			// A straight line from from to to, shifted along normal by EaseQuadRoundTrip(t) times
			// CURVE_RANGE. The first Update keeps the Splash type set in the constructor; every
			// later Update sets Emit.
			particle.emitPoint = from + (to - from) * t + normal * (GameBattle.GameUtility.EaseQuadRoundTrip(t) * CURVE_RANGE);
			if (!nextEmit) {
				nextEmit = true;
			}
			else {
				particle.customData.emitType = BattleParticle.ParticleType.Emit;
			}
		}
		
		public void Final()
		{
			// Chains the fade task, so the life sprite disappears only after the particle arrives.
			GameManager.instance.AddTask(new LifeUpdate(owner, life));
			
			if (!string.IsNullOrEmpty(owner.endSE)) {
				SingleObject<AudioManager>.instance.SEPlay(owner.endSE, SingleObject<ExternalData>.instance.getSEVolume);
			}
			
			// Unity's truth test skips a particle that has already been destroyed.
			if (particle) {
				particle.Stop();
				particle.SetPlayEndDestroy(true);
			}
		}
	}
}
