// Stand-in for the SpriteStudio player for Unity (SpriteStudioForUnity): no animation data; a segment plays for its length, then stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SpriteStudioForUnity
{
	// Root of a SpriteStudio animation prefab.
	public class SSController : MonoBehaviour
	{
		public List<Texture> textures = new List<Texture>();
		public List<Vector2> textureScales = new List<Vector2>();

		public Transform cachedTransform { get { return transform; } }
		public GameObject cachedGameObject { get { return gameObject; } }

		public SSTRPlayer cachedSSTRPlayer
		{
			get
			{
				SSTRPlayer p = GetComponent<SSTRPlayer>();
				return p != null ? p : gameObject.AddComponent<SSTRPlayer>();
			}
		}

		public void SetLayer(int layer)
		{
			foreach (Transform t in GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.layer = layer;
			}
		}

		public void SetTexture(int index, Texture texture)
		{
			while (textures.Count <= index)
			{
				textures.Add(null);
			}
			textures[index] = texture;
		}

		public void SetTextureScale(int index, Vector2 scale)
		{
			while (textureScales.Count <= index)
			{
				textureScales.Add(Vector2.one);
			}
			textureScales[index] = scale;
		}

		// Releases what the loaded prefab holds.
		public void Free()
		{
			textures.Clear();
			textureScales.Clear();
		}

		// The part (bone) of that name under this animation, or null.
		public SSPart GetPart(string partName)
		{
			foreach (SSPart part in GetComponentsInChildren<SSPart>(true))
			{
				if (part.name == partName)
				{
					return part;
				}
			}
			return null;
		}

		public override string StandInDump()
		{
			SSTRPlayer p = gameObject.GetComponentNoAdd(typeof(SSTRPlayer)) as SSTRPlayer;
			return p == null ? "ss" : "ss: " + p.startLabel + "-" + p.endLabel + (p.stop ? " stopped" : " playing");
		}
	}

	// Plays from startLabel to endLabel ("" = the animation's start or end); stop turns true at the end, then onPlayEnd is called.
	public class SSTRPlayer : MonoBehaviour
	{
		public string startLabel = string.Empty;
		public string endLabel = string.Empty;
		public bool stop = true;
		public bool pause;
		public bool loop;
		public float speed = 1f;
		public float time;
		// Seconds a segment lasts: labelLength["start-end"] if set, else length.
		public float length = 1f;
		public Dictionary<string, float> labelLength = new Dictionary<string, float>();
		public Action onPlayEnd;

		public float timeLength
		{
			get
			{
				float l;
				return labelLength.TryGetValue(startLabel + "-" + endLabel, out l) ? l : length;
			}
		}

		public void Play()
		{
			time = 0f;
			stop = false;
			pause = false;
		}

		public void Stop()
		{
			stop = true;
		}

		public void Pause(bool isPause)
		{
			pause = isPause;
		}

		void Update()
		{
			if (stop || pause)
			{
				return;
			}
			time += Time.deltaTime * speed;
			if (time < timeLength)
			{
				return;
			}
			if (loop)
			{
				time = 0f;
			}
			else
			{
				time = timeLength;
				stop = true;
			}
			if (onPlayEnd != null)
			{
				onPlayEnd();
			}
		}
	}

	// One part (bone) of an animation; follows its node's transform and opacity.
	public class SSPart : MonoBehaviour
	{
		public float alpha = 1f;

		public Transform cachedTransform { get { return transform; } }

		public float getOpacity
		{
			get
			{
				SSPart parent = transform.parent != null ? transform.parent.GetComponent<SSPart>() : null;
				return parent != null ? alpha * parent.getOpacity : alpha;
			}
		}
	}
}
