using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameBattle
{
	// Shared battle helpers: easing curves, a time-driven lerp, help texts and small UI utilities.
	public static class GameUtility
	{
		public enum ItemLevelType
		{
			Normal,
			Rare,
			SRare,
		}

		// A unit or gimmick as seen by labels, effects and the combo chakra.
		public interface IModuleAccessor
		{
			int uniqueId { get; }
			bool isPlayer { get; }
			bool isFieldMount { get; }
			Vector2 viewPosition { get; }
			Vector2 WaistTopPosition { get; }
			Vector2 platePosition { get; }
		}

		// Battle coordinates are mirrored (x negated) when the player stands on the right side.
		public static bool mirrorWorld;

		// Map position of a unit that is off the field (a back unit).
		public static readonly Vector2 BackPosition = new Vector2(-10000f, -10000f);

		// The hit count at which the chain effect and the combo chakra fire.
		public const int SpecialChainHit = 10;

		public static readonly Color cLightGray = new Color(0.6f, 0.6f, 0.6f, 1f);

		public static readonly LngString HelpBind = new LngString("BATTLE_HELP_BIND");
		public static readonly LngString HelpSkillBind = new LngString("BATTLE_HELP_SKILL_BIND");
		public static readonly LngString HelpSkillLack = new LngString("BATTLE_HELP_SKILL_LACK");
		public static readonly LngString HelpChangeBind = new LngString("BATTLE_HELP_CHANGE_BIND");
		public static readonly LngString HelpSingleTarget = new LngString("BATTLE_HELP_SINGLE_TARGET");
		public static readonly LngString HelpMultiPlayer = new LngString("BATTLE_HELP_MULTI_PLAYER");
		public static readonly LngString HelpConnectWait = new LngString("BATTLE_HELP_CONNECT_WAIT");
		public static readonly LngString HelpNextTap = new LngString("BATTLE_HELP_NEXT_TAP");
		public static readonly LngString HelpExCounter = new LngString("BATTLE_HELP_EX_COUNTER");
		public static readonly LngString HelpBindOperator = new LngString("BATTLE_HELP_BIND_OPERATOR");
		public static readonly LngString HelpRestrictAttack = new LngString("BATTLE_HELP_RESTRICT_ATTACK");

		// A language id whose text is looked up when it is shown.
		public class LngString
		{
			public readonly string langId;

			public LngString(string langId)
			{
				this.langId = langId;
			}

			public static explicit operator string(LngString s)
			{
				return s == null ? string.Empty : SingleObject<ExternalData>.instance.GetLanguageData(s.langId);
			}
		}

		public class Group<T1, T2>
		{
			public T1 first;
			public T2 second;

			public Group(T1 first, T2 second)
			{
				this.first = first;
				this.second = second;
			}
		}

		// A material property name turned into an id once.
		public struct PropertyID
		{
			static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
			readonly int id;

			public PropertyID(string name)
			{
				lock (ids)
				{
					if (!ids.TryGetValue(name, out id))
					{
						id = ids.Count + 1;
						ids.Add(name, id);
					}
				}
			}

			public static implicit operator int(PropertyID p)
			{
				return p.id;
			}
		}

		// A value going from start to next over a duration. Setting time (or repeat, which wraps)
		// advances it by deltaTime times that factor; reading it gives the eased value.
		public class CLerp
		{
			float duration;
			float _start;
			float _next;
			float t = 1f;
			public Func<float, float> easing;

			public CLerp(float duration)
			{
				this.duration = Mathf.Max(0.0001f, duration);
			}

			public static implicit operator CLerp(float duration)
			{
				return new CLerp(duration);
			}

			public static implicit operator float(CLerp l)
			{
				return l == null ? 0f : l.value;
			}

			public float value
			{
				get { return _start + (_next - _start) * (easing != null ? easing(t) : t); }
			}

			public float start
			{
				get { return _start; }
				set { _start = value; t = 0f; }
			}

			// Going to a new goal starts from the current value.
			public float next
			{
				get { return _next; }
				set { _start = this.value; _next = value; t = 0f; }
			}

			// Progress 0..1.
			public float lerp
			{
				get { return t; }
				set { t = Mathf.Clamp01(value); }
			}

			public float time
			{
				set { t = Mathf.Min(1f, t + Time.deltaTime * value / duration); }
			}

			public float repeat
			{
				set { t = Mathf.Repeat(t + Time.deltaTime * value / duration, 1f); }
			}

			public bool isEnd
			{
				get { return 1f <= t; }
			}
		}

		// Clone helpers: Clone is a shallow copy, ExpandClone copies the fields into a derived type.
		public class CloneObject<T> where T : class
		{
			// A shallow copy on which DeepCopy then replaces the shared references.
			public T Clone
			{
				get
				{
					T clone = (T)MemberwiseClone();
					DeepCopy(clone);
					return clone;
				}
			}

			protected virtual void DeepCopy(T clone)
			{
			}

			protected static void CloneArray<U>(U[] source, ref U[] dest) where U : CloneObject<U>
			{
				dest = source == null ? null : System.Array.ConvertAll(source, x => x != null ? x.Clone : null);
			}

			public static U ExpandClone<U>(T source) where U : T, new()
			{
				U u = new U();
				for (Type type = typeof(T); type != null && type != typeof(object); type = type.BaseType)
				{
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						f.SetValue(u, f.GetValue(source));
					}
				}
				return u;
			}
		}

		public static float EaseOutQuad(float t) { return -t * (t - 2f); }
		public static float EaseOutCubic(float t) { t -= 1f; return t * t * t + 1f; }
		public static float EaseOutQuart(float t) { t -= 1f; return 1f - t * t * t * t; }
		public static float EaseInCubic(float t) { return t * t * t; }
		public static float EaseInQuart(float t) { return t * t * t * t; }
		// 0 -> 1 -> 0 along a parabola.
		public static float EaseQuadRoundTrip(float t) { return 4f * t * (1f - t); }
		// 0 -> 1 -> 0 along a half sine, for pulses.
		public static float EaseCircle(float t) { return Mathf.Sin(Mathf.Clamp01(t) * Mathf.PI); }

		public static Vector3 VectorRotateRad(Vector3 v, float rad)
		{
			float c = Mathf.Cos(rad), s = Mathf.Sin(rad);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		// A rank-up pop: overshoots to 1.3 and settles at 1.
		public static Vector3 RankUpLerpToVec3(float t)
		{
			float s = t < 0.5f ? Mathf.Lerp(0f, 1.3f, t * 2f) : Mathf.Lerp(1.3f, 1f, (t - 0.5f) * 2f);
			return new Vector3(s, s, 1f);
		}

		public static void SetTransIdentity(Transform trans, Transform parent)
		{
			trans.parent = parent;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

		// The additive overlay texture shows the same picture as its base widget.
		public static void SetAddTextureChild(UIWidget source, UITexture add)
		{
			if (!source || !add)
				return;
			add.mainTexture = source.mainTexture;
			add.width = source.width;
			add.height = source.height;
			add.depth = source.depth + 1;
		}

		// Moves a widget to be drawn by the given panel.
		public static void ReattachUIPanel(UIWidget widget, UIPanel panel)
		{
			if (!widget || !panel)
				return;
			widget.panel = panel;
		}
	}
}
