using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// チュートリアルデータ
/// </summary>
[Serializable]
public class TutorialData
{
	/// <summary>
	/// カテゴリー
	/// </summary>
	public ushort category = 1;
	/// <summary>チュートリアルID</summary>
	public uint tutorialId = 0;
	/// <summary>つかわれる画面</summary>
	public string startScene;
	/// <summary>次へ進むためのフローボタンID</summary>
	public ushort reelButtonId = 0;

	// カーソル設定処理
	/// <summary>カーソルを表示するかどうか </summary>
	public byte isCursor = 0;
	/// <summary>カーソルの方向</summary>
	public ushort cursorPos = 2;
	/// <summary>カーソルの始点 </summary>
	public float cursorFromX = 0;
	/// <summary>カーソルの始点 </summary>
	public float cursorFromY = 0;
	/// <summary>カーソルの終点  </summary>
	public float cursorToX = 0;
	/// <summary>カーソルの終点  </summary>
	public float cursorToY = 0;

	// おまかせ くんナビアイコン
	/// <summary>ナビゲートアイコン</summary>
	public ushort naviEntry =1;

	/// <summary>ナビ名</summary>
	public string naviNameLangId =string.Empty;

	/// <summary>ナビ名</summary>
	public string naviName =string.Empty;
	/// <summary>ナビアイコン</summary>
	public string navigateImage = string.Empty;
	/// <summary>おまかせ くんナビゲートテキストのLangID</summary>
	public string navigateLangId = string.Empty;
	/// <summary>最後の edit box の説明書き</summary>
	public string navigateMemo = string.Empty;

	// フォーカス設定処理
	public List<FocusDataParam> focusList = new List<FocusDataParam>();

	/// <summary>マスクの透明度</summary>
	public float focusMaskAlpha = 100f;
	/// <summary>マスクを表示するかどうか </summary>
	public byte isMask = 0;
	/// <summary>ホールを表示するかどうか </summary>
	public byte isFocus = 0;
	/// <summary>フォーカスホール(Pivot) </summary>
	public uint focusPivot = 1;
	/// <summary>フォーカスホールの中心座標</summary>
	public float focusPosX;
	/// <summary>フォーカスホールの中心座標</summary>
	public float focusPosY;
	/// <summary>フォーカスホールの範囲</summary>
	public float focusWidth;
	/// <summary>フォーカスホールの範囲</summary>
	public float focusHeight;

	/*** 11/10 iPad Pro 3rd 対応 ***/
	/// <summary>iPadPro3rd用フォーカスホール有効フラグ</summary>
	public byte isFocus_iPadPro3rd;

	/// <summary>iPadPro3rd用フォーカスホールの中心座標</summary>
	public float focusPosX_iPadPro3rd;

	/// <summary>iPadPro3rd用フォーカスホールの中心座標</summary>
	public float focusPosY_iPadPro3rd;

	/// <summary>iPadPro3rd用フォーカスホールの範囲</summary>
	public float focusWidth_iPadPro3rd;

	/// <summary>iPadPro3rd用フォーカスホールの範囲</summary>
	public float focusHeight_iPadPro3rd;
	/*** 11/10 iPad Pro 3rd 対応 ***/

	/// <summary> フッター メニューボタン </summary>
	public List<bool> footerIcon = new List<bool>();

	/// <summary>終了条件 </summary>
	public ushort endTutorial = 1;
	/// <summary>終了条件値</summary>
	public uint endTutorialValue =0;

	public TutorialData Clone()
	{
		// MemberwiseClone copies strings and value fields; the lists are rebuilt below so the
		// clone does not share them.
		TutorialData ret = (TutorialData)this.MemberwiseClone();

		ret.focusList =  new List<FocusDataParam>();
		foreach(FocusDataParam val in this.focusList)
		{
			// The FocusDataParam objects themselves are shared between the clone and the source.
			ret.focusList.Add (val);
		}

		ret.footerIcon =  new List<bool>();
		// The clone always has exactly FooterIcon.Max entries: shorter source lists are padded
		// with false and longer ones are cut off.
		for(int i=0; i <  (int)TutorialDataAsset.FooterIcon.Max ;i++)
		{
			if(i < this.footerIcon.Count)
			{
				ret.footerIcon.Add(this.footerIcon[i]);
			}
			else
			{
				ret.footerIcon.Add(false);
			}
		}

		return ret;
	}

	/// <summary>
	/// ナビゲートテキストが表示可能かどうか
	/// </summary>
	/// <value><c>true</c> if is navigate enable; otherwise, <c>false</c>.</value>
	public bool isNavigateEnable 
	{
		get 
		{
			// category is compared against Categorys values, so stored numbers must match that
			// enum's order.
			switch( this.category )
			{
			// Start and end steps never show navigation text.
			case (ushort)TutorialDataAsset.Categorys.StartEvent:
			case (ushort)TutorialDataAsset.Categorys.EndEvent:
				{
					return false;
				}
			}
			return true;
		}
	}
}



/// <summary>
/// チュートリアルのデータ本体ここから編集する。
/// </summary>
[Serializable]
public class TutorialDataAsset : MonoBehaviour 
{
	public enum Categorys : int
	{
		None = 0,
		StartEvent,						// チュートリアル開始
		TouchEvent,						// 指定ボタンをタップ
		FocusEvent,						// フォーカスイベント
		Wait,							// ウエイト
		EndEvent,						// チュートリアル終了
		/// <summary>
		/// Values are stored as numbers in TutorialData.category, so reordering or inserting
		/// members changes the meaning of saved data.
		/// </summary>
		Connect,						// 他の画面に頃飛ぶ

	}

	/// <summary>
	/// The member values index the tables in the CursorDirection and CursorRotation methods below,
	/// so they must stay 0 to 3.
	/// </summary>
	public enum TutorialCursorPos : ushort  		// Tap カーソルの回転
	{
		TopLeft = 0, 		// 左上
		BottomLeft = 1, 	// 左下
		BottomRight = 2, 	// 右下
		TopRight = 3, 		// 右上
	};

	public enum TutorialNaviEntry :ushort
	{
		Top = 1,
		Center,
		Bottom,
	};

	/// <summary>
	/// フォーカスイベントのエフェクトタイプ
	/// </summary>
	public enum FocusEmphasis : int
	{
		None = 0,			// なし
		Flashing = 1,		// 点滅 
		Scaling	= 2,			// 拡縮
	}

	/// <summary>
	/// フッター メニューボタン
	/// </summary>
	public enum FooterIcon : int
	{
		Home = 0,			// ホームボタン
		Unit,				// ユニットボタン
		Gasha,				// ガシャボタン
		Shop,				// ショップボタン
		Friend,				// フレンドボタン
		Other,				// その他ボタン
		/// <summary>
		/// Max is the count of buttons, not a button, and sets the length of footerIcon in
		/// TutorialData.Clone.
		/// </summary>
		Max,	
	}


	// フォーカスホールの中心座標
	public enum FocusPivot : int
	{
		Left = 0, 	// 左上基準 
		Center,  	// 中央起点
		Right, 		// 右上基準
	}

	/// <summary>連携用画面のシーン定義</summary>
	public static string[] TutorialScenesList = new string[] {
		"SceneEvolve",
		"SceneNotes",
		"SceneFriendMenu",
		"SceneFriend",
		"SceneGacha",
		"SceneGachaResult",
		"SceneGashaView",
		"SceneHome",
		"SceneLobby",
		"SceneLocation",
		"SceneMission",
		"SceneShop",
		"SceneUnit",
		"SceneUnitDetail",
		"SceneUnitMenu",

		"SceneBattle",
		"SceneBoot",
		"SceneConnect",
		"SceneDownLoader",
		"SceneOtherMenu",
		"SceneTitle",

		"SceneArena",
		"SceneMix",
		"SceneBattleResult",
		"SceneStoryPlayer",

		"ScenePresentBox",
		"SceneMailBox",
		"SceneDebugAPI",
	};

	/// <summary>
	/// アセットの場所設定 
	/// </summary>
	/// <returns>The asset bin dir.</returns>
	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/TutorialData/";
	}

	/// <summary>
	/// データファイルのディレクトリ指定
	/// </summary>
	/// <returns>The asset dir.</returns>
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/TutorialData/";
	}

	/// <summary>
	/// データファイル名　
	/// </summary>
	/// <returns>The asset file.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetAssetFile(int id)
	{
		return "Tutorial_" + id;
	}

	/// <summary>
	/// データファイル　パス
	/// </summary>
	/// <returns>The asset path.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetAssetPath(int id)
	{
		// For example, id 5 gives "Assets/SourceResources/TutorialData/Tutorial_5.prefab".
		return GetAssetDir() + GetAssetFile(id) + ".prefab";
	}

	public const float offSetSize = 35f; // タッチ操作可能なUIオフセット

	public const float focusFlashing = 0.6f; // 点滅最小値

	public const float focusScaling = 0.6f; // 拡縮倍率
	// 指のアイコンを移動する移動幅Y

	public const float movingRange = 40f;


	/// <summary>
	/// チュートリアルID
	/// </summary>
	public int tutorialId = 0;

	public List<TutorialData> tutorialDataList = new List<TutorialData>();

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// 配列のCloneを作る
	/// </summary>
	/// <returns>The clone.</returns>
	public List<TutorialData> Clone()
	{
		int i;
		List< TutorialData >  ret  = new List<TutorialData>();

		for( i=0; i < this.tutorialDataList.Count; i++ )
		{
			// Each step is deep-cloned, so editing the result leaves the serialized list
			// untouched.
			ret.Add( this.tutorialDataList[i].Clone() );
		}

		return ret;
	}

	// カーソルの左右の向き
	public static float CursorDirectionX(ushort cursorPos)
	{
		float[] tempData = {-1,-1, 1, 1};
		// cursorPos above 3 throws IndexOutOfRangeException; the indices follow TutorialCursorPos.
		return tempData[cursorPos];
	}

	// カーソルの上下の向き
	public static float CursorDirectionY(ushort cursorPos)
	{
		float[] tempData = {1,-1,-1, 1};
		return tempData[cursorPos];
	}

	// カーソルの回転輪の向き
	public static float CursorRotation(ushort cursorPos)
	{
		// Angles pair with the direction tables; for BottomRight (2) they give x +1, y -1 and 45
		// degrees.
		float[] tempData = {-135,-45, 45, 135};
		return tempData[cursorPos];
	}

}
