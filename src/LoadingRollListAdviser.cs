/*
 * Infinite-scroll roll list for download tips. Awake builds one page symbol per tip title, shows
 * the first tip and lights the first symbol. Each Update, while the spring panel is active, it
 * turns the scroll view's x position into a page index and refreshes symbols and tip text. Both
 * symbols and tips use the index kept in target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region CLASS
public class LoadingRollListAdviser : RollListAdviser
{
    #region PROPATIES

    public float defaultWidth { get; private set; }

    #endregion

    #region VARIABLES
    public float rate;

    // ページング用コンポーネント
    public int max;
    public UILabel text;
    public UILabel title;
    public GameObject pageSymbolPrefab;			// ページングプレハブ
    public UIGrid loadingParent;					// ページングの親
	[HideInInspector]
    public List<UISprite> images;				// ページングのアイコン
    #endregion

    #region FUNCTION
    public override void Awake()
    {
        base.Awake();
        // The scroll view's starting x is kept in defaultWidth.
        defaultWidth = scrollView.localPosition.x;
        // rate uses max as it stands before the next line replaces it with the tip title count.
        rate = max / itemSize;
        max = GameConfig.downLoadTipsTitleList.Count;

        // ページング表示
        CreatePageSymbols(max);

        // Must follow CreatePageSymbols so the first page is shown alongside the symbols.
        SetTips(0);

        // 現在のページ数で初期化する
        ResetImages(0);		// 現在のページ数
    }

    // ページング用記号の生成
    private void CreatePageSymbols(int _pageCount)
    {
        // 既に設定されていたら抜ける
        if (this.images.Count > 0) { return; }

        // _pageCount数分生成する
        for (int i = 0; i < _pageCount; i++)
        {
            Transform symbol = ResourceManager.CreateObject <Transform> ( pageSymbolPrefab, loadingParent.transform);
            symbol.parent = loadingParent.transform;
            symbol.localScale = Vector3.one;
            this.images.Add (symbol.GetComponent< UISprite > ());
        }

        // ページング記号を画面中央に置くために、アイテムの数で座標調整
        loadingParent.maxPerLine = _pageCount;
        loadingParent.Reposition();
    }

    // ページング表示を現在のページ数で初期化する
    public void ResetImages(int _current)
    {
        foreach (UISprite image in images)
        {
			// All symbols are turned off first so exactly one, the current page, ends up on.
			image.spriteName = "slide_paging_off";
        }
		images[_current].spriteName = "slide_paging_on"; // on
    }

    /// <summary>
    /// Sets the tip title and text for the given page.
    /// </summary>
    public void SetTips( int _targetIndex )
    {
        // An index past the end of either list uses an empty id, so title and text are looked up
        // independently.
        string titleId = GameConfig.downLoadTipsTitleList.Count <= _targetIndex ? string.Empty : GameConfig.downLoadTipsTitleList[_targetIndex];
        this.title.text = ed.GetLanguageData( titleId );

        string textId = GameConfig.downLoadTipsTextList.Count <= _targetIndex ? string.Empty : GameConfig.downLoadTipsTextList[_targetIndex];
        this.text.text = ed.GetLanguageData( textId );
    }

    public void Update()
    {
        // 無限スクロール
        if (springPanel.isActiveAndEnabled)
        {
            Vector3 position = scrollView.localPosition;
            // Position divided by item size, rounded to one decimal and then truncated by the int
            // cast.
            double num = System.Math.Round((double)(position.x / itemSize), 1);
            int remainder = (int)(num) % max;
            // Example: max 5, itemSize 100. At x = -250, num is -2.5 and remainder is -2, so
            // target is 2. At x = 300, remainder is 3, so target is |3 - 5| = 2.
            target = Mathf.Abs((remainder <= 0) ? remainder : remainder - max);
            ResetImages(target);
            SetTips( target );
        }
    }
    #endregion
}
#endregion
