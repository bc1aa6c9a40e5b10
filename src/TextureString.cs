/*
 * Shows a text image on this object's UITexture, chosen by lowercased file name, through a static
 * cache of reference-counted textures shared by every instance. A name not yet cached is loaded by
 * an ABRManager coroutine and cached when it arrives; each display takes a reference through
 * RefTexture's cast and gets its own material, which ResetTexture destroys while releasing the
 * reference. UnusedFreeTexture unloads entries nobody holds, and FreeCache unloads all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using AssetBundleResource;

public class TextureString : MonoBehaviour
{
	private class RefTexture
	{
		private Texture2D texture;
		private int refCount;
		
		public RefTexture(Texture2D texture)
		{
			this.texture = texture;
			refCount = 0;
		}

		/// <summary>
		/// Every cast takes one reference, so the single cast in SetTexture must be balanced by a
		/// Release.
		/// </summary>
		public static explicit operator Texture2D(RefTexture a)
		{
			a.refCount++;
			return a.texture;
		}
		
		public void Release()
		{
			refCount--;
		}

		/// <summary>
		/// A count of zero or below unloads the texture; a positive count keeps it and returns
		/// false so the entry stays cached.
		/// </summary>
		public bool Free()
		{
			if(refCount > 0)
			{
				return false;
			}
			
			Resources.UnloadAsset(texture);
			texture = null;
			return true;
		}

		public void ForceFree()
		{
			refCount = 0;
			Free();
		}
	}
	
	/// <summary>
	/// Static, so cached textures outlive any one component until UnusedFreeTexture or FreeCache
	/// runs.
	/// </summary>
	private static Dictionary<string, RefTexture> container = new Dictionary<string, RefTexture>();

    public string fileName = string.Empty;
    public bool isInitializeColor = true;
	
    private string lastFileName = string.Empty;
    UITexture texture;
	RefTexture lastTexture;
	
	//Asset bundle用
	private Transform _cachedTransform;
	private GameObject _cachedGameObject;
	[HideInInspector]
	public int renderQueue;
	public ExternalData ed{
		get{ return ExternalData.instance; }
	}
	public Transform cachedTransform {
		get {
			if(_cachedTransform == null){ _cachedTransform = transform; }
			return _cachedTransform;
		}
	}
	public GameObject cachedGameObject {
		get {
			if(_cachedGameObject == null){ _cachedGameObject = gameObject; }
			return _cachedGameObject;
		}
	}
	/// ===============================================================
	/// <summary>
	/// TextureStringが表示する画像データのカラーを取得、または設定します
	/// </summary>
	public Color color {
		get {
			return (texture != null) ? texture.color : Color.clear;
		}
		set {
			if(texture != null){ texture.color = value; }
		}
	}
	
	/// ===============================================================
	/// <summary>
	/// TextureStringが表示する画像データのピボットを取得、または設定します
	/// </summary>
	public UIWidget.Pivot pivot {
		get {
			return (texture != null) ? texture.pivot : UIWidget.Pivot.Center;
		}
		set {
			if(texture != null){ texture.pivot = value; }
		}
	}
	
	/// ===============================================================
	/// <summary>
	/// 有効化時にテクスチャを配置
	/// </summary>
	public void OnEnable(){
        SetTexture();
	}
	
	/// ===============================================================
	/// <summary>
	/// 破棄するときにマテリアルを破棄
	/// </summary>
	public void OnDestroy(){
		ResetTexture();
	}
	
	/// ===============================================================
	/// <summary>
	/// 文字テクスチャを変更
	/// </summary>
	public void SetTexture(string _fileName){
		fileName = _fileName;
		SetTexture();
	}
	
	/// ===============================================================
	/// <summary>
	/// 文字テクスチャを配置
	/// </summary>
	public void SetTexture(ResourceManager.ShaderFormat format = ResourceManager.ShaderFormat.RGBA){
	
        // Lowercasing before the lookup makes names differing only in case share one cache entry.
        fileName = fileName.ToLower();
		if(string.IsNullOrEmpty(fileName)){ return; }
		
		// The same file with a live material is left alone, so repeated OnEnable calls do no work.
		if (texture == null || texture.material == null || lastFileName != fileName)
		{
			// Destroys the old material and releases the old reference first, even when the new
			// texture must still be loaded.
			ResetTexture();
			if(texture == null){
				
				texture = GetComponent<UITexture>();
				if(texture == null){ return; }
			}
			
			//既にあればキャッシュから読み出し
			if(container.ContainsKey(fileName))
			{
				SetTexture(container[fileName], format);
			}

        	//素材データのロード
        	else{
				// The callback runs later, so fileName may have changed by then; the texture is
				// cached under the name it was loaded for and applied only if that name is still current.
				string loadName = fileName;
				GlobalCoroutine.Go (SingleObject<ABRManager>.instance.LoadStringTextureCoroutine (fileName, delegate(Texture2D target) {
						if (target != null){
								RefTexture refTexture = new RefTexture(target);
								if(loadName == fileName)
								{
									SetTexture(refTexture, format);
								}
								// If two loads of one name complete, the later result replaces the
								// earlier cache entry.
								if(container.ContainsKey(loadName))
								{
									container[loadName] = refTexture;
								}
								else
								{
									container.Add(loadName, refTexture);
								}
						}
						return;
				}));
			}
		}
	}

	private void SetTexture(RefTexture data, ResourceManager.ShaderFormat format)
	{
		if(lastTexture != null)
		{
			lastTexture.Release();
		}
		Texture2D tex;
		// The cast counts this use; the widget is then sized to the texture's pixel dimensions.
		texture.mainTexture = tex = (Texture2D)data;
		texture.material = ResourceManager.CreateMaterial(tex, format);
		if(0 < renderQueue)
		{
			texture.material.renderQueue = renderQueue;
		}
		texture.width = tex.width;
		texture.height = tex.height;
		if(isInitializeColor)
		{
			texture.color = Color.white;
		}
		// Recorded so the next SetTexture with the same name can skip reloading.
		lastFileName = fileName;
		lastTexture = data;
	}
	
	public static void UnusedFreeTexture()
	{
		// Keys are gathered first because removing from a Dictionary while enumerating it throws.
		List<string> removeList = new List<string>();
		foreach(KeyValuePair<string, RefTexture> temp in container)
		{
			if(temp.Value.Free())
			{
				removeList.Add(temp.Key);
			}
		}
		foreach(string key in removeList)
		{
			container.Remove(key);
		}
	}

	public static void FreeCache()
	{
		// Resets every count before unloading, so textures still shown by instances are unloaded
		// too.
		foreach(KeyValuePair<string, RefTexture> temp in container)
		{
			temp.Value.ForceFree();
		}
		container.Clear();
	}
	
	/// ===============================================================
	/// <summary>
	/// テクスチャをリセット
	/// </summary>
	public void ResetTexture(){
		if(texture != null && texture.material != null){
			// The material was created per instance in SetTexture, so it is destroyed here rather
			// than shared.
			DestroyImmediate(texture.material);
			texture.material = null;
		}
		if(lastTexture != null)
		{
			lastTexture.Release();
			lastTexture = null;
		}
	}
}
