/*
 * Draws a flickering textured line trail of up to 23 points on a TrailEffect mesh. Each point owns
 * two vertices: colors and uv sit at i*2 and i*2+1, with v set to 0 and 1. SetStartPosition must
 * run first; it picks where the texture cycle starts, puts every point on one position and hides
 * them all. Each UpdatePoint call then pushes a new head point and shifts the older points back.
 * EndRemove is called repeatedly to hide points from the tail until it returns true. Every call to
 * UpdatePoint or EndRemove also switches to the next texture in lineTextures.
 */
using System;
using UnityEngine;

public class ConnectLine : TrailEffect
{
	/// <summary>
	/// Number of live points. UpdatePoint raises it to at most limitPolygon, and EndRemove lowers
	/// it to 0.
	/// </summary>
	private int currentIndex;
	private int texIndex;
	private int texLen;
	private float lastWidth;
	/// <summary>
	/// Makes the first EndRemove after a start also hide the point just past currentIndex.
	/// </summary>
	private bool removeFirst = true;
	[SerializeField]
	private Texture2D[] lineTextures = new Texture2D[0];
	[Range(0f, 1f)]
	[SerializeField]
	private float randomAlpha = 0.8f;
	[Range(1f, 23f)]
	[SerializeField]
	private int limitPolygon = 23;
	/// <summary>
	/// -1 marks the ratio as not yet computed.
	/// </summary>
	private float _cachedTextureLengthToUV = -1f;
	private float _cachedWidthInv = 1f;

	private float cachedTextureLengthToUV
	{
		get
		{
			// Computed once from lineTextures[0], so at least one texture is needed; e.g. 128 wide
			// and 512 tall gives 4.
			if (this._cachedTextureLengthToUV < 0f)
			{
				this._cachedTextureLengthToUV = (float)this.lineTextures[0].height / (float)this.lineTextures[0].width;
			}
			return this._cachedTextureLengthToUV;
		}
	}

	private float cachedWidthInv
	{
		get
		{
			// lastWidth starts at 0, so the first read computes 1/startWidth. If startWidth is 0,
			// the values already match and the initial 1 is returned.
			if (this.lastWidth != this.startWidth)
			{
				this._cachedWidthInv = 1f / this.startWidth;
				this.lastWidth = this.startWidth;
			}
			return this._cachedWidthInv;
		}
	}

	protected override string shaderPath
	{
		get
		{
			return "NT/Custom/ParticleVtxColor";
		}
	}

	public void SetStartPosition(Vector2 position)
	{
		this.texLen = this.lineTextures.Length;
		// A random start keeps trails from all beginning on the same texture.
		this.texIndex = UnityEngine.Random.Range(0, this.texLen);
		this.Initialize(false);
		this.material.mainTextureOffset = new Vector2(UnityEngine.Random.value, 0f);
		this.SetTexture();
		this.currentIndex = 0;
		// All 23 slots are reset whatever limitPolygon is, so nothing from a previous trail stays
		// visible.
		for (int i = 0; i < 23; i++)
		{
			this.positions[i] = position;
			this.colors[i * 2].a = 0f;
			this.colors[i * 2 + 1].a = 0f;
			this.uv[i * 2] = new Vector2(0f, 0f);
			this.uv[i * 2 + 1] = new Vector2(0f, 1f);
		}
		this.removeFirst = true;
		base.CommitMesh();
	}

	public void UpdatePoint(Vector2 position)
	{
		this.Initialize(false);
		this.SetTexture();
		// Capped at limitPolygon, so points beyond it drop off the end of the shift.
		this.currentIndex = Mathf.Min(this.currentIndex + 1, this.limitPolygon);
		// The shift below copies these random alphas into slot 1 before the head is zeroed. With
		// randomAlpha 0.8, the alpha lies between 0.2 and 1.
		this.colors[0].a = 1f - UnityEngine.Random.value * this.randomAlpha;
		this.colors[1].a = 1f - UnityEngine.Random.value * this.randomAlpha;
		// Walks from the tail toward the head so each slot is read before it is overwritten.
		for (int i = this.currentIndex - 1; 0 < i; i--)
		{
			this.positions[i] = this.positions[i - 1];
			this.sizes[i] = this.sizes[i - 1];
			int dst = i * 2;
			int src = i * 2 - 2;
			this.uv[dst].x = this.uv[src].x;
			this.uv[dst + 1].x = this.uv[src + 1].x;
			this.colors[dst].a = this.colors[src].a;
			this.colors[dst + 1].a = this.colors[src + 1].a;
		}
		Vector2 delta = position - this.positions[0];
		this.positions[0] = position;
		// Random width offset between -10% and +10% of startWidth.
		this.sizes[0] = (UnityEngine.Random.value * 0.2f - 0.1f) * this.startWidth;
		// Keeps both ends of the strip transparent: the head pair and the pair at limitPolygon -
		// 1.
		this.colors[0].a = (this.colors[this.limitPolygon * 2 - 2].a = (this.colors[1].a = (this.colors[this.limitPolygon * 2 - 1].a = 0f)));
		// Advances texture u by the distance moved, in line widths. E.g. ratio 4, startWidth 0.5
		// and a move of 0.25 give 0.25 * 4 * 2 = 2.
		float x = delta.magnitude * this.cachedTextureLengthToUV * this.cachedWidthInv;
		this.uv[0].x += x;
		this.uv[1].x += x;
		this.TransformMesh(true);
		base.CommitColors();
		base.CommitUV();
		// Bounds are refreshed because positions changed.
		this.mesh.RecalculateBounds();
	}

	// 削除されていなければfalse
	public bool EndRemove()
	{
		// true means fully removed; callers keep calling until then.
		if (this.currentIndex <= 0)
		{
			return true;
		}
		this.SetTexture();
		if (this.removeFirst)
		{
			// Slot 23 does not exist, so this extra hide is skipped at full length.
			if (this.currentIndex < 23)
			{
				this.colors[this.currentIndex * 2].a = (this.colors[this.currentIndex * 2 + 1].a = 0f);
			}
			this.removeFirst = false;
		}
		this.currentIndex--;
		// Hides the pair at the new last index, shortening the visible trail by one point per
		// call.
		this.colors[this.currentIndex * 2].a = (this.colors[this.currentIndex * 2 + 1].a = 0f);
		base.CommitColors();
		return false;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		this.lineTextures = null;
	}

	private void SetTexture()
	{
		this.material.mainTexture = this.lineTextures[this.texIndex];
		this.texIndex++;
		// texLen is set only in SetStartPosition. Before that it is 0, so the index falls back to
		// 0 after every call.
		if (this.texLen <= this.texIndex)
		{
			this.texIndex = 0;
		}
	}

	public void FreeTexture()
	{
		// Only the assets are unloaded; the array entries are kept.
		for (int i = this.lineTextures.Length - 1; 0 <= i; i--)
		{
			Texture2D texture = this.lineTextures[i];
			if (texture)
			{
				Resources.UnloadAsset(texture);
			}
		}
	}
}
