/*
 * TokkouStageItem shows one stage's name, term and tokkou icons, and turns on its color tween once
 * the time left before its end date falls inside the notice window. TokkouStageRollListAdviser
 * creates one item per stage under contents and shows one at a time. To page, it places the next
 * item beside the current one, slides contents with a TweenPosition, and hides the outgoing item
 * when the tween ends. Paging comes from the arrow buttons or from a timer in Update. Page symbols
 * mark the current index for the first ten items. isPlayAnim blocks any new page change until the
 * running tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TokkouStageItem : MonoBehaviour
{
	public TokkouIconCreaterEx tokkouIconCreater;
	public TweenColor tweenColor;
	public UILabel tokkouStageLabel;
	public UILabel tokkouTermLabel;

	// 終了時間
	private System.DateTime endDate;
	// 終了通知時間
	private int noticeTime;
	// アニメ有効かどうか
	private bool isAnim;
	// 初期化完了しているかどうか
	private bool isInitialize;

	/// <summary>
	/// Tokkouステージアイテムのセッティング
	/// 流れる情報は「ステージ名」「期間」「Tokkou情報」「終了時間」
	/// </summary>
	public void SetTokkouStageItem(string _stageName, string _termText, bool[] _validTokkou, System.DateTime _endDate, int _noticeTime)
	{
		tokkouStageLabel.text = _stageName;
		tokkouTermLabel.text = _termText;
		endDate = _endDate;
		noticeTime = _noticeTime;
		// isAnim is cleared so that CheckAnimation checks again, because it returns early once
		// isAnim is true.
		isAnim = false;
		CheckAnimation();
		tokkouIconCreater.CreateIcon();
		tokkouIconCreater.SetIcon(_validTokkou);
		// Update checks the timing only after this flag is set, so an item that was never set up
		// does nothing.
		isInitialize = true;
	}

	void Update()
	{
		if(isInitialize)
		{
			CheckAnimation();
		}
	}

	/// <summary>
	/// 終了通知時間と現在時間を比較して、アニメを判別する
	/// </summary>
	public void CheckAnimation()
	{
		// Once the flash starts it stays on, even after the end time passes. Only
		// SetTokkouStageItem clears it.
		if (isAnim)
		{
			return;
		}

		// 現在の時間と終了時間を比較する
		double diffDateTime = (endDate - TimeUtility.GetNow()).TotalSeconds;
		
		// noticeTime is counted in seconds. With noticeTime 3600 and the end 30 minutes away, diff
		// is 1800, so the flash starts. After the end time, diff is negative and it stays off.
		isAnim = (diffDateTime > 0 && diffDateTime < noticeTime);
		CheckTweenColor();
	}

	/// <summary>
	/// TweenColorの有効化チェック
	/// </summary>
	private void CheckTweenColor()
	{
		if (isAnim)
		{
			if (!tweenColor.enabled)
			{
				tweenColor.enabled = true;
			}
		}
		else
		{
			if (tweenColor.enabled)
			{
				tweenColor.enabled = false;
			}
		}
	}
}

public class TokkouStageRollListAdviser : MonoBehaviour
{
	public UnityEngine.Transform contents;
	public UIPanel scrollViewPanel;
	public GameObject arrowButtonParent;
	public GameObject pageSymbol;
	public GameObject tokkouStagePrefab;
	private TweenPosition tweenPosition;
	private EventDelegate eventDelegate;
	private const int VIEW_TOKKOU_NUM = 10; // 表示可能な、Tokkouステージ数

	[Header("<Tween Position 設定>")]
	[Header("表示物の間隔")]
	public float tweenOffset;
	[Header("自動切り替えの秒数")]
	public float autoTweenDuration;
	[Header("クリック切り替えの秒数")]
	public float clickTweenDuration;

	// 表示物同士の間隔　＋　コンテンツサイズ
	private float itemSetPosX;
	// 今表示されているアイテムの登録番号<tokkouStageList>
	private int currentIndex;
	// 実際のセットしたリストカウント
	private int maxCount;
	// 自動クリックのタイマー
	private int pageTimer;
	// 秒数で計算
	private float pageTimerF;
	// モーションしているかどうか
	private bool isPlayAnim;


	// リストのボタンアニメ
	private List<UISprite> symbolSpriteList = new List<UISprite>();
	private List<TokkouStageItem> tokkouStageList = new List<TokkouStageItem>();

    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	void Update()
	{
		if (tokkouStageList.Count > 0)
		{
			// 動的に生成されたPageSymbolは、GameObject立ち上がり時に、
			// 親がないため微妙にずれるため
			pageSymbol.GetComponent<UIGrid>().Reposition();

			AutoAdvancePage();
		}
	}

	#region RollList

	/// <summary>
	/// RollListのセット
	/// ・PageManagerTokkou.SetTokkouList()
	/// </summary>
	public void SetRollList(List<ExternalData.TokkouStageInChara> _tokkouStages)
	{
		// Items from an earlier call are destroyed before the new list is built.
		ResetStageItem();

		// Tokkou終了時点でのお知らせ時間
		int noticeTime = ed.playerParamInfo.gashaEndTokkouNotice;

		foreach (ExternalData.TokkouStageInChara info in _tokkouStages)
		{
			TokkouStageItem tokkouStageItem = ResourceManager.CreateObject<TokkouStageItem>(tokkouStagePrefab, contents);

			string stageName = ed.GetLanguageData(info.tokkouStageData.stageName) +
				GetComplementString(info.GetGashaTokkouStageCategory());

			string stageTerm = string.Format(ed.GetLanguageData("system_978"),
				info.endDate.Year, info.endDate.Month, info.endDate.Day, info.endDate.Hour, info.endDate.Minute);

			bool[] validTokkou = info.param.GetValidTokkouType();

			tokkouStageItem.SetTokkouStageItem(stageName, stageTerm, validTokkou, info.endDate, noticeTime);

			tokkouStageList.Add(tokkouStageItem);
		}

		maxCount = tokkouStageList.Count;

		// With one stage, the arrows and symbols are hidden and AutoAdvancePage does nothing. With
		// no stages, SetRollItem(0) only sets currentIndex.
		if (_tokkouStages.Count > 1)
		{
			// 複数個存在する場合はボタン等を有効にする
			arrowButtonParent.SetActive(true);
			pageSymbol.SetActive(true);
			CreateSymbol();
		}
		else
		{
			arrowButtonParent.SetActive(false);
			pageSymbol.SetActive(false);
		}
		ResetTimer ();
		SetRollItem(0);


		// Xサイズはスクロールビューと表示物のサイズに依存する
		itemSetPosX = tweenOffset + scrollViewPanel.GetViewSize().x;
	}

	/// <summary>
	/// TokkouStageItemのアイテムのアクティブ切り替え
	/// </summary>
	private void SetRollItem(int _stageNum)
	{
		for (int i = 0; i < tokkouStageList.Count; i++)
		{
			bool setActive = (_stageNum == i);
			tokkouStageList[i].gameObject.SetActive(setActive);
		}

		currentIndex = _stageNum;
	}

	/// <summary>
	/// モーション開始時点では、次のステージのアイテムを有効化させる
	/// </summary>
	/// <param name="_isRight">TRUE：右、FALSE：左</param>
	/// <param name="_dur">Duration</param>
	private void SetActiveNextItem(bool _isRight, float _dur)
	{
		// While a tween runs, page requests are dropped, but the callers still reset the timer.
		if (isPlayAnim)
		{
			// 処理中は必要ないので抜ける
			return;
		}
		else
		{
			// 処理中になる
			isPlayAnim = true;
		}

		// 次は　何番目のアイテムか
		int countMax = tokkouStageList.Count;
		int nextCount = currentIndex;
		if (_isRight)
		{
			nextCount++;
		}
		else
		{
			nextCount--;
		}

		// The index wraps around. With 3 items, going right from 2 gives 0, and going left from 0
		// gives 2.
		if (nextCount >= countMax)
		{
			nextCount = 0;
		}
		else if (nextCount < 0)
		{
			nextCount = countMax - 1;
		}

		if (_isRight)
		{
			SetItemTweenMoveLeft(nextCount, _dur);
		}
		else
		{
			SetItemTweenMoveRight(nextCount, _dur);
		}
		// For indexes of 10 or more, no symbol is lit because ResetSymbolSprite skips indexes
		// outside the symbol list.
		ResetSymbolSprite(nextCount);
	}


	/// <summary>
	/// よく挙動確認して使うメソッド
	/// </summary>
	private void SetItemTweenMoveLeft(int _stageNum, float _dur)
	{
		// 対象アイテムを表示
		tokkouStageList[_stageNum].gameObject.SetActive(true);

		// 対象アイテムの位置調整
		Vector3 vec = tokkouStageList[currentIndex].transform.localPosition;
		// The next item is placed one step to the right of the current one. Contents then slides
		// left by the same amount, so the next item lands where the current one was shown.
		vec.x += itemSetPosX;
		tokkouStageList[_stageNum].transform.localPosition = vec;

		// 現在アイテムのポジション調整
		// 現在アイテムは非アクティブにし、処理終了する
		SetTweenPosition(tokkouStageList[currentIndex].gameObject, -itemSetPosX, _dur);

		// 現在のアイテムを書き換える
		currentIndex = _stageNum;
	}

	/// <summary>
	/// よく挙動確認して使うメソッド
	/// </summary>
	private void SetItemTweenMoveRight(int _stageNum, float _dur)
	{
		// 対象アイテムを表示
		tokkouStageList[_stageNum].gameObject.SetActive(true);

		// 対象アイテムの位置調整
		Vector3 vec = tokkouStageList[currentIndex].transform.localPosition;
		// Mirror of the left move: the next item sits one step to the left, and contents slides
		// right.
		vec.x -= itemSetPosX;
		tokkouStageList[_stageNum].transform.localPosition = vec;

		// 現在アイテムのポジション調整
		// 現在アイテムは非アクティブにし、処理終了する
		SetTweenPosition(tokkouStageList[currentIndex].gameObject, itemSetPosX, _dur);

		// 現在のアイテムを書き換える
		currentIndex = _stageNum;
	}

	/// <summary>
	/// 　GashaTCharaListItemから、Tokkouのカテゴリー名を取得し、
	/// ストーリーのNomalかHardか、サイドストーリーのNormalかHardかを、記述文字列で返す。
	/// </summary>
	private string GetComplementString(GashaTCharaListItem.GashaTokkouStageCategory _category)
	{
		switch (_category)
		{
			case GashaTCharaListItem.GashaTokkouStageCategory.StoryNormal:
			case GashaTCharaListItem.GashaTokkouStageCategory.SideStoryNormal:
				// Normal and Hard categories add a suffix in parentheses, and any other category
				// adds nothing.
				return string.Format("({0})", ed.GetLanguageData("common_name_375"));
			case GashaTCharaListItem.GashaTokkouStageCategory.StoryHard:
			case GashaTCharaListItem.GashaTokkouStageCategory.SideStoryHard:
				return string.Format("({0})", ed.GetLanguageData("common_name_376"));
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// オートページ送り
	/// NOTE：Updateで呼び出し
	/// </summary>
	private void AutoAdvancePage()
	{
		if (tokkouStageList.Count < 2)
		{
			return;
		}

		// タイマー
		pageTimer++;
		// pageTimer counts frames and pageTimerF counts seconds. At a target of 60 fps, the page
		// advances after 300 frames or 5 seconds, whichever comes first. Without a target frame
		// rate, only the frame count applies.
		pageTimerF += Time.deltaTime;

		if (pageTimer >= 300 || (Application.targetFrameRate > 0 && pageTimerF >= 300 / (float)Application.targetFrameRate))
		{
			SetActiveNextItem(true, autoTweenDuration);
			ResetTimer();
		}
	}
	#endregion

	#region PageSymbol

	/// <summary>
	/// シンボル制御
	/// （数が多い場合は途中から非表示(現在はMAX＝10)　)
	/// </summary>
	private void CreateSymbol()
	{
		// The first child is the template. It is kept, the other children are destroyed, and
		// clones of the template are made again.
		GameObject pageSymbol = this.pageSymbol.transform.GetChild(0).gameObject;
		symbolSpriteList.Clear();
		symbolSpriteList.Add(pageSymbol.GetComponent<UISprite>());

		// 子オブジェクトの破棄
		int symbolPrefabNum = this.pageSymbol.transform.childCount;
		for (int i = 1; i < symbolPrefabNum; i++)
		{
			Object.Destroy(this.pageSymbol.transform.GetChild(i).gameObject);
		}

		// どちらかの数が少ない前の値まで生成する
		// ステージ数が多い場合は、ページシンボルを表示しない。
		int loopNum = Mathf.Min(tokkouStageList.Count, VIEW_TOKKOU_NUM);
		for (int i = 1; i < loopNum; i++)
		{
			UISprite symbol = Object.Instantiate(pageSymbol).GetComponent<UISprite>();
			Transform t = symbol.transform;
			// Assigning parent keeps the world scale, so the local scale is reset to one after
			// moving the symbol under the grid.
			t.parent = this.pageSymbol.transform;
			t.localScale = Vector3.one;
			symbolSpriteList.Add(symbol);
		}

		this.pageSymbol.GetComponent<UIGrid>().Reposition();

		ResetSymbolSprite(0);
	}

	/// <summary>
	/// MEMO：ページ送りの都合上、途中から非表示になるのは　標準。
	/// </summary>
	private void ResetSymbolSprite(int _current)
	{
		foreach (UISprite sp in symbolSpriteList)
		{
			sp.spriteName = "slide_paging_02_off";
		}
		// Indexes with no symbol leave every symbol off.
		if (_current >= 0 && _current < symbolSpriteList.Count)
		{
			symbolSpriteList[_current].spriteName = "slide_paging_02_on";
		}
	}

	#endregion

	#region Process Manager

	/// <summary>
	/// 左ページチェンジボタン
	/// </summary>
	public void OnClickLeftPageChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		SetActiveNextItem(false, clickTweenDuration);
		// The timer is reset so that auto-advance waits a full period after a click.
		ResetTimer();
	}

	/// <summary>
	/// 右ページチェンジボタン
	/// </summary>
	public void OnClickRightPageChangeButton()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		SetActiveNextItem(true, clickTweenDuration);
		ResetTimer();
	}

	/// <summary>
	/// ロールリストの自動切り替え用時刻リセット
	/// </summary>
	public void ResetTimer()
	{
		pageTimer = 0;
		pageTimerF = 0;
	}

	public void ResetStageItem()
	{
		if (tokkouStageList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < tokkouStageList.Count; i++)
		{
			Destroy(tokkouStageList[i].gameObject);
		}
		tokkouStageList.Clear();
	}

	/// <summary>
	/// ItemのTweenの終了後処理
	/// </summary>
	private void FinishedActiveOff(GameObject _out)
	{
		// Clears the lock that SetActiveNextItem set, which allows the next page change.
		isPlayAnim = false;
		if (_out != null)
		{
			_out.gameObject.SetActive(false);
		}
	}

	public void SetTweenPosition(GameObject _out, float _offset, float _dur)
	{
		if (tweenPosition == null)
		{
			tweenPosition = contents.gameObject.AddComponent<TweenPosition>();
		}

		// The target is relative to where contents sits when the tween is started.
		Vector3 posVec = contents.localPosition;
		posVec.x += _offset;
		tweenPosition = TweenPosition.Begin(contents.gameObject, _dur, posVec);

		// EventDelegate.Set replaces earlier onFinished delegates, so only this call's outgoing
		// item is hidden when the tween ends.
		eventDelegate = EventDelegate.Set(tweenPosition.onFinished, () =>
		{
			FinishedActiveOff(_out);
		});
	}

	#endregion
}
