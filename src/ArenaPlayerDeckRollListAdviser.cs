/*
 * Drives the player deck scroll list. Initialize snaps the panel to a given index. Each Update
 * derives the centered team from the scroll position, hides the left arrow on the first team and
 * the right arrow on the last, writes the team to ed while the spring panel runs, and tracks
 * whether the clip offset is moving.
 */
using UnityEngine;

/// <summary>
/// アリーナ用の回転リストのスクロールの挙動を管理する
/// </summary>
public class ArenaPlayerDeckRollListAdviser : RollListAdviser
{
    public float defaultWidth { get; private set; }

    public float rate;

    public UISprite RightArrowButton;

    public UISprite LeftArrowButton;

    /// <summary>
    /// Returns isPrevStatic, which is true while the panel's clip offset changes between frames and
    /// false once it has stayed put for two Update calls.
    /// </summary>
    public bool isRollListStatic
    {
        get { return this.isPrevStatic; }
    }

    public bool IsMove;
    private bool isPrevStatic = false;
    private float scrollPrevOffset;
    private int scrollStopCount = 0;

    public override void Awake ()
    {
        base.Awake ();
        this.defaultWidth = this.scrollView.localPosition.x;
        rate = ed.getPvPTeamCount / itemSize;
    }

	public override void Initialize(int _setIndex = 0)
	{
		base.Initialize(_setIndex);

		// 指定idに移動させる
		ResetPosition(_setIndex);
	}

	/// <summary>
	/// 指定idに移動させる
	/// </summary>
	/// <param name="_setIndex">Set index.</param>
	private void ResetPosition(int _setIndex)
	{
		// Moves the panel left and its clip offset right by the same amount, so the content shifts
		// while the visible area stays put, e.g. itemSize 200 and index 2 give x -400 and clip x
		// 400. The spring panel is then turned off so it can't pull the list back.
		var moveOffset = itemSize * _setIndex;
		// Update the scroll view's position
		var panelTrans = this.panel.transform;
		panelTrans.localPosition = panelTrans.localPosition.SetX(-moveOffset);
		var panelOffset = this.panel.clipOffset;
		this.panel.clipOffset = new Vector4(moveOffset, panelOffset.y);

		//スプリングパネルが動いていたら止める
		var springPanel = GetComponent<SpringPanel>();
		if (springPanel != null) springPanel.enabled = false;
	}

    public void Update ()
    {
		if(SingleObject<SceneManager>.isInstance)
		{
			if(SingleObject<SceneManager>.instance.isTransiting)
			{
				return;
			}
		}
		else
		{
			return;
		}

	    // Stops before the modulo below when the list is empty.
	    if (this.max < 1) return;

        float decimalValue;
        var position = this.scrollView.localPosition;
        decimalValue = Mathf.Round (position.x / itemSize);
        var targetIndex = (int)decimalValue % this.max;
        target = Mathf.Abs (targetIndex <= 0 ? targetIndex : ed.getPvPTeamCount - targetIndex);

        // 表示制御
        if (target <= 0) {
            LeftArrowButton.enabled = false;
        } else if (target > 0) {
            LeftArrowButton.enabled = true;
        }
        if (target >= max -  1) {
            RightArrowButton.enabled = false;
        } else if (target < max - 1) {
            RightArrowButton.enabled = true;
        }

        // 選択中チームの更新
        var prevIndex = ed.getCurrentPvPTeamNo - 1;
		if (springPanel.isActiveAndEnabled) {
			if (prevIndex != target) {
				var index = target + 1;
				ed.SetCurrentPvPTeam (index);
			}
		} 

        // 強制移動が分からないのでしょうがなくフレーム単位で回転しているかを見ることにした
        if (Mathf.Approximately (this.scrollPrevOffset, this.panel.clipOffset.x))
        {
            if (this.scrollStopCount < 2) {
                if (++this.scrollStopCount >= 2 && this.isPrevStatic) {
                    this.isPrevStatic = false;
                }
            }
        }
        else
        {
            if (!this.isPrevStatic) {
                this.isPrevStatic = true;
            }
            this.scrollPrevOffset = this.panel.clipOffset.x;
            this.scrollStopCount = 0;
        }
    }
}
