/*
 * Tab button for one limited shop. It shows a Gem_Limited item icon for the given id, and on click
 * it calls WaitCollider and then runs the stored callback. Awake creates the icon object. SetState
 * must come after Awake, because SetTabButtonIcon does nothing while presentItemIconBase is null.
 */
using UnityEngine;
using System;

public class NekobaaLimitedTabButton : MonoBehaviour
{
	public int index;								//配置位置
	public UnityEngine.GameObject badgeObject;				//バッジ
	public UnityEngine.GameObject presentItemIconBaseObject;//アイコンのプレハブ
	public UnityEngine.Transform presentItemIconAnchor;		//アイコンの親
	public UISprite selectFrame;							//選択枠

	//private
	private bool isSetup;
	private System.Action onClickCallBack;
	private string labelText;
	private PresentIconBase presentItemIconBase;
	
	/// <summary>
	/// 状態を設定する
	/// </summary>
	public void SetState(string text, uint id, System.Action callback = null, bool isBadgeEnable = false)
	{
		//ボタンアイコン初期化
		SetTabButtonIcon(id);

		//表示名を設定
		labelText = text;
		//コールバックを設定
		onClickCallBack = callback;

		badgeObject.SetActive(false);

		isSetup = true;
	}
	
	public void Awake()
	{
		// プレゼントアイテムアイコンが空なら
		if (presentItemIconBase == null)
		{
			// ここで作成する
			presentItemIconBase = ResourceManager.CreateObject<PresentIconBase>(presentItemIconBaseObject, presentItemIconAnchor);
		}
	}
	
	public void Update()
	{
		// 起動時の処理
		if (isSetup)
		{
			// isSetup, set by SetState, is cleared on the next frame.
			isSetup = false;
		}
	}
	
	/// <summary>
	/// （タブ）ボタンを押した時
	/// </summary>
	public void OnClick()
	{
		// ボタン連打防止の為、コライダーをオフ
		StartCoroutine(SingleObject<CommonManager>.instance.pageManager.dataPageCommon.WaitCollider());
		
		// コールバック
		if (onClickCallBack != null)
		{
			// The callback is optional, and with none stored a click only starts WaitCollider.
			onClickCallBack();
		}
	}

	/// <summary>
	/// The id is wrapped as a Gem_Limited present item and handed to the icon.
	/// </summary>
	public void SetTabButtonIcon(uint _id)
	{
		if (presentItemIconBase != null)
		{
			presentItemIconBase.EditItemData
				(new PresentItemData(GameConfig.PresentItemType.Gem_Limited, _id));
		}
	}
}
