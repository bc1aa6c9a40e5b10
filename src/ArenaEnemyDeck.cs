/*
 * Shows one arena opponent: Awake builds a unit icon with its texture under unitAnchor, and
 * SetEnemyDeck fills that icon and the name, ranking and point labels from a PvPOopponentData and
 * keeps the data. The start-battle handler passes the kept data on to um. When the icon has been
 * cleared, SetEnemyDeck first rebuilds it through ResourceManager.
 */
using UnityEngine;
using Net;

public class ArenaEnemyDeck : LanguageUtil
{
	public UnitIconBase unitIconBase { get; set; }

	public GameObject unitIconBasePrefab;

	public GameObject unitIconTexturePrefab;

	public Transform unitAnchor;

	public UILabel nameLabel;

	public UILabel rankLabel;
	
	public UILabel pointLabel;

	public PvPOopponentData opponentData;

    public void Awake()
    {
        unitIconBase = unitIconBasePrefab.Instantiate<UnitIconBase>(unitAnchor);
        unitIconBase.iconTexture = unitIconTexturePrefab.Instantiate<UITexture>(unitIconBase.transform);
    }

	// Use this for initialization
	public void Start () {

	}

	public void SetEnemyDeck (PvPOopponentData _opponentData)
	{
		// アイコンが無い場合（取得され終わった後なので、アイコンはクリアされている）再取得
		if (unitIconBase == null)
		{
			unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitAnchor);
			unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
		}

        // アイコン読み込み
        var tmpUnitData = new CharaData(_opponentData);
        // The icon is rebuilt only when chara_id differs from the opponent kept last time, so a
        // second call with the same character leaves the current icon untouched.
        if (this.opponentData.chara_id != _opponentData.chara_id) unitIconBase.EditUnitData(true, true, false, tmpUnitData, false, false, InfiniteScrollItemBase.SortType.Level, (FriendData)null, (Unit)null, 1u, true, true, -1);

        // データ取得
        this.opponentData = _opponentData;

        // プレイヤー名
        nameLabel.text = this.opponentData.player_name;

        // 順位
        rankLabel.text = this.opponentData.ranking.ToString();

		pointLabel.text = this.opponentData.pvp_point.ToString();
	}

	// 戦闘開始ボタンを押した
	public void OnClickArenaConfirm_StartBattleButton()
	{
		um.OnClickArenaConfirm_StartBattleButton(opponentData);
	}
}
