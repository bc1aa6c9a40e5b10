using System;
using System.Collections.Generic;
using UnityEngine;

// Sprite particles of the battle (chakra spheres, the life trail, potion sparkles): bursts of
// particles from emitPoint that live a while, and, when a collect point is set, fly there and
// report their arrival.
public class BattleParticle : MonoBehaviour
{
	public enum TextureType
	{
		Dark,
		Chakra,
		Heal,
		Range,
		Dispel,
	}

	public enum ParticleType
	{
		Splash,
		Emit,
	}

	public enum AddCircleType
	{
		None,
		YUp,
	}

	// How the particles of a burst are thrown: distance, size, speed, start wait and life ranges.
	[Serializable]
	public class CustomParticle
	{
		public ParticleType emitType;
		public AddCircleType circleType;
		public float endScale = 1f;
		public float minDist, maxDist;
		public float minSize, maxSize;
		public float minScalar, maxScalar;
		public float minWait, maxWait;
		public float minTime, maxTime;
		public Vector2 accelerate;
	}

	struct Particle
	{
		public Vector2 position;
		public Vector2 velocity;
		public float wait;
		public float life;
		public float age;
	}

	public TextureType texType;
	public CustomParticle customData = new CustomParticle();
	public int maxEmit = 10;
	// Bursts before emitting stops by itself (0: until Stop).
	public int stopEmitNum;
	public Vector2 emitPoint;
	public Vector2? collectP;
	public int renderQueue;

	readonly List<Particle> particles = new List<Particle>();
	bool emitting;
	bool loop;
	int bursts;
	bool playEndDestroy;
	Action collectCallback;

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	public void Play(bool loop = false)
	{
		this.loop = loop;
		emitting = true;
		bursts = 0;
	}

	public void Stop()
	{
		emitting = false;
	}

	public bool isAllStop()
	{
		return !emitting && particles.Count == 0;
	}

	public void SetPlayEndDestroy(bool destroy)
	{
		playEndDestroy = destroy;
	}

	public void SetCollectCallback(Action callback)
	{
		collectCallback = callback;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (emitting)
			Burst();
		for (int i = particles.Count - 1; 0 <= i; --i)
		{
			Particle p = particles[i];
			if (0f < p.wait)
			{
				p.wait -= dt;
				particles[i] = p;
				continue;
			}
			p.age += dt;
			if (collectP.HasValue)
				p.position = Vector2.Lerp(p.position, collectP.Value, Mathf.Clamp01(p.age / Mathf.Max(0.01f, p.life)));
			else
			{
				p.velocity += customData.accelerate * dt;
				p.position += p.velocity * dt;
			}
			if (p.life <= p.age)
				particles.RemoveAt(i);
			else
				particles[i] = p;
		}
		if (!isAllStop())
			return;
		if (collectCallback != null)
		{
			Action call = collectCallback;
			collectCallback = null;
			call();
		}
		if (playEndDestroy)
			Destroy(gameObject);
	}

	void Burst()
	{
		CustomParticle c = customData;
		int count = c.emitType == ParticleType.Splash ? maxEmit : 1;
		for (int i = 0; i < count && particles.Count < maxEmit; ++i)
		{
			Vector2 dir = UnityEngine.Random.insideUnitCircle.normalized;
			if (c.circleType == AddCircleType.YUp)
				dir.y = Mathf.Abs(dir.y);
			Particle p = new Particle();
			p.position = emitPoint + dir * UnityEngine.Random.Range(c.minDist, c.maxDist);
			p.velocity = dir * UnityEngine.Random.Range(c.minScalar, c.maxScalar);
			p.wait = UnityEngine.Random.Range(c.minWait, c.maxWait);
			p.life = Mathf.Max(Time.deltaTime, UnityEngine.Random.Range(c.minTime, c.maxTime));
			particles.Add(p);
		}
		// A splash is one burst; a stream emits until its burst count or a Stop.
		if (!loop && (c.emitType == ParticleType.Splash || (0 < stopEmitNum && stopEmitNum <= ++bursts)))
			emitting = false;
	}
}
