// Stand-in for Unity's Renderer, MeshRenderer, MeshFilter, Collider, BoxCollider, Rigidbody and ParticleSystem (UnityEngine): state only, no rendering or physics
// (an enabled renderer shows in the screen dump with its material).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_Material;
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material sharedMaterial
		{
			get { return m_Material; }
			set
			{
				m_Material = value;
				m_Instanced = false;
			}
		}

		// Like Unity: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Material = m_Material != null ? new Material(m_Material) { name = m_Material.name + " (Instance)" } : new Material();
					m_Instanced = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_Instanced = true;
			}
		}

		public override string StandInDump()
		{
			return enabled ? "renderer: " + (m_Material != null ? m_Material.name : "") : null;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		/// <summary>
		/// Returns the shared mesh object itself, making a blank one only when none is set. Unity's
		/// mesh getter instead gives this filter its own copy of the shared mesh on first read, as
		/// Renderer.material does above.
		/// </summary>
		public Mesh mesh
		{
			get { return m_Mesh ?? (m_Mesh = new Mesh()); }
			set { m_Mesh = value; }
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
	}

	// Plays for main.duration seconds of game time (for ever when looping); nothing is emitted.
	public class ParticleSystem : Component
	{
		bool playing = true;
		bool paused;
		float startTime = Time.time;

		public float duration = 5f;
		public bool loop = true;

		public float time
		{
			get
			{
				float t = Time.time - startTime;
				return loop ? t % duration : Mathf.Min(t, duration);
			}
		}

		public bool isPlaying { get { return playing && !paused && (loop || Time.time - startTime < duration); } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing || (!loop && Time.time - startTime >= duration); } }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			if (paused) startTime = Time.time - (pausedAt - startTime);
			else if (!isPlaying) startTime = Time.time;
			playing = true;
			paused = false;
			ForChildren(withChildren, p => p.Play(false));
		}

		float pausedAt;

		public void Pause()
		{
			pausedAt = Time.time;
			paused = true;
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			playing = false;
			paused = false;
			ForChildren(withChildren, p => p.Stop(false));
		}

		public void Clear()
		{
		}

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			if (restart) startTime = Time.time;
			startTime -= t;
			pausedAt = Time.time;
			paused = true;
			playing = true;
			ForChildren(withChildren, p => p.Simulate(t, false, restart));
		}

		void ForChildren(bool withChildren, System.Action<ParticleSystem> act)
		{
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
				if (p != this) act(p);
		}
	}
}
