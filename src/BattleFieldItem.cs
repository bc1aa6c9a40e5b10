using UnityEngine;

// A thing lying on the battle map (a potion): its sprite and shadow at its map position, the
// sparkles falling on it, the rise when it is taken and the pop when it ranks up.
public abstract class BattleFieldItem
{
	const float RiseTime = 0.5f;
	const float RiseHeight = 60f;

	protected readonly GameObject root;
	protected readonly UISprite image;
	protected readonly GameObject shadow;
	protected readonly BattleParticle particle;
	protected BattleParticle.CustomParticle fallCP = new BattleParticle.CustomParticle();
	public Vector2 mapPosition;
	float rise = -1f;
	float pop;
	bool destroy;

	protected GameManager gm { get { return GameManager.instance; } }
	public bool isDestroy { get { return destroy; } }

	protected BattleFieldItem()
	{
		root = new GameObject(GetType().Name);
		if (gm && gm.container)
			root.transform.parent = gm.container.mapEffectFloorRoot;
		image = new GameObject("Image").AddComponent<UISprite>();
		image.cachedTransform.parent = root.transform;
		shadow = new GameObject("Shadow");
		shadow.transform.parent = root.transform;
		particle = new GameObject("Particle").AddComponent<BattleParticle>();
		particle.cachedTransform.parent = root.transform;
	}

	public abstract void TurnUpdate();
	public abstract bool IsHit(Vector2 point);

	public virtual bool isUseItem()
	{
		return true;
	}

	// The sparkles that fall on the item while it lies on the map.
	protected void ResetCustomData()
	{
		fallCP = new BattleParticle.CustomParticle();
		fallCP.emitType = BattleParticle.ParticleType.Emit;
		fallCP.minDist = 0f;
		fallCP.maxDist = 20f;
		fallCP.minScalar = 20f;
		fallCP.maxScalar = 40f;
		fallCP.minTime = 0.5f;
		fallCP.maxTime = 1f;
		fallCP.accelerate = new Vector2(0f, -30f);
		particle.customData = fallCP;
	}

	public void SetActive(bool active)
	{
		if (image)
			image.gameObject.SetActive(active);
		if (active && particle)
			particle.Play(true);
	}

	// Taken: the item floats up and fades.
	protected void SetRiseUp(bool riseUp)
	{
		rise = riseUp ? 0f : -1f;
	}

	protected void RankUpMotion()
	{
		pop = 0.3f;
	}

	// Once the rise has played, the item is shown or hidden as asked; true when that happened.
	protected bool SetActiveCheck(bool active)
	{
		if (rise < RiseTime)
			return false;
		rise = -1f;
		if (image)
			image.gameObject.SetActive(active);
		return true;
	}

	protected void SetDestroy(bool destroy)
	{
		this.destroy = destroy;
	}

	public virtual void Update()
	{
		if (!image)
			return;
		Vector3 p = new Vector3(GameBattle.GameUtility.mirrorWorld ? -mapPosition.x : mapPosition.x, -mapPosition.y, 0f);
		shadow.transform.localPosition = p;
		particle.emitPoint = p;
		float scale = 1f;
		if (0f < pop)
		{
			pop -= Time.deltaTime;
			scale += Mathf.Max(0f, pop);
		}
		if (0f <= rise)
		{
			rise += Time.deltaTime;
			float t = Mathf.Clamp01(rise / RiseTime);
			p.y += RiseHeight * t;
			image.alpha = 1f - t;
		}
		image.cachedTransform.localPosition = p;
		image.cachedTransform.localScale = Vector3.one * scale;
	}

	public virtual void Destroy()
	{
		if (root)
			Object.Destroy(root);
	}
}
