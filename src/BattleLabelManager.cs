using System.Collections.Generic;
using UnityEngine;

// The numbers and words that pop up in battle (damage, heals, misses, hit counts, status words).
// Each label lives a number of frames, rises by toUp while it lives, and damage numbers count
// from their "from" to their "to" value. A label with an id replaces the older one of that id.
public class BattleLabelManager
{
	public enum LayerType
	{
		Normal,
		BehindGrayOut,
	}

	// What one hit did, as the battle shows it: a main number and an optional second one.
	public class DamageParams
	{
		public bool isCritical;
		public int fromMainDamage;
		public int toMainDamage;
		public int? fromSubDamage;
		public int? toSubDamage;
	}

	public abstract class Label
	{
		public Vector2 labelP;
		public float toUp;
		public float rootScale = 1f;
		public int renderQueue;
		public int uniqueId;
		public virtual bool isUnique { get { return false; } }
		public abstract string GetText(float progress);
	}

	public class DamageLabel : Label
	{
		public int fromDamage;
		public int toDamage;
		public override string GetText(float progress)
		{
			return Mathf.RoundToInt(Mathf.Lerp(fromDamage, toDamage, Mathf.Clamp01(progress * 3f))).ToString();
		}
	}

	public class UniqueDamageLabel : DamageLabel
	{
		public override bool isUnique { get { return true; } }
	}

	public class UniqueCriticalDamageLabel : UniqueDamageLabel
	{
		public override string GetText(float progress)
		{
			return base.GetText(progress) + "!";
		}
	}

	public class UniqueSubDamageLabel : UniqueDamageLabel
	{
	}

	public class UniqueSubCriticalDamageLabel : UniqueCriticalDamageLabel
	{
	}

	// A heal; a heal turned into damage shows the damage instead.
	public class HealLabel : Label
	{
		public int heal;
		public int damage;
		public override bool isUnique { get { return uniqueId != 0; } }
		public override string GetText(float progress)
		{
			return 0 < damage ? damage.ToString() : "+" + heal;
		}
	}

	public class MissLabel : Label
	{
		public override string GetText(float progress)
		{
			return "MISS";
		}
	}

	public class HitsLabel : Label
	{
		public int hits;
		public Vector2 spriteP;
		public override string GetText(float progress)
		{
			return hits + " HITS";
		}
	}

	public class StatusLabel : Label
	{
		public string text;
		public override string GetText(float progress)
		{
			return text;
		}
	}

	class Entry
	{
		public Label label;
		public UILabel widget;
		public int frames;
		public int frame;
		public bool rise;
		public bool pause;
	}

	readonly Transform root;
	readonly List<Entry> entries = new List<Entry>();

	public BattleLabelManager(Transform root)
	{
		this.root = root;
	}

	// frames: how long it shows; rise: whether it floats up; pause: it stays (at its end) until
	// DisablePause; hud: shown on the HUD layer rather than over the field; front: drawn above
	// the other labels.
	public void AddLabel(Label label, int frames, bool rise, bool pause, bool hud = false, bool front = false)
	{
		Add(label, frames, rise, pause, hud ? "Hud" : front ? "Front" : "Field");
	}

	public void AddLabel(Label label, int frames, LayerType layer)
	{
		Add(label, frames, true, false, layer.ToString());
	}

	void Add(Label label, int frames, bool rise, bool pause, string layer)
	{
		if (label.isUnique)
		{
			Entry old = entries.Find(e => e.label.isUnique && e.label.uniqueId == label.uniqueId && e.label.GetType() == label.GetType());
			if (old != null)
				Remove(old);
		}
		GameObject go = new GameObject("Label_" + layer);
		if (root)
			go.transform.parent = root;
		go.transform.localScale = Vector3.one * label.rootScale;
		Entry entry = new Entry();
		entry.label = label;
		entry.widget = go.AddComponent<UILabel>();
		entry.frames = Mathf.Max(1, frames);
		entry.rise = rise;
		entry.pause = pause;
		entries.Add(entry);
		Show(entry);
	}

	public void Update()
	{
		for (int i = entries.Count - 1; 0 <= i; --i)
		{
			Entry e = entries[i];
			if (e.frame < e.frames)
				e.frame++;
			else if (!e.pause)
			{
				Remove(e);
				continue;
			}
			Show(e);
		}
	}

	void Show(Entry e)
	{
		float t = (float)e.frame / e.frames;
		if (!e.widget)
			return;
		e.widget.text = e.label.GetText(t);
		Vector2 p = e.label.labelP;
		if (e.rise)
			p.y += e.label.toUp * t;
		e.widget.cachedTransform.localPosition = p;
	}

	void Remove(Entry e)
	{
		if (e.widget)
			Object.Destroy(e.widget.gameObject);
		entries.Remove(e);
	}

	// Labels held on the screen may now go.
	public void DisablePause()
	{
		foreach (Entry e in entries)
		{
			e.pause = false;
		}
	}

	// Counting numbers jump to their end value.
	public void SkipPhase()
	{
		foreach (Entry e in entries)
		{
			e.frame = Mathf.Max(e.frame, e.frames / 3);
			Show(e);
		}
	}
}
