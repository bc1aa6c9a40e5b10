using static GameBattle.GameUtility;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

using MIROVIA.NGUI.Effect.Resource;

namespace MIROVIA.NGUI.Effect
{
	public class NGUIEffectController : MonoBehaviour, IDiff<NGUIEffectController>
	{
		// overwrite the property of the default value
		public class DefaultProperty : IPropertyAdaptor
		{
			public string[] uvKeys { get { return gUVKeys; } }
			public int _SrcFactor { get { return gPropIDs[Property._SrcFactor]; } }
			public int _DstFactor { get { return gPropIDs[Property._DstFactor]; } }
			public int _UVTrans { get { return gPropIDs[Property._UVTrans]; } }
			public int _UVScroll { get { return gPropIDs[Property._UVScroll]; } }
			public int _Effect { get { return gPropIDs[Property._Effect]; } }
			public int _Blink { get { return gPropIDs[Property._Blink]; } }
			public int _Blend { get { return gPropIDs[Property._Blend]; } }
			public int _From { get { return gPropIDs[Property._From]; } }
			public int _Color1 { get { return gPropIDs[Property._Color1]; } }
			public int _Color2 { get { return gPropIDs[Property._Color2]; } }
			public int _Clip { get { return gPropIDs[Property._Clip]; } }
			public int _Border { get { return gPropIDs[Property._Border]; } }
			public int _Distortion { get { return gPropIDs[Property._Distortion]; } }
		}

		// effect parameter
		[Serializable]
		public class Parameter : CloneObject<Parameter>, IDiff<Parameter>
		{
			public Head head = new Head();
			// first blend
			public Blend blend1 = new Blend();
			// second blend
			public Blend blend2 = new Blend();
			// not mix
			public Blur blur = new Blur();
			// used external furthermore, the object of culling cannot share
			public Blend blend3 = new Blend();

			public void SetMaskProperty(Material mat, Texture2D mask)
			{
				mat.SetTexture(gPropIDs[Property._Mask], mask);
			}

			public void Disable(Material mat)
			{
				// Clears every keyword on the material, so any layer-specific keyword has to be
				// set again afterwards.
				mat.shaderKeywords = null;
			}

			public bool Diff(Parameter diff)
			{
				return	diff.head	.Diff(head)	||
						diff.blend1	.Diff(blend1)	||
						diff.blend2	.Diff(blend2)	||
						diff.blur	.Diff(blur)	||
						diff.blend3	.Diff(blend3);
			}
			protected override void DeepCopy(Parameter clone)
			{
				clone.head		= head.Clone;
				clone.blend1	= blend1.Clone;
				clone.blend2	= blend2.Clone;
				clone.blur		= blur.Clone;
				clone.blend3	= blend3.Clone;
			}
		}

		// entire information
		[Serializable]
		public class Head : CloneObject<Head>, IDiff<Head>
		{
			public int depth = 1;

			public bool Diff(Head diff)
			{
				return !(diff.depth == depth);
			}
			protected override void DeepCopy(Head clone)
			{
			}
		}

		// UV scrolling
		[Serializable]
		public class Scroll : CloneObject<Scroll>, IDiff<Scroll>
		{
			/// <summary>
			/// Shared by every Scroll, so all effects animate on one clock, set once per frame from
			/// LateUpdate.
			/// </summary>
			private static float gCurrentT = 0f;
			private float	timeStamp	= 0f;			// in order to random effect
			private float	random	= 0f;	// in order to random effect

			public UVScroll type = UVScroll.Linear;
			public float	scalar	= 0f;
			public float	offset	= 0f;
			public float	span	= 0f;
			public bool		on		= true;

			public Scroll() {}

			private float GetTime()
			{
				return offset + gCurrentT * scalar;
			}

			// keep only the fractional part
			private static float Wrap(float t)
			{
				// Keeps the fractional part and handles negatives, so -0.25 becomes 0.75 and 1.3
				// becomes 0.3.
				return t - Mathf.Floor(t);
			}

			public static void	UpdateTime(float time)
			{
				gCurrentT = time;
			}

			public float value
			{
				get
				{
					if(!on)
					{
						return 0f;
					}
					switch(type)
					{
					case UVScroll.Linear:
						break;
					case UVScroll.Sin:
						// Maps -1..1 to 0..1, one full cycle per unit of GetTime().
						return Mathf.Sin(GetTime() * Mathf.PI * 2.0f) * 0.5f + 0.5f; 
					case UVScroll.Cos:
						return Mathf.Cos(GetTime() * Mathf.PI * 2.0f) * 0.5f + 0.5f; 
					case UVScroll.SinArea:
						// Swings around offset by up to span/2, so offset 0.5 and span 0.2 range
						// over 0.4 to 0.6, then wrap into 0 to 1.
						return Wrap(offset + Mathf.Sin(gCurrentT * scalar * Mathf.PI * 2.0f) * span * 0.5f);
					case UVScroll.CosArea:
						return Wrap(offset + Mathf.Cos(gCurrentT * scalar * Mathf.PI * 2.0f) * span * 0.5f);
					case UVScroll.Random:
						// A new random value is drawn only after more than span seconds have
						// passed. With span 0, a new value is drawn every time the shared time
						// moves.
						if(span < Mathf.Abs(timeStamp - gCurrentT))
						{
							timeStamp 	= gCurrentT;
							random 		= offset + UnityEngine.Random.value * scalar;
						}
						return Wrap(random);
					}
					return Wrap(GetTime());
				}
			}

			public bool Diff(Scroll diff)
			{
				return	diff.on		!= on		||
						diff.type	!= type		||
						diff.scalar	!= scalar	||
						diff.offset	!= offset	||
						diff.span	!= span;
			}

			public void Reset()
			{
				type 	= UVScroll.Linear;
				on 		= true;
				scalar 	= 0.0f;
				offset 	= 0.0f;
				span 	= 0.0f;
			}
		}

		// status of effect
		[Serializable]
		public abstract class Status<T> : CloneObject<T>, IDiff<T> where T : Status<T>
		{
			/// <summary>
			/// All statuses read shader IDs through the shared default adaptor, which indexes
			/// gPropIDs, so SetupPropertyID must have run first.
			/// </summary>
			protected IPropertyAdaptor prop = gDefaultProperty;

			public bool 	on 		= false;
			public Scroll	blink 	= new Scroll();		// flicker
			public Scroll	u 		= new Scroll(); 	// U scroll
			public Scroll	v 		= new Scroll(); 	// V scroll
			public float	rotate 	= 0f;				// rotate
			public UVType 	type 	= UVType.Default;
			public SerializeVector4	trans = new Vector4(1.0f, 1.0f, 0.0f, 0.0f);
			public SerializeVector4	clip  = new Vector4(1.0f, 1.0f, 0.0f, 0.0f);
			public bool 			onBorder = false;
			public SerializeVector4	border	= new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
			public Vector3 position { get { return new Vector3(efTrans.x, efTrans.y, 0.0f); } }
			public Vector3 scaling { get { return new Vector3(efTrans.z, efTrans.w, 1.0f); } }
			public SerializeVector4	efTrans = new Vector4(0.0f, 0.0f, 1.0f, 1.0f);

			private Vector4 getUV
			{
				get
				{
					if(type == UVType.Rotate)
					{
						// In Rotate mode u.value is a fraction of a full turn and is sent as sin
						// and cos, so 0.25 gives (1, 0).
						float rad = u.value * Mathf.PI * 2.0f;
						return new Vector4(0.0f, 0.0f, Mathf.Sin(rad), Mathf.Cos(rad));
					}
					if(type == UVType.Animation)
					{
						// Picks a cell of a sprite sheet with w columns and h rows. u.value from 0
						// to 1 is spread over trans.y frames. Rows start at 1 and are negated, so
						// V counts down from the top. For example, 8 frames, w=4, h=2 and u=0.25
						// gives a=2, x=2, y=1, so the offset is (0.5, -0.5). trans.z and trans.w
						// must be at least 1, because they are integer divisors.
						int a = (int)(u.value * trans.y);
						int w = (int)trans.z;
						int h = (int)trans.w;
						int x = a % w;
						int y = (a / w + 1) % h;
						return new Vector4((float)x / w, (float)-y / h, 0f, 1f);
					}
					return new Vector4(u.value, v.value, 0.0f, 1.0f);
				}
			}

			private Vector4 getTrans
			{
				get
				{
					if(type == UVType.Animation)
					{
						// In Animation mode the scale becomes one cell (1/w, 1/h), and the last
						// two slots carry v.offset and v.scalar instead of a translation.
						return new Vector4(1f / (int)trans.z, 1f / (int)trans.w, v.offset, v.scalar);
					}
					else
					{
						return trans;
					}
				}
			}

			// When initializing the material called from UI and when changing
			public void SetKeyword(Material mat)
			{
				// other processing
				SetExKeyword(mat);
				// when invaild the effect
				if(on)
				{
					// Polar selects the second UV keyword. Every other type selects the first.
					mat.EnableKeyword(prop.uvKeys[(int)type == (int)UVType.Polar ? 1 : 0]);
				}
			}

			// update the value of material, UI from the next frame
			public void SetProperty(Material mat, Texture2D effect, bool enabled)
			{
				// other processing
				SetExKeyword(mat);
				// when invaild the effect
				if(!(on && enabled))
				{
					return;
				}
				// the same as TextureTransform
				mat.SetVector(prop._UVTrans, getTrans);
				// the same as TextureClip
				mat.SetVector(prop._Clip, clip);
				// UI Border effect
				mat.SetVector(prop._Border, onBorder ? border.BorderToTrans() : TransIdentity);
				// when type is Linear
				mat.SetVector(prop._UVScroll, getUV);
				// texture
				mat.SetTexture(prop._Effect, effect ? effect : Texture2D.whiteTexture);
				// when Blink Effect
				mat.SetFloat(prop._Blink, blink.value);
				// process for each type
				SetExProperty(mat);
			}

			// handling of extension information
			protected abstract void SetExProperty(Material mat);
			// handling of extension information
			protected abstract void SetExKeyword(Material mat);
			// confirmation of the difference
			public virtual bool Diff(T diff)
			{
				return	diff.on		!= on			||
						diff.rotate	!= rotate		||
						diff.onBorder != onBorder	||
						diff.blink	.Diff(blink)	||
						diff.u	.Diff(u)		||
						diff.v	.Diff(v)		||
						diff.type	!= type			||
						diff.trans	.Diff(trans)	||
						diff.clip	.Diff(clip)	||
						diff.border	.Diff(border)	||
						diff.efTrans.Diff(efTrans);
			}

			// cloning
			protected override void DeepCopy(T clone)
			{
				clone.trans	= trans.Clone;
				clone.clip	= clip.Clone;
				clone.border	= border.Clone;
				clone.blink	= blink.Clone;
				clone.u	= u.Clone;
				clone.v	= v.Clone;
				clone.efTrans	= efTrans.Clone;
			}
		}

		// status of blend
		[Serializable]
		public class Blend : Status<Blend>
		{
			public BlendType blend = BlendType.Mix;
			public SerializeColor color1 = Color.white;
			public SerializeColor color2 = Color.clear;

			private void SetBlendV4(Material mat, UnityEngine.Rendering.BlendMode src, UnityEngine.Rendering.BlendMode dst, float from, float blend)
			{
				mat.SetInt(prop._DstFactor, (int)dst);
				mat.SetInt(prop._SrcFactor, (int)src);
				mat.SetFloat(prop._Blend, blend);
				mat.SetFloat(prop._From, from);
			}

			private void SetBlend(Material mat)
			{
				// With the layer off, Zero/One leaves whatever is already drawn unchanged.
				if(!on)
				{
					mat.SetInt(prop._SrcFactor, (int)UnityEngine.Rendering.BlendMode.Zero);
					mat.SetInt(prop._DstFactor, (int)UnityEngine.Rendering.BlendMode.One);
					return;
				}
				switch(blend)
				{
				case BlendType.Add:
					SetBlendV4(mat, UnityEngine.Rendering.BlendMode.SrcAlpha, UnityEngine.Rendering.BlendMode.One, 0f, 0f);
					break;
				case BlendType.Mul:
					SetBlendV4(mat, UnityEngine.Rendering.BlendMode.Zero, UnityEngine.Rendering.BlendMode.SrcColor, 1f, 1f);
					break;
				case BlendType.Sub:
					SetBlendV4(mat, UnityEngine.Rendering.BlendMode.Zero, UnityEngine.Rendering.BlendMode.OneMinusSrcColor, 0f, 1f);
					break;
				default:
					SetBlendV4(mat, UnityEngine.Rendering.BlendMode.SrcAlpha, UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha, 0f, 0f);
					break;
				}
			}

			protected override void SetExProperty(Material mat)
			{
				mat.SetColor(prop._Color1, color1);
				mat.SetColor(prop._Color2, color2);
			}

			protected override void SetExKeyword(Material mat)
			{
				SetBlend(mat);
			}

			public override bool Diff(Blend diff)
			{
				return	base.Diff(diff)					||
						diff.blend	!= blend			||
						diff.color1	.Diff(color1)	||
						diff.color2	.Diff(color2);
			}

			protected override void DeepCopy(Blend clone)
			{
				base.DeepCopy(clone);
				clone.color1 = color1.Clone;
				clone.color2 = color2.Clone;
			}
		}

		// status of blur
		[Serializable]
		public class Blur : Status<Blur>
		{
			public float from = 1f;
		    public float to = 0f;
			public PostType post = PostType.None;
			public SerializeVector2 distortion = Vector2.zero;

			public override bool Diff(Blur diff)
			{
				return	base.Diff(diff)					||
						diff.from	!= from	||
						diff.to!= to			||
						diff.post	!= post	||
						diff.distortion.Diff(distortion);
			}

			protected override void SetExProperty(Material mat)
			{
				mat.SetVector(prop._Distortion, new Vector4(distortion.x, distortion.y, from, to));
			}
			protected override void SetExKeyword(Material mat)
			{
				for(int i = 0; i < gPostKeys.Length; i++)
				{
					// A post value of i+1 enables key i and disables the rest. Any other value, or
					// an effect that is off, disables all of them.
					if(on && i + 1 == (int)post)
					{
						mat.EnableKeyword(gPostKeys[i]);
					}else
					{
						mat.DisableKeyword(gPostKeys[i]);
					}
				}
			}

			protected override void DeepCopy(Blur clone)
			{
				base.DeepCopy(clone);
				clone.distortion = distortion.Clone;
			}
		}

		#region private method

		// swtich of hash key from name of enumeration
		private class PropertyHash : IEqualityComparer<Property>
		{
			public bool Equals(Property x, Property y)
			{
				return x == y;
			}
			public int GetHashCode(Property obj)
			{
				return (int)obj;
			}
		}

		// management of the texture of the effect
		private class EffectSprite
		{
			private NGUIEffectController owner = null;
			public UIWidget		target	{ get; private set; }
			public UITexture	blend1	{ get; private set; }	// blend 1
			public UITexture	blend2	{ get; private set; }	// blend 2
			public UITexture	blur	{ get; private set; }	// black light
			public UITexture	blend3	{ get; private set; }	// blend 3

			public EffectSprite(NGUIEffectController owner, UIWidget target, UITexture blend1, UITexture blend2, UITexture blur, UITexture blend3)
			{
				this.owner	= owner;
				this.target	= target;
				this.blend1	= blend1;
				this.blend2	= blend2;
				this.blur	= blur;
				this.blend3	= blend3;
			}

			// return the textures to the pool
			public void Release()
			{
				owner.Pool(blend1);
				owner.Pool(blend2);
				owner.Pool(blur);
				owner.Pool(blend3);
				target = null;
				blend1 = blend2 = blur = blend3 = null;
			}

			// check whether everything needed for the update still exists
			public bool IsUpdate()
			{
				// Relies on Unity's object bool conversion, so destroyed textures or a destroyed
				// target count as missing.
				return	blend1	&&
						blend2	&&
						blur	&&
						blend3	&&
						target	&&
						owner	&&
						owner.param != null;
			}
			
			// management of UI when target is valid
			public bool Update()
			{
				if(!IsUpdate())
				{
					return false;
				}
				Parameter param = owner.param;
				gEnabled = IsEnabledTarget();
				// Each target gets a block of four consecutive depths, one per overlay layer,
				// starting above the widget. For example, target depth 10 with head depth 1 gives
				// 14, 15, 16 and 17. Multiplying by 4 keeps the blocks for different head depths
				// from overlapping.
				gDepth = target.depth + param.head.depth * 4;
				UpdateUI(blend1, param, owner.accessB1);
				UpdateUI(blend2, param, owner.accessB2);
				UpdateUI(blur,	 param, owner.accessBL);
				UpdateUI(blend3, param, owner.accessB3);
				// update
				return true;
			}

			void UpdateUI<T>(UIWidget widget, Parameter param, ParamAccessor<T> accessor) where T : Status<T>
			{
				Status<T> s = accessor.GetStatus(param);
				// A layer shows only when the whole effect is valid and this layer is on. The
				// transform is placed first because IsOnWidget reads its world position and scale.
				bool nowEnabled = gEnabled && s.on;
				if(nowEnabled)
				{
					widget.cachedTransform.localPosition	= s.position;
					widget.cachedTransform.localScale		= s.scaling;
					nowEnabled &= IsOnWidget(widget);
				}
				// Assigned only on change, so the widget is not marked dirty every frame.
				if(widget.enabled != nowEnabled)
				{
					widget.enabled = nowEnabled;
				}
				if(nowEnabled)
				{
					widget.cachedGameObject.layer	= target.cachedGameObject.layer;
					widget.width	= gWidth;
					widget.height	= gHeight;
					widget.depth	= gDepth;
					accessor.SetRotate(widget);
				}
				// Advanced even when the layer is hidden, so every layer keeps the same depth slot
				// whether its neighbours are on or off.
				gDepth++;
			}

			// check whether valid effect
			bool IsEnabledTarget()
			{
				// The target must be enabled, have a texture, and be more opaque than
				// blendAlphaLimit (0.8). Otherwise all four layers hide.
				return	owner.enabled			&&
						target.enabled			&&
						target.mainTexture		&&
						owner.blendAlphaLimit	<	target.finalAlpha;
			}

			// check whether texture in range
			bool IsOnWidget(UIWidget widget)
			{
				Vector3 scale = widget.cachedTransform.lossyScale;
				Vector3 pos = widget.cachedTransform.position;
				// Hidden when the layer's world position lies further from the origin than the
				// screen half-extent plus the layer's own scaled size.
				return	Mathf.Abs(pos.x) - Mathf.Abs(scale.x * gWidth ) < gAspectW &&
						Mathf.Abs(pos.y) - Mathf.Abs(scale.y * gHeight) < gAspectH;
			}

			/// <summary>
			/// These are shared by every controller and only hold meaning during a single Update
			/// call, which sets them before the four UpdateUI calls.
			/// </summary>
			static bool gEnabled = false;
			static int gDepth  = 0;

		}

		// accessor class for each parameter
		private abstract class ParamAccessor<T> where T : Status<T>
		{
			// callback of the rendering done
			protected UIDrawCall.OnRenderCallback callback = null;
			// owner class
			protected NGUIEffectController owner = null;
			// parameter
			private Parameter param = null;
			private Material mat = null;
			// cache list
			private List<UITexture> cache = new List<UITexture>();
			// pre-rotation
			private Quaternion cachedRotate = Quaternion.identity;
			// shader pass
			protected abstract string shaderPath { get; }
			
			// the pointer of the status is acquired
			public abstract T GetStatus(Parameter param);

			// initialization
			public void Setup(NGUIEffectController owner, UIDrawCall.OnRenderCallback callback)
			{
				// initialization
				this.owner = owner;
				this.callback = callback;
			}

			// set rotation value
			public void SetRotate(UIWidget widget)
			{
				widget.cachedTransform.localRotation = cachedRotate;
			}

			// set rotation value
			public void UpdateRotate()
			{
				// The angle is negated around Z, so a positive rotate value turns the overlay the
				// opposite way from Unity's default direction.
				cachedRotate = Quaternion.AngleAxis(-GetStatus(param).rotate, Vector3.forward);
			}

			// release of manufactured material
			public void Release()
			{
				if(mat != null)
				{
					Destroy(mat);
				}
				mat = null;
			}

			// material to match the current parameters is generated
			private Material GetMaterial()
			{
				// when material is valid
				if(mat)
				{
					return mat;
				}
				// generation of the material
				mat = new Material(Shader.Find(shaderPath));
				// The material is created once per accessor and shared by all of this controller's
				// textures for that layer. DontSave keeps it out of saved scenes and assets.
				mat.mainTexture = Texture2D.whiteTexture;
				mat.hideFlags = HideFlags.DontSave;
				mat.shaderKeywords = null;
				T s = GetStatus(param);
				// settings of the parameter to update from the next frame
				s.SetKeyword(mat);
				// mat returned
				return mat;
			}

			// whether there is a parameter
			public bool IsProperty()
			{
				return param != null;
			}

			// settings of parameter
			public void SetProperty(Parameter param)
			{
				// parameter stored
				this.param = param;
				UpdateRotate();
				// material manufactured
				Material mat = GetMaterial();
				// parameter handed over to syou manage
				foreach(UITexture texture in cache)
				{
					if(!texture)
					{
						continue;
					}
					texture.onRender = callback;
					texture.material = mat;
					texture.cachedGameObject.SetActive(true);
				}
				cache.Clear();
			}

			// texture obtained
			public UITexture GetTexture(UIWidget parent)
			{
				if(!parent)
				{
					return null;
				}
				UITexture texture = owner.GetUITexture(parent, shaderPath);
				// Textures requested before any parameter is set are kept inactive in the cache.
				// SetProperty later gives them a material and activates them.
				if(param == null)
				{
					// cached
					cache.Add(texture);
					// catch up to change in case of acquiring the material is not on
					texture.cachedGameObject.SetActive(false);
				}else
				{
					// assign material
					texture.onRender = callback;
					texture.material = GetMaterial();
					texture.cachedGameObject.SetActive(true);
				}
				return texture;
			}

			// remove to cache
			public void RemoveCache(UITexture effect)
			{
				int index = cache.IndexOf(effect);
				if(0 <= index)
				{
					cache.RemoveAt(index);
				}
			}
		}

		// first blend
		private class Blend1Accessor : ParamAccessor<Blend>
		{
			protected override string shaderPath { get { return "NT/NGUI/CustomEffectR"; } }

			public override Blend GetStatus(Parameter param)
			{
				return param.blend1;
			}
		}

		// second blend
		private class Blend2Accessor : ParamAccessor<Blend>
		{
			protected override string shaderPath { get { return "NT/NGUI/CustomEffectG"; } }

			public override Blend GetStatus(Parameter param)
			{
				return param.blend2;
			}
		}

		// blur
		private class BlurAccessor : ParamAccessor<Blur>
		{
			protected override string shaderPath { get { return "NT/NGUI/CustomBlur"; } }

			public override Blur GetStatus(Parameter param)
			{
				return param.blur;
			}
		}

		// third blend
		private class Blend3Accessor : ParamAccessor<Blend>
		{
			protected override string shaderPath { get { return "NT/NGUI/CustomEffectA"; } }

			public override Blend GetStatus(Parameter param)
			{
				return param.blend3;
			}
		}

		#endregion

		#region Behaviour method

		// Task of object initialization
		void Awake()
		{
			// dictionary creation
			SetupPropertyID();

			// creation of the interface
			accessB1.Setup(this, OnSetNGUIBlend1Status);
			accessB2.Setup(this, OnSetNGUIBlend2Status);
			accessBL.Setup(this, OnSetNGUIBlurStatus);
			accessB3.Setup(this, OnSetNGUIBlend3Status);
		}

		// explosion process of the object
		void OnDestroy()
		{
			// necessary when there is a need to record the material
			if(rMng)
			{
				// The manager is given the textures to release only when one was attached through
				// AttachResourceManager.
				rMng.Release(
					mask,
					blend1,
					blend2,
					blur,
					blend3
				);
			}
			// release of the effect
			foreach(EffectSprite s in spriteList)
			{
				s.Release();
			}
			spriteList.Clear();
			// Pooled textures are children of this object and are destroyed explicitly along with
			// it.
			foreach(UITexture texture in effectPool)
			{
				if(texture)
				{
					Destroy(texture.cachedGameObject);
				}
			}
			effectPool.Clear();
			// release of the material
			accessB1.Release();
			accessB2.Release();
			accessBL.Release();
			accessB3.Release();
		}

		// allocation process of the object
		void LateUpdate()
		{
			// current size update
			UpdateMaskSize();
			// check whether game screen was changed
			UpdateScreenAspect();
			// update management items in lateUpdate
			for(int i = spriteList.Count - 1; 0 <= i; i--)
			{
				if(spriteList[i].Update())
				{
					continue;
				}
				spriteList[i].Release();
				spriteList.RemoveAt(i);
			}
			// when calling Update, it is lateUpdate in order to wait
			if(spriteList.Any())
			{
				Scroll.UpdateTime(Time.realtimeSinceStartup);
			}
		}

		#endregion

		#region public method

		// regarding changes in the screen, to obtain new aspect ratio
		private void UpdateScreenAspect()
		{
			// Recomputed only when the screen size changes. The values are static, so all
			// controllers share them.
			if(gScreenW != Screen.width || gScreenH != Screen.height)
			{
				gScreenW = Screen.width;
				gScreenH = Screen.height;
				// to determine the coordinates of the display frame
				gAspectW = Mathf.Min((float)gScreenW / (float)gScreenH, 1.0f) * 0.5f;
				gAspectH = Mathf.Min((float)gScreenH / (float)gScreenW, 1.0f) * 0.5f;
			}
		}

		// all new effects per UI
		public UITexture[] SetEffect(UIWidget widget)
		{
			// target management
			if(!widget)
			{
				return null;
			}
			// check whether Initialization
			SetupPropertyID();

			// Only one EffectSprite exists per widget. Calling this again for the same widget
			// returns its existing four textures.
			EffectSprite s = spriteList.Find(e => e.target == widget);
			if(s == null)
			{
				UITexture blend1		= accessB1.GetTexture(widget);	// blend 1
				UITexture blend2		= accessB2.GetTexture(widget);	// blend 2
				UITexture blur			= accessBL.GetTexture(widget);	// blur
				UITexture blend3		= accessB3.GetTexture(widget);	// culling
				s = new EffectSprite(this, widget, blend1, blend2, blur, blend3);
				spriteList.Add(s);
			}
			return new UITexture[]{ s.blend1, s.blend2, s.blur, s.blend3 };
		}

		// remove the effect per UI
		public bool RemoveEffect(UIWidget widget)
		{
			// target management
			if(!widget)
			{
				return false;
			}
			int idx = spriteList.FindIndex(i => i.target == widget);
			if(idx < 0)
			{
				return false;
			}
			// to release the object
			spriteList[idx].Release();
			spriteList.RemoveAt(idx);
			return true;
		}

		// when the target does not exist, delete the object
		public bool	UnusedFree()
		{
			// when it is in use even one, it returns false
			if(spriteList.Any(s => s.IsUpdate()))
			{
				return false;
			}
			// destroy the object if not being used
			Destroy(gameObject);
			return true;
		}

		// settings of the texture of effects
		public void	SetTexture(Texture2D mask, Texture2D blend1, Texture2D blend2, Texture2D blur, Texture2D blend3)
		{
			// non-validity is allowed
			this.mask	= mask;
			// White is substituted only when the layer is on and no texture was given. A layer
			// that is off keeps the given value, including null.
			this.blend1	= blend1 || !param.blend1.on	? blend1	: Texture2D.whiteTexture;
			this.blend2	= blend2 || !param.blend2.on	? blend2	: Texture2D.whiteTexture;
			this.blur	= blur	 || !param.blur.on		? blur		: Texture2D.whiteTexture;
			this.blend3	= blend3 || !param.blend3.on	? blend3	: Texture2D.whiteTexture;
			// I am using the mask as a reference when determining the size
			UpdateMaskSize();
		}

		// I am using the mask as a reference when determining the size
		private void UpdateMaskSize()
		{
			// Without a mask, overlays fall back to a size of 2x2.
			gWidth	= !mask ? 2 : mask.width;
			gHeight = !mask ? 2 : mask.height;
		}


		// addition of the manager, you can answer if you want to record the material
		public void AttachResourceManager()
		{
			if(!NGUIEffectResourceManager.isInstance)
			{
				return;
			}
			// manager
			rMng = NGUIEffectResourceManager.instance;
		}

		// assignment of parameters
		public void	SetProperty(Parameter param)
		{
			// set param
			this.param = param;
			// Each accessor stores the parameter, builds its material if needed and activates its
			// cached textures, so the parameter must be set before layers become visible.
			accessB1.SetProperty(param);
			accessB2.SetProperty(param);
			accessBL.SetProperty(param);
			accessB3.SetProperty(param);
		}

		#endregion

		#region private method

		// cloning of the UI
		private UITexture GetUITexture(UIWidget widget, string efName)
		{
			// in the case of up to the stack effect, reuse
			UITexture texture = effectPool.Any() ? effectPool.Dequeue() : new GameObject(string.Empty, typeof(UITexture)).GetComponent<UITexture>();
			texture.name = efName;
			texture.cachedTransform.parent = widget.cachedTransform;
			texture.cachedTransform.localPosition	= Vector3.zero;
			texture.cachedTransform.localScale		= Vector3.one;
			texture.cachedTransform.localRotation	= Quaternion.identity;
			texture.width = widget.width;
			texture.height = widget.height;
			return texture;
		}

		// Effect of pool
		private void Pool(UITexture effect)
		{
			if(!effect)
			{
				return;
			}
			// stock in the pool to deactivate
			effect.cachedTransform.parent = transform;
			// Re-parented under the controller and detached from its panel before deactivation, so
			// no draw call keeps referring to it.
			effect.RemoveFromPanel();
			effect.onRender = null;
			effect.material = null;
			effect.cachedGameObject.SetActive(false);
			// Taken out of every accessor's cache, so a later SetProperty cannot reactivate a
			// texture that sits in the pool.
			accessB1.RemoveCache(effect);
			accessB2.RemoveCache(effect);
			accessBL.RemoveCache(effect);
			accessB3.RemoveCache(effect);
			effectPool.Enqueue(effect);
		}
		#endregion

		public static void SetupPropertyID()
		{
			// performing once only
			if(gPropIDs != null)
			{
				return;
			}
			// make a dictionary
			gPropIDs = new Dictionary<Property, int>(new PropertyHash());
			string[] names = Enum.GetNames(typeof(Property));
			for(int i = 0; i < names.Length; i++)
			{
				// Casting the index relies on the Property values being 0..n-1 in declaration
				// order.
				gPropIDs.Add((Property)i, Shader.PropertyToID(names[i]));
			}
		}

		private void OnSetNGUIBlend1Status(Material mat)
		{
			OnSetNGUIRenderStatus(mat, param.blend1, blend1);
		}

		private void OnSetNGUIBlend2Status(Material mat)
		{
			OnSetNGUIRenderStatus(mat, param.blend2, blend2);
		}

		private void OnSetNGUIBlurStatus(Material mat)
		{
			OnSetNGUIRenderStatus(mat, param.blur, blur);
		}

		private void OnSetNGUIBlend3Status(Material mat)
		{
			OnSetNGUIRenderStatus(mat, param.blend3, blend3);
		}

		// check whether there is a need to update
		void OnSetNGUIRenderStatus<T>(Material mat, T status, Texture2D effect) where T : Status<T>
		{
			// not have parameter
			if(param == null || mat == null)
			{
				return;
			}
			param.SetMaskProperty(mat, mask);
			// Here enabled is the controller's own enabled flag. When it is off, only the keywords
			// and blend factors are refreshed.
			status.SetProperty(mat, effect, enabled);
		}

		// determination or to that the coat
		public bool Diff(NGUIEffectController diff)
		{
			return	diff.mask		!= mask		||
					diff.blend1	!= blend1	||
					diff.blend2	!= blend2	||
					diff.blur		!= blur		||
					diff.blend3	!= blend3	||
					diff.param	.Diff(param);
		}
		// default parameter is stored in the dictionary of a default
		private static readonly DefaultProperty gDefaultProperty = new DefaultProperty();
		/// <summary>
		/// Scale 1 and offset 0. Sent as the border when onBorder is off.
		/// </summary>
		private static readonly Vector4 TransIdentity = new Vector4(1.0f, 1.0f, 0.0f, 0.0f);
		private static readonly string[] gUVKeys = new string[] { "UV_NORMAL", "UV_POLAR" };
		private static readonly string[] gPostKeys = new string[] { "SEPIA", "MONOCHROME" };
		private static Dictionary<Property, int> gPropIDs = null;
	
		// effect parameter
		[SerializeField]
		private Parameter param = new Parameter();
		// texture of Effect
		[SerializeField]
		private Texture2D mask;
		[SerializeField]
		private Texture2D blend1;
		[SerializeField]
		private Texture2D blend2;
		[SerializeField]
		private Texture2D blur;
		[SerializeField]
		private Texture2D blend3;
		// alpha the target must exceed for the effect to show
		private float blendAlphaLimit = 0.8f;
		// effect sprite
		private List<EffectSprite> spriteList = new List<EffectSprite>();
		// accessor
		private Blend1Accessor accessB1 = new Blend1Accessor();
		private Blend2Accessor accessB2 = new Blend2Accessor();
		private BlurAccessor accessBL = new BlurAccessor();
		private Blend3Accessor accessB3 = new Blend3Accessor();
		// it is based on screen start
		private static float gAspectW = 0f;
		private static float gAspectH = 0f;
		private static int gScreenW = 0;
		private static int gScreenH = 0;
		// I am going shown with reference to the mask
		private static int gWidth = 0;
		private static int gHeight = 0;
		// pool wheel
		private Queue<UITexture> effectPool = new Queue<UITexture>();
		// management of the resource
		private NGUIEffectResourceManager rMng = null;
	}
}
