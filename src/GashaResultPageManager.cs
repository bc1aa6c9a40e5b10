/*
 * Sets up the gacha result scene. Start waits for common initialization, registers one result page
 * that owns the drop view, and after the scene fade-out moves to the result page and sets isReady.
 * OnEnable repeats the fade-out and page change when the object is enabled again after common
 * setup. The page hooks three callbacks onto the drop view. When the view is initialized, it
 * creates a result item under each drop. A tapped drop opens that unit's detail. Exiting ends the
 * gacha event and closes the view.
 */
using System.Collections;
using UnityEngine;

public class GashaResultPageManager : ManagerPageBase
{
	public Transform rootPageGashaResult;

	public DropViewController dropView;

	[System.Serializable]
	public class DataPageGashaResult
	{
		public GameObject GashaTapLabel;

		// Each drawn unit's row in the list, and the detail a tapped one opens.
		public GameObject gashaResultItemPrefab;

		public GashaCharaDetail gashaCharaDetail;
	}

	public DataPageGashaResult dataPageGashaResult;

	IEnumerator Start()
	{
		// wait common initialize
		while (!SceneManager.isInitializeCommon)
			yield return null;

		cm.pageManager.dataPageCommon.FooterColliderEnable(true);

		// The page is added before the fade-out callback runs TransitPage with
		// TransitMode.GashaResult_Result, which this page accepts.
		pages.AddPage(new PageGashaResult(this, rootPageGashaResult, dropView));

		// Change FadeOut Setting
		cm.SceneFadeOut(() => {
			// Page Setting
			TransitPage(CheckStartTransitMode(TransitMode.GashaResult_Result, ed.transitParam));

			// Setting OK
			isReady = true;
		});

		yield break;
	}

	void OnEnable()
	{
		// Unity calls OnEnable before Start on the first activation, when common setup may not be
		// finished. This check leaves that case to Start.
		if (SceneManager.isInitializeCommon == true) {
			cm.SceneFadeOut(() => {
				// Page Setting
				TransitPage(CheckStartTransitMode(TransitMode.GashaResult_Result, ed.transitParam));

				// Setting OK
				isReady = true;
				});
		}
	}

	public override void Awake()
	{
		base.Awake();
		SetParam(SceneList.SceneGachaResult);
	}

	protected override void Update()
	{
		base.Update();
	}

	// Tapping the open unit detail closes it.
	public void OnClickGashaCharaDetail()
	{
		dataPageGashaResult.gashaCharaDetail.gameObject.SetActive(false);
	}

	public class PageGashaResult : PageBase
	{
		private DropViewController dvc = null;

		public PageGashaResult(ManagerPageBase mpb, Transform root, DropViewController dvc)
			: base(mpb, root)
		{
			this.dvc = dvc;
			// The drop view uses the tap label from the serialized page data, and the label starts
			// hidden.
			this.dvc.SetFirstExit(true);
			this.dvc.tapLabelObject = _pageGashaResult.GashaTapLabel;
			this.dvc.tapLabelObject.SetActive(false);
			dvc.SetExitCallback(() => {
				// Ending the gacha event is done before the view closes.
				mpb.um.ExitGashaEvent();
				dvc.Close();
			});
			dvc.SetInitializedCallback(() => {
				// Index i pairs each result with the drop at the same position, so GetDrops() must
				// hold at least as many drops as dropResultDataList has entries.
				for (int i = 0; i < mpb.ed.dropResultDataList.Count; i++)
				{
					ResourceManager.CreateObject<GashaResultItem>(_pageGashaResult.gashaResultItemPrefab, dvc.GetDrops()[i].transform).SetItem(mpb.ed.dropResultDataList[i]);
				}
			});
			dvc.SetUnitDetailCallback(() => {
				// tappedIndex reads the same list and order that the initialized callback used, so
				// drop i shows result i.
				Unit unit = mpb.ed.dropResultDataList[dvc.tappedIndex].unit;
				_pageGashaResult.gashaCharaDetail.gameObject.SetActive(true);
				_pageGashaResult.gashaCharaDetail.Initialize(unit, mpb.rm.GetCardTrimming(unit.id, TrimmingCardType.CharaDetail), mpb.ed.selectGashaData.gasha_type);
			});
		}

		GashaResultPageManager.DataPageGashaResult _pageGashaResult { get { return grpm.dataPageGashaResult; } }

		public override void Start()
		{
			base.Start();
			SingleObject<AudioManager>.instance.BGMPlay("bgm_1_menu_home", SingleObject<ExternalData>.instance.getBgmVolume, true);

			// The detail is hidden each time the page starts. Only the unit-detail callback shows
			// it, and OnClickGashaCharaDetail hides it again.
			_pageGashaResult.gashaCharaDetail.gameObject.SetActive(false);
			dvc.Initialize();
			cm.pageManager.dataPageCommon.FooterColliderEnable(true);
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// This page answers only to the gacha result mode.
			return transitMode == TransitMode.GashaResult_Result;
		}
	}
}
