/*
 * Represents one league tab on the reward title screen. SetLeagueTab binds the tab to a page
 * manager and a league ID. SelectLeagueTab raises the tab and swaps its background when it matches
 * the selected league. A click plays a sound and asks the manager to switch to this tab's league
 * page.
 */
using UnityEngine;

public class LeagueRewardTitleLeagueTab : MonoBehaviour
{
    // リーグタブアンカー
    public Transform leagueTabAnchor    = null;   
    // リーグタブ背景
    public UISprite bgSprite            = null;   
    // リーグアイコンプレハブ
    public GameObject leagueIconPrefab  = null;    
    // リーグアイコンアンカー
    public Transform leagueIconAnchor   = null;    
    /// <summary>
    /// This stays null until SetLeagueTab runs, and a click before then only plays the sound.
    /// </summary>
    private LeaguePageManager leaguePageManager = null; // リーグページマネージャー
    private uint leagueId               = 0;            // リーグID
    /// <summary>
    /// The icon is created and configured only on the first SetLeagueTab call. Later calls update
    /// leagueId but leave the icon showing its first league.
    /// </summary>
    private LeagueLeagueIcon leagueIcon = null;         // リーグアイコン
    // リーグ選択時の座標オフセット
    private const float SELECTED_OFFSET = 10;

    /// <summary>
    ///  ExternalData
    /// </summary>
    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    // Use this for initialization
    void Awake()
    {
    }

    /// <summary>
    /// リーグタブを設定
    /// </summary>
    /// <param name="manager">リーグページマネージャー</param>
    /// <param name="seasonId">シーズンID</param>
    /// <param name="leagueId">リーグID</param>
    public void SetLeagueTab( LeaguePageManager manager,uint seasonId,uint leagueId )
    {
        // リーグページマネージャーを設定
        leaguePageManager = manager;
        // リーグIDを設定
        this.leagueId = leagueId;

        // リーグアイコンが生成されていなければ
		if( leagueIcon == null )
        {
            // リーグアイコンを生成
            leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>( leagueIconPrefab,leagueIconAnchor );
            // リーグアイコンを設定
            leagueIcon.SetLeagueIcon( seasonId,leagueId );
        }   
    }

    /// <summary>
    /// リーグタブを選択
    /// </summary>
    /// <param name="isSelected">リーグが選択されているかどうか</param>
    public void SelectLeagueTab( bool isSelected )
    {
        // リーグが選択中なら
        if( isSelected )
        {
            // 座標をずらす
            leagueTabAnchor.localPosition = new Vector3(0,SELECTED_OFFSET,0);
            // 背景を変更
            bgSprite.spriteName = "ninkai_tab_on";
        }
        else
        {
            // 座標を初期化
            leagueTabAnchor.localPosition = Vector3.zero;
            // 背景を変更
            bgSprite.spriteName = "ninkai_tab_off";
        }
    }

    /// <summary>
    /// リーグタブを選択
    /// </summary>
    /// <param name="leagueId">選択されたリーグID</param>
    public void SelectLeagueTab( uint leagueId ) 
    {
        // The tab is selected only when the given ID equals the ID stored by SetLeagueTab.
        SelectLeagueTab( this.leagueId == leagueId );
    }

    /// <summary>
    /// リーグタブをクリック時の処理
    /// </summary>
    public void OnClickLeagueTab()
    {
        // SE再生
        SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // リーグページマネージャーがnullでないなら
		if( leaguePageManager != null )
        {
            // The manager receives this tab's own league ID.
            leaguePageManager.ChangeRewardTitlePage( leagueId );
        }
    }
}
