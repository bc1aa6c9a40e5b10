/*
 * Holds the references a battle needs: prefabs, textures, UI panels, transform roots and battle
 * components, all assigned in the Inspector, plus a few tunable numbers. On destruction it first
 * releases textures held by several prefabs and unloads two textures through
 * Resources.UnloadAsset. It then nulls its reference fields, so this component no longer keeps
 * those objects reachable.
 */
using UnityEngine;


/// <summary>
/// 戦闘で利用するリソースへの参照を集めた物。
/// </summary>
public class GameReferenceContainer : MonoBehaviour
{
	public UISprite battlePrefab;
	public UIAtlas commonAtlasPrefab;
	public UIAtlas commonAtlas2Prefab;
	public UILabel commonLabelPrefab;
	public UILabel fieldSkillLabelPrefab;
	public UILabel connectLabelPrefab;
	public HpBar hpBarPrefab;
	public HpBar hpBarPlatePrefab;
	public DamageCountLabel dcLabelPrefab;
	public UISprite dcSpritePrefab;
	public BattleRangeBlock rangeBlockPrefab;
	public UnitThumbnailBase thumbnailBasePrefab;
	public CutInLabel cutinLabelPrefab;
	public PolyLine polyLinePrefab;
	public SumiLine sumiLinePrefab;
	public ConnectLine connectLinePrefab;
	public UnitBattleGuage unitBattleGuagePrefab;
	public UnitBattleGuageFrame unitBattleGaugeFramePrefab;
	public Texture2D comboSphereTexture;
	public Texture2D cardDropTexture;

	public BattleLeagueContainer leaguePrefabContainer;

	/// <summary>拡大率が影響しないパネル</summary>
	public UIPanel noZoomPanel;
	/// <summary>ユニットの上に配置されるパネル</summary>
	public UIPanel unitPanel;
	public UIPanel overPanel;
	public UIPanel tutorialTopPanel;
	/// <summary>
	/// 最後面ほど小さい数 2Cam
	/// </summary>
	public UIPanel panelBg;
	/// <summary>stage板の置かれるパネル</summary>
	public UIPanel panelCenter;
	/// <summary>背景より手前側のパネル</summary>
	public UIPanel panel;
	/// <summary>フィニッシュボタン ウォーターマーク等</summary>
	public UIPanel panelHudUnder;
	/// <summary>キャラ前面のUI</summary>
	public UIPanel panelHud;
    /// <summary>
    /// ドロップの置かれるラベル
    /// </summary>
    public UILabel dropLabel;
	/// <summary>
	/// 現在地の置かれるラベル
	/// </summary>
	public UILabel mapFloorLabel;
	/// <summary>
	/// オートアイコン
	/// </summary>
	public TextureString autoIcon;

  /// <summary>
  /// アニメ倍速のアイコン
  /// </summary>
  public UISprite speedIcon;

	/// <summary>
	/// パネルの親オブジェクト
	/// </summary>
	public Transform panelBgRoot;
	public Transform panelCenterRoot;
	public Transform panelRoot;
	public Transform panelHudUnderRoot;
	public Transform panelHudRoot;

	public Transform zoomRoot;

	public Transform dropRoot;

	public Transform topRoot;
	public Transform unitPanelTopRoot;
	/// <summary>
	/// unitFrameRoots, unitFrameParents and unitFrameTopRoots are arrays, presumably one entry per
	/// unit frame; they are not resized here.
	/// </summary>
	public Transform[] unitFrameRoots;
	public Transform[] unitFrameParents;
	public Transform[] unitFrameTopRoots;

	public Transform hudPanelTopRoot;

	public GameObject AutoPlayPlateObject;

	/// <summary>カメラの親</summary>
	public GameObject CameraRoot;

	public BattleAddBlend SpeedBlender;

	public VirtualResolution vrRoot;

	public LifeGaugeAnimator lifeGauge;
  public BattleVSGaugeModule vsLifeGauge;

	public BattleNetworkTimer networkTimer;

	public BattleHelpMessage helpMessage;
	public BattleHelpMessage nextTap;
    public UnityStandardAssets.ImageEffects.BloomOptimized bloom;

	public BattleMultiStampMenu multiStampMenu;

	public GameObject attributeIcon;
	public GameObject stageInfo;

	public Map map;
	public GameObject mapObjSortTexturePrefab;
	public GameObject mapObjSortSpriteStudioPrefab;
	public GameObject mapEffectPrefab;

	/// <summary>ユニットを表示するレイヤー</summary>
	public Transform mapInCharaRoot;

	/// <summary>背景後描画エフェクト用のルート</summary>
	public Transform mapEffectBackRoot;

	/// <summary>床上描画エフェクト用のルート</summary>
	public Transform mapEffectFloorRoot;

	/// <summary>背景前描画エフェクト用のルート</summary>
	public Transform mapEffectFrontRoot;

	public BattleTowerManager battleTowerManager;

	/// <summary>
	/// These are defaults only; values serialised on the scene or prefab replace them.
	/// </summary>
	public float wipeInTime = 0.5f;
	public float wipeOutTime = 1.0f;

	/// <summary>
	/// mapFieldHeight defaults to 1050 and mapBackTexSize to 1024 unless overridden in the
	/// Inspector.
	/// </summary>
	public int mapFieldHeight = 1050;
	public int mapBackTexSize = 1024;

	/// <summary>
	/// Releasing must come before the nulling below, since once a field is null its texture can no
	/// longer be freed through it.
	/// </summary>
	private void OnDestroy()
	{
		// Each check uses Unity's bool conversion, so missing or already destroyed prefabs are
		// skipped.
		if (dcLabelPrefab) { dcLabelPrefab.FreeTexture(); }
		if (polyLinePrefab) { polyLinePrefab.FreeTexture(); }
		if (sumiLinePrefab) { sumiLinePrefab.FreeTexture(); }
		if (connectLinePrefab) { connectLinePrefab.FreeTexture(); }
		if (rangeBlockPrefab) { rangeBlockPrefab.FreeTexture(); }

		// Resources.UnloadAsset frees the memory of these two textures; anything still using them
		// loses its image.
		if (comboSphereTexture) { Resources.UnloadAsset(comboSphereTexture); }
		if (cardDropTexture) { Resources.UnloadAsset(cardDropTexture); }

		// Clearing the fields drops this component's hold on the referenced prefabs, panels and
		// components.
		battlePrefab = null;
		commonAtlasPrefab = null;
		commonLabelPrefab = null;
		fieldSkillLabelPrefab = null;
		connectLabelPrefab = null;
		hpBarPrefab = null;
		hpBarPlatePrefab = null;
		dcLabelPrefab = null;
		dcSpritePrefab = null;
		rangeBlockPrefab = null;
		thumbnailBasePrefab = null;
		cutinLabelPrefab = null;
		polyLinePrefab = null;
		sumiLinePrefab = null;
		connectLinePrefab = null;
		unitBattleGuagePrefab = null;
		unitBattleGaugeFramePrefab = null;
		comboSphereTexture = null;
		cardDropTexture = null;
		leaguePrefabContainer = null;
		noZoomPanel = null;
		unitPanel = null;
		tutorialTopPanel = null;
		panelBg = null;
		panelCenter = null;
		panel = null;
		panelHudUnder = null;
		panelHud = null;
		dropLabel = null;
		mapFloorLabel = null;
		autoIcon = null;
		panelBgRoot = null;
		panelCenterRoot = null;
		panelRoot = null;
		panelHudUnderRoot = null;
		panelHudRoot = null;
		zoomRoot = null;
		dropRoot = null;
		topRoot = null;
		AutoPlayPlateObject = null;
		CameraRoot = null;
		vrRoot = null;
		lifeGauge = null;
		vsLifeGauge = null;
		networkTimer = null;
		helpMessage = null;
		nextTap = null;
        bloom = null;
		multiStampMenu = null;
		unitFrameRoots = null;
		unitFrameParents = null;
		map = null;
		mapObjSortTexturePrefab = null;
		mapObjSortSpriteStudioPrefab = null;
		mapEffectPrefab = null;
		mapInCharaRoot = null; 
		mapEffectBackRoot = null;
		mapEffectFloorRoot = null;
		mapEffectFrontRoot = null;
		battleTowerManager = null;
	}
}
