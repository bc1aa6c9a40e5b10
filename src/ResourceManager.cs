using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object creation from prefabs, materials for textures, and the tables of textures loaded at run
/// time (help, description, achievement pictures). Data loading members are in ResourceManager.Data.cs.
/// </summary>
public partial class ResourceManager : SingleObject<ResourceManager>
{
	public enum ShaderFormat
	{
		RGBA,
		RGB,
	}

	// Run-time textures by file name.
	private Dictionary<string, Texture2D> helpTextures = new Dictionary<string, Texture2D>();
	private Dictionary<string, Texture2D> descriptionTextures = new Dictionary<string, Texture2D>();
	private Dictionary<string, Texture2D> achievementsTextures = new Dictionary<string, Texture2D>();

	// The atlas achievement character icons (256x256) are cut from.
	public TextureCombiner achievementsCharaIconCombiner = new TextureCombiner(256, 256, 2048);

	// The NGUI effect definitions by asset type, read from the effect data files.
	public MIROVIA.NGUI.Effect.Asset.List nguiEffects = new MIROVIA.NGUI.Effect.Asset.List();

	// Card picture placement by display and unit id; a unit without an entry is shown untrimmed.
	public Dictionary<TrimmingCardType, Dictionary<uint, DataCardTrimming>> cardTrimmings = new Dictionary<TrimmingCardType, Dictionary<uint, DataCardTrimming>>();

	public static GameObject CreateObject(GameObject prefab, Transform parent)
	{
		GameObject clone = UnityEngine.Object.Instantiate(prefab);
		clone.SetActive(true);
		clone.transform.SetParent(parent, false);
		clone.transform.localPosition = Vector3.zero;
		clone.transform.localScale = Vector3.one;
		if (parent != null)
		{
			clone.SetLayerRecursively(parent.gameObject.layer);
		}
		return clone;
	}

	// A clone of prefab under parent, as its T (added when the prefab lacks one).
	public static T CreateObject<T>(GameObject prefab, Transform parent) where T : Component
	{
		GameObject clone = CreateObject(prefab, parent);
		T component = clone.GetComponent<T>();
		return component != null ? component : clone.AddComponent<T>();
	}

	public static T CreateObject<T>(GameObject prefab, Transform parent, Vector3 localPosition) where T : Component
	{
		T component = CreateObject<T>(prefab, parent);
		component.transform.localPosition = localPosition;
		return component;
	}

	public static T CreateObject<T>(GameObject prefab, Transform parent, Vector3 localPosition, Vector3 localScale) where T : Component
	{
		T component = CreateObject<T>(prefab, parent, localPosition);
		component.transform.localScale = localScale;
		return component;
	}

	// A UI material showing tex (RGB: the texture's alpha is ignored).
	public static Material CreateMaterial(Texture tex, ShaderFormat format = ShaderFormat.RGBA)
	{
		Shader shader = Shader.Find(format == ShaderFormat.RGBA ? "Unlit/Transparent Colored" : "Unlit/Texture");
		Material material = new Material(shader);
		material.mainTexture = tex;
		return material;
	}

	public void SetHelpTexture(string name, Texture2D texture) { helpTextures[name] = texture; }
	public Texture2D GetHelpTexture(string name) { return Get(helpTextures, name); }
	public bool ContainsHelpTexture(string name) { return helpTextures.ContainsKey(name); }
	public void ClearHelpTextureList() { helpTextures.Clear(); }

	public void SetDescriptionTexture(string name, Texture2D texture) { descriptionTextures[name] = texture; }
	public Texture2D GetDescriptionTexture(string name) { return Get(descriptionTextures, name); }
	public bool ContainsDescriptionTexture(string name) { return descriptionTextures.ContainsKey(name); }
	public void ClearDescriptionTexture() { descriptionTextures.Clear(); }

	public void SetAchievementsTexture(string name, Texture2D texture) { achievementsTextures[name] = texture; }
	public Texture2D GetAchievementsTexture(string name) { return Get(achievementsTextures, name); }
	public bool ContainsAchievementsTexture(string name) { return achievementsTextures.ContainsKey(name); }
	public void ClearAchievementsTexture() { achievementsTextures.Clear(); }

	public DataCardTrimming GetCardTrimming(uint unitId, TrimmingCardType type)
	{
		Dictionary<uint, DataCardTrimming> table;
		DataCardTrimming trimming;
		if (cardTrimmings.TryGetValue(type, out table) && table.TryGetValue(unitId, out trimming))
		{
			return trimming;
		}
		return new DataCardTrimming();
	}

	private static Texture2D Get(Dictionary<string, Texture2D> table, string name)
	{
		Texture2D texture;
		return table.TryGetValue(name, out texture) ? texture : null;
	}
}
