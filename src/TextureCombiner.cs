using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Packs many same-sized images (contentsWidth x contentsHeight: stage banners, symbols, icons)
/// into square atlas textures, one material per atlas. A widget shows image id with the atlas's
/// material and the uv rect (GetUV(id), contents size times atlasInvWidth/Height).
/// </summary>
public class TextureCombiner
{
	public int contentsWidth;
	public int contentsHeight;
	public float atlasInvWidth;
	public float atlasInvHeight;

	private readonly int atlasSize;
	private readonly int columns;
	private readonly int perAtlas;
	private readonly List<Texture2D> atlases = new List<Texture2D>();
	private readonly List<Material> materials = new List<Material>();
	private readonly Dictionary<uint, int> slots = new Dictionary<uint, int>();

	public TextureCombiner(int contentsWidth, int contentsHeight, int atlasSize)
	{
		this.contentsWidth = contentsWidth;
		this.contentsHeight = contentsHeight;
		this.atlasSize = atlasSize;
		atlasInvWidth = 1f / atlasSize;
		atlasInvHeight = 1f / atlasSize;
		columns = Mathf.Max(1, atlasSize / contentsWidth);
		perAtlas = columns * Mathf.Max(1, atlasSize / contentsHeight);
	}

	// Copies the image into the next free place (an image of another size is cut or padded).
	public void SetTexture(uint imageId, Texture2D texture)
	{
		int slot;
		if (!slots.TryGetValue(imageId, out slot))
		{
			slot = slots.Count;
			slots[imageId] = slot;
		}
		if (slot / perAtlas >= atlases.Count)
		{
			Texture2D atlas = new Texture2D(atlasSize, atlasSize, TextureFormat.RGBA32, false);
			atlases.Add(atlas);
			materials.Add(ResourceManager.CreateMaterial(atlas));
		}
		Texture2D target = atlases[slot / perAtlas];
		Vector2 uv = GetUV(imageId);
		int x0 = (int)(uv.x * atlasSize);
		int y0 = (int)(uv.y * atlasSize);
		for (int y = 0; y < contentsHeight && y < texture.height; y++)
		{
			for (int x = 0; x < contentsWidth && x < texture.width; x++)
			{
				target.SetPixel(x0 + x, y0 + y, texture.GetPixel(x, y));
			}
		}
		target.Apply();
	}

	// The material of the atlas holding the image (null if the image was never set).
	public Material GetMaterial(uint imageId)
	{
		int slot;
		return slots.TryGetValue(imageId, out slot) && slot / perAtlas < materials.Count ? materials[slot / perAtlas] : null;
	}

	// Bottom-left corner of the image in its atlas, in uv units.
	public Vector2 GetUV(uint imageId)
	{
		int slot;
		if (!slots.TryGetValue(imageId, out slot))
		{
			return Vector2.zero;
		}
		int index = slot % perAtlas;
		return new Vector2(index % columns * contentsWidth * atlasInvWidth, index / columns * contentsHeight * atlasInvHeight);
	}
}
