// Stand-in for NGUI's widgets and panel (UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UITexture, UIAtlas, UIPanel, UIDrawCall).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }

	// The nearest UIRect above this one (widget or panel); its alpha multiplies ours.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}

	public virtual float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return p != null ? p.finalAlpha * alpha : alpha;
		}
	}

	// Anchors are not simulated: the layout stays where the code puts it.
	public virtual void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[HideInInspector][SerializeField] protected Color mColor = Color.white;
	[HideInInspector][SerializeField] protected Pivot mPivot = Pivot.Center;
	[HideInInspector][SerializeField] protected int mWidth = 100;
	[HideInInspector][SerializeField] protected int mHeight = 100;
	[HideInInspector][SerializeField] protected int mDepth;
	public bool autoResizeBoxCollider;
	public UIDrawCall.OnRenderCallback onRender;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public virtual Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { SetDimensions(value, mHeight); } }
	public int height { get { return mHeight; } set { SetDimensions(mWidth, value); } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }
	UIPanel mPanel;

	// The panel that draws this widget: the nearest one above it (that the scene has) unless the code attached another.
	public UIPanel panel
	{
		get
		{
			if (mPanel != null) return mPanel;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = (UIPanel)t.gameObject.GetComponentNoAdd(typeof(UIPanel));
				if (p != null) return p;
			}
			return null;
		}
		set { mPanel = value; }
	}
	public virtual Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }
	public virtual Material material { get { return null; } set { } }
	public virtual Vector4 border { get { return Vector4.zero; } set { } }

	// Corners in local space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy || finalAlpha < 0.001f) return false;
			UIPanel p = panel;
			return p == null || p.IsVisible(this);
		}
	}

	// Forgets the panel the code attached; the widget is drawn by the nearest panel above it again.
	public void RemoveFromPanel()
	{
		mPanel = null;
	}

	public virtual void SetDimensions(int w, int h)
	{
		mWidth = Mathf.Max(w, 2);
		mHeight = Mathf.Max(h, 2);
		if (autoResizeBoxCollider) ResizeCollider();
	}

	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector3[] c = localCorners;
		box.center = (c[0] + c[2]) * 0.5f;
		box.size = new Vector3(mWidth, mHeight, 0f);
	}

	/// <summary>
	/// Only the position is rounded in this stub, while NGUI's UIWidget.MakePixelPerfect also
	/// rounds the local scale's x and y and sets its z to 1.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
	}

	/// <summary>
	/// Not an NGUI member: gives the text only while isVisible holds, and null otherwise, so the
	/// StandInDump overrides report nothing for hidden widgets.
	/// </summary>
	protected string VisibleDump(string text)
	{
		return isVisible ? text : null;
	}
}

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[HideInInspector][SerializeField] protected Type mType = Type.Simple;
	[HideInInspector][SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
	[HideInInspector][SerializeField] protected float mFillAmount = 1f;
	[HideInInspector][SerializeField] protected bool mInvert;
	[HideInInspector][SerializeField] protected Flip mFlip = Flip.Nothing;

	public virtual Type type { get { return mType; } set { mType = value; } }
	public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
	public bool invert { get { return mInvert; } set { mInvert = value; } }
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

public class UISprite : UIBasicSprite
{
	[HideInInspector][SerializeField] UIAtlas mAtlas;
	[HideInInspector][SerializeField] string mSpriteName;
	UISpriteData mBlank;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }

	public override Vector4 border
	{
		get
		{
			UISpriteData sp = GetAtlasSprite();
			return sp != null ? new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop) : Vector4.zero;
		}
		set { }
	}

	// Without atlas data (no scene here sets one) the sprite still has a blank entry, as a blank atlas gives.
	public UISpriteData GetAtlasSprite()
	{
		if (mAtlas != null) return mAtlas.GetSprite(mSpriteName);
		if (string.IsNullOrEmpty(mSpriteName)) return null;
		if (mBlank == null || mBlank.name != mSpriteName) mBlank = new UISpriteData { name = mSpriteName };
		return mBlank;
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null && sp.width > 0 && sp.height > 0 && (mType == Type.Simple || mType == Type.Filled))
			SetDimensions(sp.width + sp.paddingLeft + sp.paddingRight, sp.height + sp.paddingTop + sp.paddingBottom);
	}

	/// <summary>
	/// Not an NGUI member: names the sprite as set, whether or not any atlas holds it.
	/// </summary>
	public override string StandInDump()
	{
		return VisibleDump("sprite: " + mSpriteName);
	}
}

public class UITexture : UIBasicSprite
{
	[HideInInspector][SerializeField] Texture mTexture;
	[HideInInspector][SerializeField] Material mMat;
	[HideInInspector][SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMat != null ? mMat.mainTexture : null); }
		set { mTexture = value; }
	}
	public override Material material { get { return mMat; } set { mMat = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = mainTexture;
		if (tex != null && tex.width > 0 && tex.height > 0)
			SetDimensions(Mathf.RoundToInt(tex.width * mRect.width), Mathf.RoundToInt(tex.height * mRect.height));
	}

	/// <summary>
	/// Not an NGUI member: gives null when neither the texture nor the material supplies one.
	/// </summary>
	public override string StandInDump()
	{
		Texture tex = mainTexture;
		return tex != null ? VisibleDump("texture: " + tex.name) : null;
	}
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeHeight, ResizeFreely }
	// This game's copy of NGUI: language of the shown text and the font family picked for it.
	public enum Language { Japanese, English }
	public enum LanguageFontType { Normal, Bold }

	[HideInInspector][SerializeField] Object mFont;
	[HideInInspector][SerializeField] string mText = "";
	[HideInInspector][SerializeField] int mFontSize = 16;
	[HideInInspector][SerializeField] FontStyle mFontStyle = FontStyle.Normal;
	[HideInInspector][SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[HideInInspector][SerializeField] bool mApplyGradient;
	[HideInInspector][SerializeField] Color mGradientTop = Color.white;
	[HideInInspector][SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	[HideInInspector][SerializeField] Effect mEffectStyle = Effect.None;
	[HideInInspector][SerializeField] Color mEffectColor = Color.black;
	[HideInInspector][SerializeField] Vector2 mEffectDistance = Vector2.one;
	[HideInInspector][SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[HideInInspector][SerializeField] int mSpacingX;
	[HideInInspector][SerializeField] int mSpacingY;
	[HideInInspector][SerializeField] int mMaxLineCount;
	[HideInInspector][SerializeField] bool mEncoding = true;
	Vector2 mPrinted;

	// Language id of the text to look up; empty when the code sets the text itself.
	public string languageID = "";
	[HideInInspector] public GameObject targetLanguage;
	public LanguageFontType LanguageFontTypeData;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			ProcessText();
		}
	}
	public Object ambigiousFont { get { return mFont; } set { mFont = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; ProcessText(); } }
	public FontStyle fontStyle { get { return mFontStyle; } set { mFontStyle = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }
	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }
	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }
	public int spacingX { get { return mSpacingX; } set { mSpacingX = value; ProcessText(); } }
	public int spacingY { get { return mSpacingY; } set { mSpacingY = value; ProcessText(); } }
	public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; } }
	public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
	public Vector2 printedSize { get { ProcessText(); return mPrinted; } }

	// No fonts load asynchronously here, so the language font is always in place.
	public bool isOnChangedLanguageFont() { return true; }

	// Lays the text out with a simple font model and resizes the label as its overflow asks.
	public void ProcessText()
	{
		bool free = mOverflow == Overflow.ResizeFreely;
		List<string> lines = NGUIText.WrapLines(mEncoding ? NGUIText.StripSymbols(mText) : mText, mFontSize, mSpacingX, free ? 0 : mWidth);
		float w = 0f;
		foreach (string l in lines) w = Mathf.Max(w, NGUIText.LineWidth(l, mFontSize, mSpacingX));
		mPrinted = new Vector2(w, lines.Count * mFontSize + Mathf.Max(lines.Count - 1, 0) * mSpacingY);
		if (free) { mWidth = Mathf.Max(2, Mathf.CeilToInt(mPrinted.x)); mHeight = Mathf.Max(2, Mathf.CeilToInt(mPrinted.y)); }
		else if (mOverflow == Overflow.ResizeHeight) mHeight = Mathf.Max(2, Mathf.CeilToInt(mPrinted.y));
	}

	public override void SetDimensions(int w, int h)
	{
		base.SetDimensions(w, h);
		ProcessText();
	}

	// True when the text fits the label's height; final gets the text with line breaks inserted.
	public bool Wrap(string text, out string final)
	{
		List<string> lines = NGUIText.WrapLines(text ?? "", mFontSize, mSpacingX, mOverflow == Overflow.ResizeFreely ? 0 : mWidth);
		final = string.Join("\n", lines);
		bool fits = mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight || lines.Count * (mFontSize + mSpacingY) - mSpacingY <= mHeight;
		return fits && (mMaxLineCount <= 0 || lines.Count <= mMaxLineCount);
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		ProcessText();
	}

	/// <summary>
	/// Not an NGUI member: with encoding on, symbols are stripped first, then carriage returns are
	/// dropped and line feeds are written as a literal \n, so the text stays on one line.
	/// </summary>
	public override string StandInDump()
	{
		return VisibleDump("label: " + (mEncoding ? NGUIText.StripSymbols(mText) : mText).Replace("\r", "").Replace("\n", "\\n"));
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int x, y, width, height;
	public int borderLeft, borderRight, borderTop, borderBottom;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
	[HideInInspector][SerializeField] Material material;
	[HideInInspector][SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public Material spriteMaterial { get { return material; } set { material = value; } }
	public Texture texture { get { return material != null ? material.mainTexture : null; } }
	public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value; } }

	// A blank atlas: every sprite asked for exists, with no size until data gives it one.
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		// Unlike NGUI, whose UIAtlas.GetSprite gives null for a name that is not in the list, this
		// stub adds a zero-sized entry to spriteList and returns it, so the list grows by one for
		// each new name asked for.
		UISpriteData sp = new UISpriteData { name = name };
		mSprites.Add(sp);
		return sp;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
	public delegate void OnRenderCallback(Material mat);
}

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public int sortingOrder;
	public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
	[HideInInspector][SerializeField] float mAlpha = 1f;
	[HideInInspector][SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[HideInInspector][SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[HideInInspector][SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
	[HideInInspector][SerializeField] int mDepth;
	[HideInInspector][SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
	public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }
	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	// Centre (x, y) and size (z, w) of the visible area in the panel's local space.
	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (mClipping == UIDrawCall.Clipping.None) return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
		}
	}

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	public void SetRect(float x, float y, float width, float height)
	{
		int w = Mathf.Max(2, (Mathf.FloorToInt(width + 0.5f) >> 1) << 1);
		int h = Mathf.Max(2, (Mathf.FloorToInt(height + 0.5f) >> 1) << 1);
		baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), w, h);
	}

	// A widget is visible when its rectangle overlaps the clip region (panels that do not clip show everything).
	public bool IsVisible(UIWidget w)
	{
		if (!hasClipping || w == null) return true;
		Vector4 cr = finalClipRegion;
		Vector3[] c = w.localCorners;
		Vector3 a = NGUIMath.ToAncestorSpace(w.transform, transform, c[0]), b = NGUIMath.ToAncestorSpace(w.transform, transform, c[2]);
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		return Mathf.Max(a.x, b.x) >= cr.x - hx && Mathf.Min(a.x, b.x) <= cr.x + hx && Mathf.Max(a.y, b.y) >= cr.y - hy && Mathf.Min(a.y, b.y) <= cr.y + hy;
	}

	/// <summary>
	/// Both do nothing in this stub, while NGUI's UIPanel sorts its widgets by depth and rebuilds
	/// its draw calls.
	/// </summary>
	public void SortWidgets() { }
	public void Refresh() { }
}
