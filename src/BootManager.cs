using System.Collections;
using UnityEngine;
using AssetBundleResource;

/// <summary>
/// The manager of SceneBoot, the first scene: sets the common managers going, logs in, loads the
/// master data, then opens the title (whose tap goes on to the home, or, for a new account, the
/// in-app first battle). A restart (LoadScene(SceneBoot)) runs it again.
/// </summary>
public class BootManager : MonoBehaviour
{
	private IEnumerator Start()
	{
		SceneManager sm = SingleObject<SceneManager>.instance;
		ExternalData ed = SingleObject<ExternalData>.instance;
		NetworkManager nm = SingleObject<NetworkManager>.instance;
		CommonManager cm = SingleObject<CommonManager>.instance;
		SingleObject<UIManager>.instance.InitializePOPUP();
		SingleObject<AudioManager>.instance.enabled = true;
		SingleObject<TutorialManager>.instance.enabled = true;
		SingleObject<WebViewManager>.instance.enabled = true;
		// Nothing else asks for it before its updaters run, so it is started here.
		SingleObject<LocalNotificationManager>.instance.enabled = true;
		if (sm.nowScene == null)
		{
			sm.nowScene = new TransitParam(SceneList.SceneBoot, TransitMode.Boot_Top);
			ed.transitParam = sm.nowScene;
		}
		SceneManager.isInitialize = true;
		SceneManager.isInitializeCommon = false;

		bool isLoggedIn = false;
		bool isFailed = false;
		cm.ConnectOpen();
		nm.Login((res) =>
		{
			isLoggedIn = true;
			isFailed = !NetworkManager.IsConflictResponseOk((StatusCode)res.status_code);
		});
		while (!isLoggedIn)
		{
			yield return null;
		}
		if (isFailed)
		{
			cm.ConnectClose();
			yield break;
		}
		bool isLoaded = false;
		yield return StartCoroutine(SingleObject<ABRManager>.instance.LoadMasterDataCoroutine(nm.asset_bundle_list, () => isLoaded = true));
		while (!isLoaded)
		{
			yield return null;
		}
		// The shop menu shows its point shops open only with their product lists (ShopMenuListItem.SetData).
		bool isShopListed = false;
		nm.JewelShopList((res) => nm.JewelShopLimitedList((limited) => isShopListed = true));
		while (!isShopListed)
		{
			yield return null;
		}
		cm.ConnectClose();
		// A restart gets here while the load of this scene is still finishing (a load asked for then is dropped).
		while (sm.isTransiting)
		{
			yield return null;
		}
		SceneManager.isInitializeCommon = true;
		// The title's tap goes on from here (TitlePageManager.OnClickTitle).
		sm.LoadScene(SceneList.SceneTitle, TransitMode.Title_Title, false, false, null);
	}
}
