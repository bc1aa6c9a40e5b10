/*
 * Updates the tower entry of the home carousel: Initialize and every later LateUpdate call
 * SetTower, which reads whether the tower event is open. When open, it shows uxRoot and the time
 * left until openTowerEdDate. When closed, it hides uxRoot, grays the inherited background and
 * texture string and shows a fixed closed text. A click, gated during the tutorial, plays the
 * mode-change sound and passes to UIManager.
 */
using UnityEngine;

public class HomeListItemTower : HomeListItem
{
    // ----------- 公開変数 -------------.	
    public UITexture closedTexture;
    public UILabel limitTimeLabel;
    public GameObject uxRoot;   // ほかUXと位置がずれているので.

    // ----------- プライベート変数 ------------.
    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    private NetworkManager nm { get { return SingleObject<NetworkManager>.instance; } }
    private SceneManager sm { get { return SingleObject<SceneManager>.instance; } }
    private UIManager um { get { return SingleObject<UIManager>.instance; } }

    public override ItemType GetItemType()
    {
        return ItemType.Tower;
    }

    // 初期化を行う.
    public override void Initialize(HomeRollListAdviser _rollListAdviser, HomeManager _hm)
    {
        base.Initialize(_rollListAdviser, _hm);

		SetTower();

	}

    void LateUpdate()
    {
        if (!isInitialize)
        {
            return;
        }

		SetTower();
	}

	private void SetTower()
	{
		// 不死王が開催しているか.
		bool isOpen = ed.isExistOpenTower;

        // closedTexture is hidden in both states; the closed look comes only from the gray tint
        // and the label.
        closedTexture.gameObject.SetActive(false);

        uxRoot.SetActive(isOpen);
		if (isOpen)
		{
			// 残り時間.						
			limitTimeLabel.color = Color.white;
            limitTimeLabel.text = ed.GetRemainTime(ed.openTowerEdDate);
        }
		else
		{
            bg.color = Color.gray;
            textureString.color = Color.gray;
            // 残り時間.			
			limitTimeLabel.color = Color.white;
			limitTimeLabel.text = ed.GetLanguageData("common_name_610");
		}
	}

	/// <summary>
	/// 不死王をクリックした時の処理
	/// </summary>
	public void OnClickTower()
	{
		if(SingleObject<ExternalData>.instance.isNowTutorialPlay && !isOn ){return ;}
		SingleObject<AudioManager>.instance.SE_UI_play (AudioManager.SE_Type.SE_MODE_CHANGE_AUDIO ,SingleObject<ExternalData>.instance.getSEVolume);
		um.OnClickTower();
    }
}
