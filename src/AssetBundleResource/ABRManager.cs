/*
 * Fetches game files from the download host with WWW coroutines and turns them into text, parsed
 * JSON objects, textures or master-data tables. DownloadCoroutine is the base step:
 * LoadTextCoroutine wraps its bytes in a named TextAsset and LoadJsonCoroutine parses that text.
 * For master data, each entry of the server's bundle list is matched by path words (ABRParams) to
 * an ExternalData setter, and an ABRLoad is polled each frame until every setter reports finished.
 * Textures asked to be kept stay in keptTextures, UX prefabs loaded from Resources stay in
 * uxPrefabs, and the in-app bundle map is static, shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UserCaching;

namespace AssetBundleResource
{
	// Loads what the game downloads: master data, language text, textures and UX prefabs, from the
	// download host (<server>/dl/<path>), keeping textures it was asked to keep.
	public class ABRManager : SingleObject<ABRManager>
	{
		// In-app game bundles (the tutorial battle) with the CRCs read from the local CRC list.
		static readonly Dictionary<string, AssetBundleCache> inAppGameBundles = new Dictionary<string, AssetBundleCache>();
		/// <summary>
		/// Keyed by download path and filled only by loads with isKeep; an entry whose texture has
		/// been destroyed compares equal to null and is downloaded again.
		/// </summary>
		readonly Dictionary<string, Texture2D> keptTextures = new Dictionary<string, Texture2D>();
		/// <summary>
		/// Keyed by kind + "/" + path; a null result of Resources.Load is stored too, but the null
		/// check on lookup retries it next time.
		/// </summary>
		readonly Dictionary<string, SpriteStudioForUnity.SSController> uxPrefabs = new Dictionary<string, SpriteStudioForUnity.SSController>();

		public static string GetDownloadURL(string path)
		{
			// For example "texture/card/card_0001.png" becomes serverUrl +
			// "/dl/texture/card/card_0001.png"; no separator is added between serverUrl and
			// "/dl/".
			return NetworkManager.serverUrl + "/dl/" + path;
		}

		public static TextAsset CreateTextAsset(string name, byte[] bytes)
		{
			TextAsset asset = new TextAsset(ObfuscatedText.Decode(bytes));
			asset.name = name;
			return asset;
		}

		// True when the path holds every word (case ignored).
		public static bool IsContainedAssetBundlePath(string path, List<string> words)
		{
			// An empty word list matches nothing rather than everything, so a rule without words
			// never picks a file.
			if (string.IsNullOrEmpty(path) || words == null || words.Count == 0)
			{
				return false;
			}
			foreach (string word in words)
			{
				// Each word is a case-insensitive substring found anywhere in the path, so
				// "MasterData/UnitData/UnitList.bin" matches "unitdata/unitlist.".
				if (path.IndexOf(word, StringComparison.OrdinalIgnoreCase) < 0)
				{
					return false;
				}
			}
			return true;
		}

		public static void ApplyInAppGameAssetBundleList(List<AssetBundleCache> caches)
		{
			// Cleared first, so a null list leaves the map empty; two caches with the same URL
			// keep the later one.
			inAppGameBundles.Clear();
			if (caches == null)
			{
				return;
			}
			foreach (AssetBundleCache cache in caches)
			{
				inAppGameBundles[cache.URL] = cache;
			}
		}

		// Downloads one file; done gets its bytes, or null when it is missing.
		public IEnumerator DownloadCoroutine(string path, Action<byte[]> done)
		{
			WWW www = new WWW(GetDownloadURL(path));
			while (!www.isDone)
			{
				yield return null;
			}
			// done runs once, after the request completes: any error text gives null instead of
			// partial bytes.
			done(string.IsNullOrEmpty(www.error) ? www.bytes : null);
		}

		public IEnumerator LoadTextCoroutine(string path, Action<TextAsset> done)
		{
			byte[] bytes = null;
			// Yielding the nested enumerator makes Unity run the download to its end before this
			// coroutine resumes.
			yield return DownloadCoroutine(path, b => bytes = b);
			// The asset is named after the file without its extension:
			// "texture/card/card_0001.png" gives "card_0001".
			done(bytes == null ? null : CreateTextAsset(System.IO.Path.GetFileNameWithoutExtension(path), bytes));
		}

		public IEnumerator LoadJsonCoroutine<T>(string path, Action<T> done) where T : class
		{
			TextAsset asset = null;
			yield return LoadTextCoroutine(path, a => asset = a);
			// A failed download gives the callback null without attempting to parse.
			done(asset == null ? null : StringUtil.Deserialize<T>(asset.text, true));
		}

		#region Master data

		// Loads every master-data bundle of the server's asset bundle list into ExternalData.
		public IEnumerator LoadMasterDataCoroutine(List<AssetBundleAssetData> list, Action finished)
		{
			// Entries no rule recognises get no callback and are left out, so they are never
			// downloaded here.
			List<LoadParam> loadParams = new List<LoadParam>();
			foreach (AssetBundleAssetData data in list)
			{
				LoadCallback callback = GetMasterDataCallback(data);
				if (callback != null)
				{
					loadParams.Add(new LoadParam(data, callback));
				}
			}
			ABRLoad load = new ABRLoad();
			load.Load(loadParams);
			// Polled once per frame; ABRLoad also marks failed downloads and throwing setters as
			// finished, so this loop ends even when some files fail.
			while (!load.Update())
			{
				yield return null;
			}
			if (finished != null)
			{
				finished();
			}
		}

		// Loads the language files of the list again (after the language is changed).
		public IEnumerator LoadLanguageDataCoroutine(List<AssetBundleAssetData> list, Action finished)
		{
			// Only the entries whose path holds "language/language_" are reloaded; they go through
			// the same callback lookup as the full load.
			return LoadMasterDataCoroutine(list.FindAll(data => IsContainedAssetBundlePath(data.asset_path, ABRParams.languageParams)), finished);
		}

		/// <summary>
		/// Adapts a setter that finishes at once into a LoadCallback that reports finished right
		/// after it; the setters given f directly report completion themselves.
		/// </summary>
		static LoadCallback Set(Action<ExternalData, UnityEngine.Object> set)
		{
			return (external, asset, finished, assetData) =>
			{
				set(external, asset);
				finished();
			};
		}

		static LoadCallback GetMasterDataCallback(AssetBundleAssetData data)
		{
			// The rules are tried in order and the first match wins, so the broad "master/" rule
			// and the texture and sprite lists come after every specific file.
			string path = data.asset_path;
			Func<List<string>, bool> has = words => IsContainedAssetBundlePath(path, words);
			if (has(ABRParams.unitListBinParams)) return (e, a, f, d) => e.SetUnitList(a, true, f);
			if (has(ABRParams.enemyUnitListBinParams)) return (e, a, f, d) => e.SetEnemyUnitList(a, true, f);
			if (has(ABRParams.skillListBinParams)) return Set((e, a) => e.SetSkillList(a, true));
			if (has(ABRParams.passiveSkillListBinParams)) return Set((e, a) => e.SetPassiveSkillList(a, true));
			if (has(ABRParams.buddySkillListBinParams)) return Set((e, a) => e.SetBuddySkillList(a, true));
			if (has(ABRParams.fieldSkillListBinParams)) return Set((e, a) => e.SetFieldSkillList(a, true));
			if (has(ABRParams.abilitySkillListBinParams)) return Set((e, a) => e.SetAbilityList(a, true));
			if (has(ABRParams.unitLeagueListBinParams)) return (e, a, f, d) => e.SetUnitLeagueDataList(a, true, f);
			if (has(ABRParams.unitTypeListBinParams)) return Set((e, a) => e.SetUnitTypeList(a, true));
			if (has(ABRParams.connectSkillBinParams)) return Set((e, a) => e.SetConnectSkillList(a, true));
			if (has(ABRParams.bossListParams)) return Set((e, a) => e.SetBossList(a));
			if (has(ABRParams.circleDataBinParams)) return Set((e, a) => e.SetCircleData(a));
			if (has(ABRParams.storyTextureDataListBinParams)) return Set((e, a) => e.SetStoryTextureList(a));
			if (has(ABRParams.aiDataBinParams)) return (e, a, f, d) => e.SetAIData(a, f);
			if (has(ABRParams.stageDataBinParams)) return Set((e, a) => e.SetStageInfo(a));
			if (has(ABRParams.missionDataListBinParams)) return (e, a, f, d) => e.SetMissionInfos(a, f);
			if (has(ABRParams.gimmickDataBinParams)) return Set((e, a) => e.SetGimmickData(a));
			if (has(ABRParams.unitDropMissionListBinParams)) return Set((e, a) => e.SetUnitDropMissionListData(a));
			if (has(ABRParams.mapGimmickListBinParams)) return Set((e, a) => e.SetMapGimmickListData(a));
			if (has(ABRParams.missionRewardDataParams)) return Set((e, a) => e.SetMissionRewardData(a));
			if (has(ABRParams.pvpListParams)) return (e, a, f, d) => e.SetPvPListData(a, f);
			// The flag tells SetLanguageData whether this file belongs to the current language:
			// with e.language "en" the path must hold "language/language_en.".
			if (has(ABRParams.languageParams)) return Set((e, a) => e.rm.SetLanguageData(a, has(new List<string> { ABRParams.languageParams[0] + e.language + "." })));
			if (has(ABRParams.masterParams)) return Set((e, a) => e.SetMasterData(a));
			MIROVIA.NGUI.Effect.Import.AssetType effectType;
			// Effect lists are recognised by the NGUI effect importer from the path, not by
			// ABRParams words.
			if (MIROVIA.NGUI.Effect.Import.NGUIEffectImporter.TryGetPathToAssetType(path, out effectType)) return Set((e, a) => e.rm.nguiEffects.SetList(a));
			foreach (var pair in TextureListParams)
			{
				if (has(pair.Value))
				{
					// The key is copied before the lambda captures it, so each returned setter
					// keeps the type of the list that matched.
					ResourceManager.TextureNamesType type = pair.Key;
					return Set((e, a) => e.SetTextList(a, type));
				}
			}
			foreach (var pair in SpriteListParams)
			{
				if (has(pair.Value))
				{
					ResourceManager.SpriteTextType type = pair.Key;
					return Set((e, a) => e.SetSpriteTextList(a, type));
				}
			}
			// Null marks a file that is not master data; LoadMasterDataCoroutine skips it.
			return null;
		}

		/// <summary>
		/// A file whose path holds a list's words is handed to SetTextList with that texture type.
		/// </summary>
		static readonly Dictionary<ResourceManager.TextureNamesType, List<string>> TextureListParams = new Dictionary<ResourceManager.TextureNamesType, List<string>>
		{
			{ ResourceManager.TextureNamesType.StoryBg, ABRParams.storyBgListParams },
			{ ResourceManager.TextureNamesType.StoryChara, ABRParams.storyCharaListParams },
			{ ResourceManager.TextureNamesType.StoryPicture, ABRParams.storyPictureListParams },
			{ ResourceManager.TextureNamesType.Card, ABRParams.cardImageListParams },
			{ ResourceManager.TextureNamesType.UnitGashaBg, ABRParams.gashaCharaBgImageListParams },
			{ ResourceManager.TextureNamesType.Icon, ABRParams.iconImageListParams },
			{ ResourceManager.TextureNamesType.Thumbnail, ABRParams.thumbnailImageListParams },
			{ ResourceManager.TextureNamesType.MapObj, ABRParams.mapObjListParams },
			{ ResourceManager.TextureNamesType.StageBannerStory, ABRParams.stageBannerStoryListParams },
			{ ResourceManager.TextureNamesType.StageBannerEvent, ABRParams.stageBannerEventListParams },
			{ ResourceManager.TextureNamesType.GimmickSymbol, ABRParams.gimmickSymbolImageListParams },
			{ ResourceManager.TextureNamesType.AchievementsTextures, ABRParams.achievementTextureListParams },
			{ ResourceManager.TextureNamesType.StageBannerGaiden, ABRParams.stageBannerGaidenImageListParams },
			{ ResourceManager.TextureNamesType.AchievementsCharaIcons, ABRParams.achievementsCharaIconListParams },
			{ ResourceManager.TextureNamesType.HomeHelp, ABRParams.homeHelpTextureDataListParams },
			{ ResourceManager.TextureNamesType.Description, ABRParams.descriptionTextureListParams },
		};

		/// <summary>
		/// The same for sprite text lists, handed to SetSpriteTextList with the matching type.
		/// </summary>
		static readonly Dictionary<ResourceManager.SpriteTextType, List<string>> SpriteListParams = new Dictionary<ResourceManager.SpriteTextType, List<string>>
		{
			{ ResourceManager.SpriteTextType.Sprite, ABRParams.fileListUnitSpriteParams },
			{ ResourceManager.SpriteTextType.Motion, ABRParams.fileListUnitAnimationParams },
			{ ResourceManager.SpriteTextType.Texture, ABRParams.fileListUnitTexturesParams },
			{ ResourceManager.SpriteTextType.Effect, ABRParams.fileListEffectParams },
			{ ResourceManager.SpriteTextType.CutIn, ABRParams.fileListCutinParams },
			{ ResourceManager.SpriteTextType.Bg, ABRParams.fileListBgParams },
			{ ResourceManager.SpriteTextType.Gimmick, ABRParams.fileListGimmickParams },
		};

		#endregion

		#region Map and enemy data

		public IEnumerator LoadMapInfo(uint mapId, Action<MapInfo> callback)
		{
			// The callback gets null when the file cannot be downloaded.
			return LoadJsonCoroutine<MapInfo>(MapInfo.GetBinPath((int)mapId), callback);
		}

		public IEnumerator LoadEnemySetData(int enemySetId, Action<EnemySetData> callback)
		{
			return LoadJsonCoroutine<EnemySetData>(EnemySetData.GetBinPath(enemySetId), callback);
		}

		// The tutorial battle's data (stage, mission, team, units, friend) shipped with the game.
		public IEnumerator LoadInAppGameData(Action<InAppGameData> succeeded, Action<string> failed)
		{
			InAppGameData data = null;
			yield return LoadJsonCoroutine<InAppGameData>(InAppGameData.GetBinPath(), d => data = d);
			if (data != null)
			{
				// succeeded is called without a null check, while failed is optional and gets the
				// path that was tried.
				succeeded(data);
			}
			else if (failed != null)
			{
				failed(InAppGameData.GetBinPath());
			}
		}

		#endregion

		#region Textures

		// Loads a texture from the download host. The stand-in renderer draws nothing, so a missing
		// file gives a blank texture with the asset's name, which is what the screens show.
		public IEnumerator LoadTextureCoroutine(string path, bool isKeep, Action<Texture2D> succeeded)
		{
			Texture2D texture;
			// A kept texture is reused without a download; otherwise the file is fetched on every
			// call.
			if (!keptTextures.TryGetValue(path, out texture) || texture == null)
			{
				byte[] bytes = null;
				yield return DownloadCoroutine(path, b => bytes = b);
				// LoadImage resizes the 2×2 texture to the image's own size when the bytes hold a
				// valid image.
				texture = new Texture2D(2, 2);
				if (bytes != null)
				{
					texture.LoadImage(bytes);
				}
				texture.name = System.IO.Path.GetFileNameWithoutExtension(path);
				if (isKeep)
				{
					keptTextures[path] = texture;
				}
			}
			if (succeeded != null)
			{
				succeeded(texture);
			}
		}

		string TexturePath(ResourceManager.TextureNamesType type, string folder, int imageId)
		{
			// The texture list's name is used when there is one; otherwise the default is
			// folder_id with at least four digits, so card id 7 gives "card_0007.png" and id 12345
			// gives "card_12345.png".
			string name = SingleObject<ResourceManager>.instance.GetTextureAssetName(type, imageId);
			if (string.IsNullOrEmpty(name))
			{
				name = string.Format("{0}_{1:D4}.png", folder, imageId);
			}
			// Only the file part of the name is kept, so any folder in the list's name is replaced
			// by the given folder.
			return "texture/" + folder + "/" + System.IO.Path.GetFileName(name);
		}

		public IEnumerator LoadUnitCardTextureCoroutine(int imageId, Action<Texture2D> succeeded)
		{
			return LoadTextureCoroutine(TexturePath(ResourceManager.TextureNamesType.Card, "card", imageId), false, succeeded);
		}

		public IEnumerator LoadDescriptionTextureCoroutine(int imageId, Action<Texture2D> succeeded)
		{
			return LoadTextureCoroutine(TexturePath(ResourceManager.TextureNamesType.Description, "description", imageId), false, succeeded);
		}

		public IEnumerator LoadAchievementsTextureCoroutine(int imageId, Action<Texture2D> succeeded)
		{
			return LoadTextureCoroutine(TexturePath(ResourceManager.TextureNamesType.AchievementsTextures, "achievements", imageId), false, succeeded);
		}

		public IEnumerator LoadHelpTextureCoroutine(int imageId, Action<Texture2D> succeeded)
		{
			return LoadTextureCoroutine(TexturePath(ResourceManager.TextureNamesType.HomeHelp, "help", imageId), false, succeeded);
		}

		public IEnumerator LoadHomeHelpTextureCoroutine(int imageId, Action<Texture2D> succeeded)
		{
			// Builds the same path as LoadHelpTextureCoroutine.
			return LoadTextureCoroutine(TexturePath(ResourceManager.TextureNamesType.HomeHelp, "help", imageId), false, succeeded);
		}

		public IEnumerator LoadGimmickSymbolTextureCoroutine(int imageId, bool isKeep, Action<Texture2D> succeeded)
		{
			// The only image loader here that lets the caller decide whether to keep the texture;
			// the card, description, achievement and help loaders never keep theirs.
			return LoadTextureCoroutine(TexturePath(ResourceManager.TextureNamesType.GimmickSymbol, "gimmicksymbol", imageId), isKeep, succeeded);
		}

		public IEnumerator LoadStringTextureCoroutine(string fileName, Action<Texture2D> succeeded)
		{
			// String images are kept per path and so per language: language "en" and fileName
			// "title" give "texture/string/en/title.png".
			return LoadTextureCoroutine("texture/string/" + SingleObject<ExternalData>.instance.language + "/" + fileName + ".png", true, succeeded);
		}

		// Loads an asset of a bundle (a texture here) by its path and name.
		public IEnumerator ResourceLoadCoroutine<T>(string assetPath, string assetName, bool isKeep, bool isAsync, bool forceObtainInstance, Action<T> succeeded, Action<string> failed) where T : UnityEngine.Object
		{
			// Splits "a/b/c" into the folder "a/b" and the name "c".
			return ResourceLoadSubAssetCoroutine<T>(System.IO.Path.GetDirectoryName(assetPath), System.IO.Path.GetFileName(assetPath), assetName, isKeep, isAsync, forceObtainInstance, succeeded, failed);
		}

		public IEnumerator ResourceLoadSubAssetCoroutine<T>(string assetPath, string bundleName, string assetName, bool isKeep, bool isAsync, bool forceObtainInstance, Action<T> succeeded, Action<string> failed) where T : UnityEngine.Object
		{
			T result = null;
			if (typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Texture))
			{
				// The folder may come back from GetDirectoryName with backslashes, so they are
				// turned into slashes before the URL is built.
				string path = (assetPath + "/" + assetName).Replace('\\', '/');
				if (!path.EndsWith(".png"))
				{
					path += ".png";
				}
				yield return LoadTextureCoroutine(path, isKeep, t => result = t as T);
			}
			else if (typeof(T) == typeof(TextAsset))
			{
				// A TextAsset is read from the folder plus the bundle name; assetName only names
				// it in the failure callback.
				yield return LoadTextCoroutine((assetPath + "/" + bundleName).Replace('\\', '/'), t => result = t as T);
			}
			// Any type other than Texture2D, Texture or TextAsset leaves result null and ends in
			// failed.
			if (result != null)
			{
				succeeded(result);
			}
			else if (failed != null)
			{
				failed(assetName);
			}
		}

		// A SpriteStudio UX animation prefab (an asset outside the scene); callers clone it.
		public IEnumerator LoadCommonUXSpriteCoroutine(string path, string kind, Action<SpriteStudioForUnity.SSController> succeeded)
		{
			SpriteStudioForUnity.SSController prefab;
			string key = kind + "/" + path;
			if (!uxPrefabs.TryGetValue(key, out prefab) || prefab == null)
			{
				prefab = Resources.Load<SpriteStudioForUnity.SSController>(key);
				uxPrefabs[key] = prefab;
			}
			// The one-frame wait means succeeded never runs in the same frame as the call; it gets
			// null when Resources has no prefab at that key.
			yield return null;
			succeeded(prefab);
		}

		#endregion
	}
}
