/*
 * Configures the home carousel scroll view: Awake stores the starting scroll height, and Start and
 * SetIListItem center the view on an index. Each LateUpdate derives the centered item index from
 * the scroll x and snaps back to it after drags end. ImageMove steps that index with wraparound,
 * and ResetPosition lays the items out again from index 0.
 */
using UnityEngine;
using System.Collections.Generic;

// ホーム画面のローリングリストのアドバイザー.
public class HomeRollListAdviser : RollListAdviser
{
	// ----------- 公開変数 -------------.
    public const float range = 450f;

    public float angle = 60;
	public List<HomeListItem> homeListItems = new List<HomeListItem>();
    public float defaultHeight { get; private set; }    // デフォルトの高さ.
	public bool isInitialize { get; private set; }	// 初期化を行ったか.

    public Transform homeScroll;    // スクロール.

	public float stockScrollWidth;

	public Transform[] homeRings;
	public GameObject sceneHome = null;

	private bool isSet = false;
	private bool isScrollDrag = false;
	
	public override void Awake()
    {
        base.Awake();

        // 現在のスクロール高さを取得し退避しておく.
        defaultHeight = scrollView.localPosition.y;
        homeScroll = transform;
    }

	public override void Start()
	{
		base.Start();

		Initialize(0);

		stockScrollWidth = scrollView.localPosition.x;
	}

	// アイテムを取得して、アイテムにこのクラスを参照させる.
	public void SetIListItem()
	{
		int i = 0;

		foreach (HomeListItem h in homeListItems)
		{
			// i stays below Count, so each item simply gets its list position.
			h.index = (i % homeListItems.Count);
			h.rollListAdviser = this;
			i++;
		}

		// Recenters on the reel index held by UIManager, then stores the scroll x.
		Initialize(SingleObject<UIManager>.instance.getHomeReelButtonIndex);

		stockScrollWidth = scrollView.localPosition.x;

		isInitialize = true;
	}

	// 位置をリセットする.
	public void ResetPosition()
	{
		// クリッピングできているか.
		if (springPanel != null)
		{
			springPanel.enabled = false;
		}

		Vector3 localPosition = panel.transform.localPosition;
		Vector2 clipOffset = panel.clipOffset;
		clipOffset.x = 0 * itemSize;
		localPosition.x = -clipOffset.x;
		panel.clipOffset = clipOffset;
		panel.transform.localPosition = localPosition;

		// 一度ずつリセットする.
		for (int i = 0; i < homeListItems.Count; i++)
		{
			homeListItems[i].transform.localPosition = new Vector3(i * itemSize, 0);
			homeListItems[i].gameObject.SetActive(true);
		}

		if(scrollViewScript != null) { scrollViewScript.InvalidateBounds(); }

		// 中央に移動する.
		centerOnChild.CenterOn(homeListItems[0].transform);

		if (panel.onClipMove != null) { panel.onClipMove(panel); }

		target = 0;
	}
	public void LateUpdate()
    {
        if(!isSet)
        {
			// The drag flag is set on drag start and cleared only when centering finishes, so
			// snapping is suppressed in between.
			scrollViewScript.onDragStarted = () => { isScrollDrag = true; };
			scrollViewScript.centerOnChild.onFinished = () => { isScrollDrag = false; };
            SetCenterChild(0);
            isSet = true;
        }

        float pos;
        Vector3 scrollPos = scrollView.localPosition;
        // E.g. with itemSize 100, a scroll x of -230 gives pos -2 and target 2; with 5 items and
        // max 5, an x of 130 gives pos 1 and target |1 - 5| = 4.
        pos = Mathf.Round(scrollPos.x / itemSize);
        int dif = (int)pos % max;

        target = Mathf.Abs((dif <= 0) ? dif : dif - homeListItems.Count);

        // リボルビングしていないとき.
        if (!scrollViewScript.isDragging && !springPanel.isActiveAndEnabled && !isScrollDrag)
        {
            // カルーセルを戻している途中.
            if(scrollView.localPosition.x != springPanel.target.x )
            {
                SetCenterChild(target);
            }
        }

		if(SingleObject<ExternalData>.instance.isNowTutorialPlay) {
			SingleObject<TutorialManager>.instance.ChangeCursorHome(homeListItems[target].isOn);
		}		
    }

    public void ImageMove(int _dir)
    {
        int tmpTarget = target;

        tmpTarget += _dir;

        // Wraps around both ends; e.g. with max 5, target 4 and _dir 1, item 0 is centered.
        if (tmpTarget >= max)
        {
            tmpTarget = 0;
        }
        else if (tmpTarget < 0)
        {
            tmpTarget = max - 1;
        }

        SetCenterChild(tmpTarget);
    }
}
