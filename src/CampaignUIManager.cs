/*
 * Builds rotating campaign banners under a parent transform. The constructor loads the prefabs
 * from Resources. Each create method gathers the active campaigns for a type and hands their count
 * to CreateItemController, which creates, reuses or destroys the controller passed by reference.
 * It then instantiates one styled item per campaign, or a single grid item for Nekobaa, registers
 * each item with the controller and calls Init. The style comes from a GameConfig UI table keyed
 * by campaign, and the number shown in the text comes from the campaign's value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampaignUIManager {
	public enum CampaignType
	{
		Growth,
		PvP,
		RTPvP2,
		Nekobaa,
		LimitedNekobaa,
		Jewel,
	}

	public enum MissionCampaignType	{
		Mission,
	}

	private GameObject campaignControllerPrefab;
	private GameObject campaignPrefab;
	private GameObject gridCampaignPrefab;
	private GameObject gridIconPrefab;
	private GameObject rookieIconPrefab;

	private ExternalData ed
	{
		get { return ExternalData.instance; }
	}

	public CampaignUIManager()
	{
		// Resources.Load with an as GameObject cast yields null if a path does not resolve to a
		// GameObject.
		campaignPrefab			= Resources.Load("Prefabs/Campaign/CampaignItemBase")	as GameObject;
		campaignControllerPrefab= Resources.Load("Prefabs/Campaign/CampaignItemController") as GameObject;
		gridCampaignPrefab		= Resources.Load("Prefabs/Campaign/GridCampaignItem")	as GameObject;
		gridIconPrefab			= Resources.Load("Prefabs/Campaign/Icon")	as GameObject;
		rookieIconPrefab		= Resources.Load("Prefabs/Campaign/RookieIcon")	as GameObject;
	}

	public void CreateCampainItem(ref CampaignItemController _controller, CampaignType type, Transform _parent)
	{
		switch(type) {
		case CampaignType.RTPvP2:
			// Each key picks a UI style and each value is passed to SetInfo as the correction
			// shown in the text.
			Dictionary<GameConfig.RtPvP2CampaignType, float> rtpvp2_campaigns = ed.GetRtPvP2Campaigns();
			if (!CreateItemController(ref _controller, rtpvp2_campaigns.Count, _parent)) {
				return;
			}
			foreach (var campaign in rtpvp2_campaigns) {
				CampaignItemBase campaignObj = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
				campaignObj.SetInfo(GameConfig.rtpvpCampaignUIList[campaign.Key], campaign.Value);
				_controller.SetItem(campaignObj);
			}
			_controller.Init();
			break;
		case CampaignType.Growth:
			Dictionary<GameConfig.GrowthCampaignType, float> growthCampaigns = ed.GetGrowthCampaigns();
			if (!CreateItemController(ref _controller, growthCampaigns.Count, _parent)) {
				return;
			}
			foreach (var campaign in growthCampaigns) {
				CampaignItemBase campaignObj = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
				campaignObj.SetInfo(GameConfig.growthCampaignUIList[campaign.Key], campaign.Value);
				_controller.SetItem(campaignObj);
			}
			_controller.Init();
				break;
		case CampaignType.PvP:
			Dictionary<GameConfig.PvPCampaignType, float> pvpCampaigns = ed.GetPvPCampaigns();
			if (!CreateItemController(ref _controller, pvpCampaigns.Count, _parent)) {
				return;
			}
			foreach (var campaign in pvpCampaigns) {
				CampaignItemBase campaignObj = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
				campaignObj.SetInfo(GameConfig.pvpCampaignUIList[campaign.Key], campaign.Value);
				_controller.SetItem(campaignObj);
			}
			_controller.Init();
			break;
		case CampaignType.Jewel:
			// The list order is Rookie, Campaign, Sale, and that is also the rotation order.
			List<GameConfig.jewelCampaignType> jewelCampaigns = new List<GameConfig.jewelCampaignType>();
			if (NetworkManager.instance.isRookieProductRelease) {
				jewelCampaigns.Add(GameConfig.jewelCampaignType.Rookie);
			}
			if (NetworkManager.instance.IsShopCampaignOpen()) {
				jewelCampaigns.Add(GameConfig.jewelCampaignType.Campaign);
			}
			if (NetworkManager.instance.IsShopSaleCampaignOpen()) {
				jewelCampaigns.Add(GameConfig.jewelCampaignType.Sale);
			}

			if (!CreateItemController(ref _controller, jewelCampaigns.Count, _parent)) {
				return;
			}
			foreach (var campaign in jewelCampaigns) {
				var campaignObj = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
				if (campaign == GameConfig.jewelCampaignType.Rookie) {
					// Only the rookie item gets the extra icon and a live countdown; the other
					// jewel items show static text with a correction of 0.
					var icon = ResourceManager.CreateObject<UITexture>(rookieIconPrefab, campaignObj.transform, new Vector3(-160f, 0f), new Vector3(0.75f, 0.75f));
					icon.depth = 100;
					campaignObj.SetJewelCampaignInfo(GameConfig.jewelCampaignUIList[campaign], 0f, ed.userInfo.playerData.tutorial_end_date.AddDays(3) );
				}
				else
				{
					campaignObj.SetInfo(GameConfig.jewelCampaignUIList[campaign], 0f);
				}
				_controller.SetItem(campaignObj);
			}
			_controller.Init();
			break;
		case CampaignType.LimitedNekobaa:
			List<GameConfig.limitedNekobaaCampaignType> limitedCampaigns = new List<GameConfig.limitedNekobaaCampaignType>();
			if (ed.nm.IsNekobaaShopLimitedInSale(0u)) {
				limitedCampaigns.Add(GameConfig.limitedNekobaaCampaignType.Sale);
			}

			if (!CreateItemController(ref _controller, limitedCampaigns.Count, _parent)) {
				return;
			}
			foreach (var campaign in limitedCampaigns) {
				var campaignObj = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
				campaignObj.SetInfo(GameConfig.limitedNekobaaCampaignUIList[campaign], 0f);
				_controller.SetItem(campaignObj);
			}
			_controller.Init();
			break;
		case CampaignType.Nekobaa:
			// Each gem type that is on sale adds its icon name. The names are shown together in
			// one grid item.
			List<string> nekobaaCampaigns = new List<string>();
			if (ed.nm.IsNekobaaShopInSale(1u)) {
				nekobaaCampaigns.Add(GameConfig.itemValueIconNameList[GameConfig.PresentItemType.Gem]);
			}
			if (ed.nm.IsNekobaaShopInSale(2u)) {
				nekobaaCampaigns.Add(GameConfig.itemValueIconNameList[GameConfig.PresentItemType.Gem_Rare]);
			}
			if (ed.nm.IsNekobaaShopInSale(3u)) {
				nekobaaCampaigns.Add(GameConfig.itemValueIconNameList[GameConfig.PresentItemType.Gem_Special]);
			}

			if (!CreateItemController(ref _controller, nekobaaCampaigns.Count, _parent)) {
				return;
			}
			// However many gems are on sale, the controller holds a single grid item, so it never
			// rotates.
			var gridObj = Object.Instantiate(gridCampaignPrefab).GetComponent<GridCampaignItem>();
			gridObj.SetInfo(GameConfig.nekobaaCampaignUIList[GameConfig.nekobaaCampaignType.Sale], nekobaaCampaigns, 70, gridIconPrefab.GetComponent<UISprite>());
			_controller.SetItem(gridObj);
			_controller.Init();
			break;
		default:
			return;
		}
	}

	public void CreateMissionCampainItem(ref CampaignItemController _controller, MissionCampaignType type, Transform _parent, int stageID)
	{
		switch(type) {
			case MissionCampaignType.Mission:
			// Keys missing from missionCampaignUIList are skipped, so fewer items than the
			// dictionary count may be added. Init counts the list itself.
			Dictionary<GameConfig.MissionCampaignType, float> missionCampaigns = ed.GetMissionCampaigns((uint)stageID);
			if (!CreateItemController(ref _controller, missionCampaigns.Count, _parent)) {
				return;
			}
			foreach (var campaign in missionCampaigns) {
				CampaignItemBase campaignObj = Object.Instantiate(campaignPrefab).GetComponent<CampaignItemBase>();
				if( !GameConfig.missionCampaignUIList.ContainsKey(campaign.Key) )
				{
					continue;
				}
				campaignObj.SetInfo(GameConfig.missionCampaignUIList[campaign.Key], campaign.Value);
				_controller.SetItem(campaignObj);
			}
			_controller.Init();
			break;
		default:
			return;
		}
	}

	/*
	 * 項目のひとつも存在しない場合Controllerをどうするか
	 * controllerのObjectは保持したまま、内部的にclearを呼ぶ
	 * Controllerが存在しておらず、項目が一つもない場合は何もしない。
	 * フラグはitem数から動的に算出する
	 */
	private bool CreateItemController(ref CampaignItemController _controller, int _campaignCount, Transform _parent) {

		// An existing controller is destroyed when there are no campaigns, or cleared for reuse
		// when there are some. Without a controller, zero campaigns returns false and some
		// campaigns create one. Only a true result lets the caller add items.
		if (_controller != null)
		{
			if (_campaignCount < 1)
			{
				Object.Destroy(_controller.gameObject);
				return false;
			}
			else
			{
				_controller.Clear();
				return true;
			}
		}

		if (_campaignCount < 1) {
			return false;
		}

		// The new controller is written back through ref, so the caller's field holds it
		// afterwards.
		_controller = Object.Instantiate(campaignControllerPrefab).GetComponent<CampaignItemController>();
		SetInfo(_controller, _parent);
		return true;
	}

	/// <summary>
	/// Resets the local position to the origin and the scale to 1 under the new parent. It also
	/// copies the parent's layer, so camera culling treats the object like its parent.
	/// </summary>
	public static void SetInfo<T>(T _obj, Transform _parent) where T : MonoBehaviour {
		_obj.transform.parent			= _parent;
		_obj.transform.localPosition	= new Vector3(0f, 0f, 0f);
		_obj.transform.localScale		= new Vector3(1f, 1f, 1f); 
		_obj.gameObject.layer			= _parent.gameObject.layer;
	}
}
