/*
 * Creates NGUI effect controllers on demand and loads the textures they need, sharing each texture
 * among all effects that request it. GetEffect looks up an effect's Data in the ResourceManager's
 * lists, creates a controller at once and starts LoadEffectAsync, which asks Load for the mask and
 * four blend textures. Load starts at most one LoaderTask per file in the mask or blend cache, and
 * later requests for the same file join that task. Textures are reference-counted through
 * RefTexture and are unloaded when Release brings the count to zero or when the manager is
 * destroyed.
 */
namespace MIROVIA.NGUI.Effect.Resource {
	using UnityEngine;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;
	using System.IO;
	using System;
	using Asset;
	using Import;
	using AssetBundleResource;

	public class NGUIEffectResourceManager : SingleObject<NGUIEffectResourceManager> {
		/// <summary>
		/// Bit flags, one per texture slot; Complete is 31, the OR of all five bits, and
		/// LoadEffectAsync waits for it.
		/// </summary>
		private enum LoadResult {
			Setup    = 0,
			Mask     = 1,
			Blend1   = 2,
			Blend2   = 4,
			Blend3   = 8,
			Blur     = 16,
			Complete = Mask|Blend1|Blend2|Blend3|Blur,
		}

		private delegate IEnumerator LoaderFunc(Action<Texture2D> result);

		/// <summary>
		/// Wraps one loaded texture with a count of holders. Converting from Texture2D starts the
		/// count at zero, and converting to Texture2D adds one reference, so every caller handed
		/// the texture that way counts as a holder.
		/// </summary>
		private class RefTexture {
			private Texture2D texture;
			private int @ref;

			private RefTexture(Texture2D texture) {
				this.texture = texture;
			}

			public void AddRef(int count) {
				@ref += count;
			}

			public bool Release(Texture2D texture) {
				// Only a matching texture lowers the count; once the count is zero or less, the
				// texture is unloaded and true tells the owner to forget it.
				@ref = this.texture == texture ? @ref - 1 : @ref;
				if (0 < @ref) {
					return false;
				}

				if (this.texture) {
					Resources.UnloadAsset(this.texture);
				}
				this.texture = null;
				return true;
			}

			/// <summary>
			/// Unloads the texture whatever its count; used when the whole cache is torn down.
			/// </summary>
			public void Free() {
				if (texture) {
					Resources.UnloadAsset(texture);
				}
				texture = null;
				@ref = 0;
			}

			public static implicit operator RefTexture(Texture2D texture) {
				return new RefTexture(texture);
			}

			public static implicit operator Texture2D(RefTexture @ref) {
				@ref.AddRef(1);
				return @ref.texture;
			}
		}

		/// <summary>
		/// Collects every callback waiting for one file and delivers the texture once it has
		/// loaded; eventCount tracks how many callbacks still hold a claim on the pending load.
		/// </summary>
		private class LoaderTask {
			private int eventCount = 0;
			private RefTexture texture = null;
			private List<Action<Texture2D>> events = new List<Action<Texture2D>>();

			public void AddEvent(Action<Texture2D> @event) {
				if (texture == null) {
					events.Add(@event);
					++eventCount;
					return;
				}

				// The texture is already loaded, so the implicit conversion adds one reference for
				// this caller before the callback runs.
				@event(texture);
			}

			public IEnumerator LoadAsync(string file, ImportAdaptor adaptor) {
				Texture2D result = null;
				bool wait = true;

				var rout = AsyncResourceLoad(file, adaptor, s => {
					result = s;
					wait   = false;
				});

				// Steps the inner coroutine by hand and forwards each yield so the running
				// coroutine honours its waits, then spins until the success callback has fired.
				while (rout.MoveNext()) {
					yield return rout.Current;
				}

				while (wait) {
					yield return null;
				}

				// If every waiting caller withdrew its claim before the load finished, no one
				// wants the texture, so it is unloaded at once.
				if (!events.Any()) {
					if (result) {
						Resources.UnloadAsset(result);
					}
					result = null;
					yield break;
				}

				// The new RefTexture starts at zero and takes one reference per waiting callback;
				// the callbacks then receive the raw Texture2D, so no further reference is added.
				texture = result;
				texture.AddRef(eventCount);
				eventCount = 0;

				events.ForEach(e => {
					e(result);
				});

				yield break;
			}

			/// <summary>
			/// Returns true only when the last reference is gone, so the owning Resource removes
			/// this task.
			/// </summary>
			public bool Release(Texture2D texture) {
				if (this.texture != null && this.texture.Release(texture)) {
					this.texture = null;
					return true;
				}

				// A texture handed in while this load is still pending belongs to another cache.
				if (this.texture == null && texture != null) {
					return false;
				}

				// Releasing during a pending load withdraws one claim; when none remain, the
				// pending callbacks are dropped so that LoadAsync unloads the result.
				eventCount--;
				if (eventCount <= 0) {
					events.Clear();
				}

				return false;
			}

			public void Free() {
				if (texture != null) {
					texture.Free();
				}
				texture = null;
				events.Clear();
			}
		}

		/// <summary>
		/// Loader tasks keyed by file for one texture category, plus the importer that tells
		/// AsyncResourceLoad where to look.
		/// </summary>
		private abstract class Resource : Dictionary<string, LoaderTask> {
			public abstract ImportAdaptor GetAdaptor();
		}

		private class Blend : Resource {
			public override ImportAdaptor GetAdaptor() {
				return NGUIEffectImporter.GetBlendImport();
			}
		}

		private class Mask : Resource {
			public AssetType type;

			public Mask(AssetType type) {
				this.type = type;
			}

			public override ImportAdaptor GetAdaptor() {
				return NGUIEffectImporter.GetMaskImport(type);
			}
		}

		private class EffectList : Dictionary<string, NGUIEffectController> {
			public bool TryGetEffect(string key, out NGUIEffectController result) {
				// Unity's null check also treats destroyed controllers as missing, so
				// GetEffectOrCreate replaces them with a new GameObject.
				if (!ContainsKey(key) || !this[key]) {
					result = null;
					return false;
				}

				result = this[key];
				return true;
			}

			public NGUIEffectController GetEffectOrCreate(string key) {
				if (!ContainsKey(key) || !this[key]) {
					var effect = new GameObject(key, typeof(NGUIEffectController)).GetComponent<NGUIEffectController>();
					this[key] = effect;
					return effect;
				}

				return this[key];
			}

			public void RemoveEffect(UIWidget widget) {
				foreach (var e in Values) {
					e.RemoveEffect(widget);
				}
			}
		}

		private class TypeEffectList : TypeDictionary<EffectList> {
			public bool TryGetEffect(AssetType type, string key, out NGUIEffectController result) {
				SetContains(type);

				return this[type].TryGetEffect(key, out result);
			}

			public NGUIEffectController GetEffectOrCreate(AssetType type, string key) {
				SetContains(type);

				return this[type].GetEffectOrCreate(key);
			}

			private void SetContains(AssetType type) {
				if (ContainsKey(type)) {
					return;
				}

				this[type] = new EffectList();
			}

			/// <summary>
			/// Skips controllers whose GameObject has been destroyed.
			/// </summary>
			public IEnumerable<NGUIEffectController> Effects {
				get {
					foreach (var el in Values) {
						foreach (var ctrl in el.Values) {
							if (ctrl) {
								yield return ctrl;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Lazily keeps one mask cache per asset type, because each type's masks come from a
		/// different folder.
		/// </summary>
		private class TypeMaskList : TypeDictionary<Mask> {
			public Resource GetMask(AssetType type) {
				if (!ContainsKey(type)) {
					Add(type, new Mask(type));
				}

				return this[type];
			}

			public IEnumerable<LoaderTask> Tasks {
				get {
					foreach (var mask in Values) {
						foreach (var loader in mask.Values) {
							yield return loader;
						}
					}
				}
			}

			public void ClearAll() {
				foreach (var mask in Values) {
					mask.Clear();
				}

				Clear();
			}
		}

		private TypeEffectList cachedEffect = new TypeEffectList();
		private TypeMaskList cachedMask     = new TypeMaskList();
		private Blend cachedBlend           = new Blend();

		private static ExternalData 	ed   { get { return SingleObject<ExternalData>.instance; } }
		private static ResourceManager  rm   { get { return SingleObject<ResourceManager>.instance; } }
		private static ABRManager 		abrm { get { return SingleObject<ABRManager>.instance; } }
		private static NetworkManager	nm   { get { return SingleObject<NetworkManager>.instance; } }

		private NGUIEffectController GetEffect(AssetType type, string effectName) {
			NGUIEffectController effect;

			// キャッシュにあるなら、NGUIEffectControllerを返す
			if (!cachedEffect.TryGetEffect(type, effectName, out effect)) {

				Dictionary<string, Data> datas;
				if (!rm.nguiEffects.TryGetList(type, out datas)) {
					return null;
				}

				Data data;
				if (!datas.TryGetValue(effectName, out data)) {
					return null;
				}

				// The controller is returned before its textures arrive, and LoadEffectAsync fills
				// them in later; a second request for the same name finds this cached controller
				// instead of loading again.
				effect = cachedEffect.GetEffectOrCreate(type, effectName);
				effect.transform.parent = transform;
				StartCoroutine(LoadEffectAsync(effect, type, data, effectName));
			}

			return effect;
		}

		public List<UITexture> SetCardEffect(uint id, UIWidget widget) {
			// Removes this widget from every card effect first, so switching ids does not leave
			// old overlays behind.
			RemoveEffect(AssetType.Card, widget);

			NGUIEffectController effect = GetEffect(
				AssetType.Card,
				string.Format("card_{0:D5}", id));

			var result = new List<UITexture>();
			if (!effect) {
				return result;
			}

			result.AddRange(effect.SetEffect(widget));

			// Besides the main effect, every card entry whose name contains the id prefix, such as
			// card_00042_ for id 42, is layered onto the same widget.
			var other = string.Format("card_{0:D5}_", id);
			var keys = rm.nguiEffects[AssetType.Card].Keys.Where(d => 0 <= d.IndexOf(other));
			foreach(var key in keys) {
				effect = GetEffect(AssetType.Card, key);
				if (!effect) {
					continue;
				}

				result.AddRange(effect.SetEffect(widget));
			}
			return result;
		}

		public UITexture[] SetIconEffect(uint id, UIWidget widget) {
			RemoveEffect(AssetType.Icon, widget);

			NGUIEffectController effect = GetEffect(
				AssetType.Icon,
				string.Format("icon_{0:D5}", id));
			return effect == null ? new UITexture[0] : effect.SetEffect(widget);
		}

		public UITexture[] SetUXEffect(string name, UIWidget widget) {
			RemoveEffect(AssetType.UX, widget);

			NGUIEffectController effect = GetEffect(
				AssetType.UX,
				name);
			return effect == null ? new UITexture[0] : effect.SetEffect(widget);
		}

		private void RemoveEffect(AssetType type, UIWidget widget) {
			EffectList list;
			if (cachedEffect.TryGetValue(type, out list)) {
				list.RemoveEffect(widget);
			}
		}

		public void RemoveEffect(UIWidget widget) {
			// Unlike the private overload, this removes the widget from effects of every type.
			foreach (var effect in cachedEffect.Effects) {
				effect.RemoveEffect(widget);
			}
		}

		private IEnumerator LoadEffectAsync(NGUIEffectController effect, AssetType type, Data data, string effectName) {
			Texture2D
				mask = null,
				blend1 = null,
				blend2 = null,
				blend3 = null,
				blur = null;

			var result = LoadResult.Setup;

			// マスクを展開
			LoadMaskTexture(data.mask, type, tex => {
				mask = tex;
				result |= LoadResult.Mask;
			});

			// 合成１を展開
			LoadBlendTexture(data.blend1, tex => {
				blend1 = tex;
				result |= LoadResult.Blend1;
			});

			// 合成２を展開
			LoadBlendTexture(data.blend2, tex => {
				blend2 = tex;
				result |= LoadResult.Blend2;
			});

			// 合成３を展開
			LoadBlendTexture(data.blend3, tex => {
				blend3 = tex;
				result |= LoadResult.Blend3;
			});

			// ぼけを展開
			LoadBlendTexture(data.blur, tex => {
				blur = tex;
				result |= LoadResult.Blur;
			});

			// 展開するまで待機
			while (result != LoadResult.Complete) {
				yield return null;
			}

			// The controller may have been destroyed during loading; in that case the textures
			// just gathered are released so their references are returned.
			if (effect) {
				// データを設定して、テクスチャをセット
				effect.SetProperty(data.param.Clone);
				// The argument order is mask, blend1, blend2, blur, blend3, with blur ahead of
				// blend3; Release receives them in the same order.
				effect.SetTexture(mask, blend1, blend2, blur, blend3);
				effect.AttachResourceManager();
			} else {
				// エフェクトが無ければ念の為破棄確認
				Release(mask, blend1, blend2, blur, blend3);
			}
		}

		// マスクテクスチャを管理
		private void LoadMaskTexture(string key, AssetType type, Action<Texture2D> setter) {
			Load(key, cachedMask.GetMask(type), setter);
		}

		// 合成テクスチャを管理
		private void LoadBlendTexture(string key, Action<Texture2D> setter) {
			Load(key, cachedBlend, setter);
		}

		// 重複するロードが無い場合に、ローダを起動する
		private void Load(string file, Resource resource, Action<Texture2D> result) {
			// An empty key means the effect has no such layer; the callback still fires with null
			// so the matching LoadResult bit gets set.
			if (string.IsNullOrEmpty(file)) {
				result(null);
				return;
			}

			// A task for this file already exists, whether loading or loaded, so the caller joins
			// it instead of starting a second load.
			if (resource.ContainsKey(file)) {
				resource[file].AddEvent(result);
				return;
			}

			var task = new LoaderTask();
			task.AddEvent(result);
			resource.Add(file, task);
			StartCoroutine(task.LoadAsync(file, resource.GetAdaptor()));
		}

		// テクスチャを開放する
		public void Release(Texture2D mask, params Texture2D[] blendTex) {
			foreach (var res in cachedMask.Values) {
				Release(mask, res);
			}

			foreach (var tex in blendTex) {
				Release(tex, cachedBlend);
			}
		}

		private void Release(Texture2D texture, Resource resource) {
			if (texture == null) {
				return;
			}

			// Tasks are keyed by file name, so a texture is found only if its name equals the key
			// it was loaded under.
			var key = texture.name;

			if (!resource.ContainsKey(key)) {
				return;
			}

			if (resource[key].Release(texture)) {
				resource.Remove(key);
			}
		}

		/// <summary>
		/// Frees every texture whatever its reference count, then empties the caches.
		/// </summary>
		private void OnDestroy() {
			foreach (var task in cachedMask.Tasks) {
				task.Free();
			}
			foreach (var task in cachedBlend.Values) {
				task.Free();
			}

			cachedMask.ClearAll();
			cachedBlend.Clear();
		}

		public void FreeEffect() {
			foreach (var effect in cachedEffect.Effects) {
				effect.UnusedFree();
			}
		}

		/// <summary>
		/// Does nothing when SingleObject reports no instance.
		/// </summary>
		public static void FreeInstanceEffect() {
			if (!SingleObject<NGUIEffectResourceManager>.isInstance) {
				return;
			}
			SingleObject<NGUIEffectResourceManager>.instance.FreeEffect();
		}

		private static IEnumerator AsyncResourceLoad(string file, ImportAdaptor importAdaptor, Action<Texture2D> success) {
			var assetDir  = importAdaptor.GetBundleDir();
			IEnumerator rout = null;

			// Packed resources are checked by bundle folder: if no bundle-list entry's asset_path
			// equals the folder, success(null) is reported and nothing is loaded.
			if (importAdaptor.IsPacking) {
				// Packing分割含め、資源が存在しないのであればロードは行われない
				if (!nm.asset_bundle_list.Any(a => {
					return string.Compare(a.asset_path, assetDir, StringComparison.OrdinalIgnoreCase) == 0;
				})) {
					success(null);
					yield break;
				}

				// For file fx01 under the blend importer, this requests sub-asset fx01 from bundle
				// BlendImage, with the folder part of NGUIEffect/BlendImage/fx01.png as the asset
				// path.
				var path = string.Format("{0}/{1}.png", assetDir, file);
				var bundleName = Path.GetFileName(assetDir);
				rout = abrm.ResourceLoadSubAssetCoroutine<Texture2D>(
					Path.GetDirectoryName(path),	// assetPath
					bundleName,	// bundleName
					file,		// assetName
					true,
					false,
					true,		// forceObtainInstance
					success,
					null);
			} else {
				// Loose files carry the importer's suffix, so fx01 as a Card mask becomes
				// fx01_ne_mask.png under NGUIEffect/MaskImage/CardEffect, and it must appear by
				// asset_name in the bundle list.
				var assetName = string.Format("{0}{1}", file, importAdaptor.bundleSuffix);
				var path = string.Format("{0}/{1}", assetDir, assetName);
				if (!nm.asset_bundle_list.Any(a => {
					return string.Compare(a.asset_name, assetName, StringComparison.OrdinalIgnoreCase) == 0;
				})) {
					success(null);
					yield break;
				}

				rout = abrm.ResourceLoadCoroutine<Texture2D>(
					path,		// assetPath
					file,		// assetName
					true,
					false,
					true,		// forceObtainInstance
					success,
					null);
			}

			// Forwards the loader's yields; the wait loop in LoadAsync then depends on the loader
			// invoking success.
			while (rout.MoveNext()) {
				yield return rout.Current;
			}
		}
	}
}
