using System.Collections.Generic;
using System.Linq;
using Net;
using UnityEngine;

/// <summary>
/// The evolution screens (scene SceneEvolve): evolve, limit break, revert and blazing evolution of
/// the selected unit (ed.selectCharaData), each with its rare-material confirmation over it.
/// </summary>
public class EvolvePageManager : ScenePageManagerBase
{
	// The unit being evolved; stays under the confirmation.
	public class PageEvolveTop : PageBase
	{
		public PageEvolveTop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			EvolvePageManager epm = (EvolvePageManager)mpb;
			epm.unitDetailInfo.Initialize(ed.selectCharaData, UnitDetailInfo.UnitDetailType.Normal);
			// The materials the evolution (or the limit break, from its own table) uses up, one row each.
			foreach (Transform row in epm.materialParent)
			{
				Destroy(row.gameObject);
			}
			EvoAbilityTree.Entry evolved = epm.GetEvolvedEntry();
			List<uint> materialIds = epm.isExceedLimit ? epm.rm.exLimitMaterial.Find(ed.selectCharaData.chara_id)
				: evolved == null ? new List<uint>() : evolved.treeIds;
			foreach (uint materialId in materialIds)
			{
				ResourceManager.CreateObject<DescriptionEvolveMaterial>(epm.descriptionEvolveMaterialPrefab, epm.materialParent).SetMaterial(materialId);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return IsEvolveMode(transitMode);
		}
	}

	public Transform rootPageEvolveTop;
	public Transform rootPageRareConfirm;
	public UnitDetailInfo unitDetailInfo;
	public GameObject descriptionEvolveMaterialPrefab;
	public Transform materialParent;
	public EvolveUXManager evolveUX;
	public BlazingUXManager blazingUX;

	// The animation playing (null: none).
	private MixUXcontroller.IUXPlayer uxPlayer;

	protected override SceneList sceneName { get { return SceneList.SceneEvolve; } }

	protected override TransitMode startMode { get { return TransitMode.Evolve_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageEvolveTop(this, rootPageEvolveTop));
		pages.AddPage(new ModePage(this, rootPageRareConfirm, mode => mode == TransitMode.Evolve_RareConfirm || mode == TransitMode.ExceedLimit_RareConfirm
			|| mode == TransitMode.RevertEvolve_RareConfirm || mode == TransitMode.BlazingEvolve_RareConfirm));
	}

	// The character the selected unit evolves into: the one whose ability tree lists it (null: none).
	public EvoAbilityTree.Entry GetEvolvedEntry()
	{
		return ed.selectCharaData == null ? null : rm.evoAbilityTree.tables.Find(t => t.treeIds.Contains(ed.selectCharaData.chara_id));
	}

	// The page breaks the unit's limit (else it evolves the unit).
	public bool isExceedLimit
	{
		get { return transitMode == TransitMode.ExceedLimit_Top || transitMode == TransitMode.ExceedLimit_RareConfirm; }
	}

	// Breaks the selected unit's limit by one grade (one at its last grade is refused), then its detail opens.
	private void ExceedLimit()
	{
		CharaData chara = ed.selectCharaData;
		if (chara.exlimit_count >= ed.GetUnit(chara.chara_id).exLimitMax)
		{
			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.ExceedLimit, null);
			return;
		}
		nm.CharaExLimit(chara.chara_no, (CommonData res) =>
		{
			if (NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				ed.SetSelectCharaData(chara.chara_no);
				sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
			}
		});
	}

	// Evolves the selected unit with one of the player's other units of each material character, then
	// plays the blazing animation (a blazing evolution or its revert) or the evolution animation; the
	// limit-break page breaks the unit's limit instead.
	public void OnClickEvolve()
	{
		if (isExceedLimit)
		{
			ExceedLimit();
			return;
		}
		EvoAbilityTree.Entry evolved = GetEvolvedEntry();
		if (evolved == null || uxPlayer != null)
		{
			return;
		}
		CharaData before = ed.selectCharaData;
		List<ulong> materials = new List<ulong>();
		foreach (uint materialId in evolved.treeIds)
		{
			CharaData material = ed.userCharas.Values.FirstOrDefault(c => c.chara_id == materialId && c.chara_no != before.chara_no && !materials.Contains(c.chara_no));
			if (material != null)
			{
				materials.Add(material.chara_no);
			}
		}
		nm.CharaEvolve(before.chara_no, materials.ToArray(), (CommonData res) =>
		{
			if (!NetworkManager.IsConflictResponseOk((StatusCode)res.status_code))
			{
				return;
			}
			ed.SetSelectCharaData(before.chara_no);
			if (transitMode == TransitMode.BlazingEvolve_Top || transitMode == TransitMode.RevertEvolve_Top)
			{
				blazingUX.SetMode(transitMode == TransitMode.BlazingEvolve_Top);
				uxPlayer = blazingUX;
			}
			else
			{
				uxPlayer = evolveUX;
			}
			MixUXcontroller.IUXPlayer player = uxPlayer;
			StartCoroutine(abrm.LoadUnitCardTextureCoroutine(ed.GetUnit(before.chara_id).cardImageId, player.SetBeforeCardTexture));
			StartCoroutine(abrm.LoadUnitCardTextureCoroutine(ed.GetUnit(evolved.charaId).cardImageId, player.SetAfterCardTexture));
			player.StartPlay();
		});
	}

	// The animation plays through its last part until the player's tap, then the evolved unit's detail opens; the
	// awakening's ends with its last part (BlazingUXManager then destroys it), which opens the detail too.
	protected override void Update()
	{
		base.Update();
		if (uxPlayer == null)
		{
			return;
		}
		bool ended = uxPlayer.isEnd() && (InputManager.getInstance.isTouch_End()
			|| uxPlayer == (MixUXcontroller.IUXPlayer)blazingUX && blazingUX.GetComponentInChildren<SpriteStudioForUnity.SSTRPlayer>().stop);
		uxPlayer.PlayUpdate();
		if (ended)
		{
			uxPlayer.End();
			uxPlayer = null;
			sm.LoadScene(SceneList.SceneUnitDetail, TransitMode.UnitDetail_Status, false);
		}
	}

	private static bool IsEvolveMode(TransitMode mode)
	{
		return mode == TransitMode.Evolve_Top || mode == TransitMode.Evolve_RareConfirm || (mode >= TransitMode.ExceedLimit_Top && mode <= TransitMode.BlazingEvolve_RareConfirm);
	}
}
