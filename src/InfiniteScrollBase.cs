/*
 * Base behaviour for a vertical list of fixed-height cells laid over an EndlessScroller. A
 * subclass calls SetItemSizeParameter, or the product-shop variant, with the item count. That call
 * works out the content height, sizes the table's BoxCollider, copies the heights into the table,
 * then rebuilds the scroll bar and restarts the slide-in. Each frame, Update shows the hidden
 * scroll bar once the slide-in has finished (or at once if there is none) and advances the
 * auto-scroll state machine. GetIdPos and the MoveWindow methods rely on contentsHeight, so a
 * sizing method must run before them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class InfiniteScrollBase : MonoBehaviour
{
	public ManagerPageBase mpb;
	public EndlessScroller table;
	public BoxCollider tableCllider;
	public GameObject listItemPrefab;
	public GameObject scrollBar;
	public UIPanel scrollPanel;

	public UIPanel Panel
	{ 
		get { return panel; }
		set { panel = value; }
	}
	public InfiniteScrollBar ScrollBarClass
	{ 
		get { return scrollBarClass; }
		set { scrollBarClass = value; }
	}

	public PageMenuSlideIn slideIn;
	public PageMenuSlideIn.State state = PageMenuSlideIn.State.Start;
	/// <summary>
	/// -1 marks "no top row known yet", so the next UpdateList in a subclass treats the position as
	/// changed; ResetListItems puts it back to -1.
	/// </summary>
	protected int beforeIdPos = -1;
	public int max;
	public float cellWidth = 602f;
	public float cellHeight = 100f;
	public float cellPadiding = 8f;
	protected float posScrollY;
	protected float totalHeight;
	/// <summary>
	/// Added to the table's totalHeight on top of the cell-based height; InfiniteScrollList raises
	/// it to 50 before sizing.
	/// </summary>
	protected float offsetHeight = 20f;
	/// <summary>
	/// Extra height per item reported by ed.getProductRookieCount, used only by
	/// SetItemSizeParameterProductShop.
	/// </summary>
	protected float rookieItemPadding = 40f;
	protected float headPadiding;
	protected float totalPadiding;
	protected GameObject scrollBarObj;
	private UIPanel panel;
	private InfiniteScrollBar scrollBarClass;
	/// <summary>
	/// Pitch of one row (cellHeight + cellPadiding); stays 0 until a sizing method runs.
	/// </summary>
	protected float contentsHeight;
	protected int itemMax;

	public List<InfiniteScrollItemBase> cacheListItems = new List<InfiniteScrollItemBase>();

	/// <summary>
	/// Caps the cache at table.viewCount entries; items offered beyond that are dropped, not
	/// queued.
	/// </summary>
	protected void AddCacheListItem(InfiniteScrollItemBase _itemBase)
	{
		if (cacheListItems.Count >= table.viewCount) return;

		cacheListItems.Add(_itemBase);
	}

	/// <summary>
	/// Returns the first cached item whose UpdateTableItem reports it has left the band around the
	/// window, or null if all are in range.
	/// </summary>
	public InfiniteScrollItemBase getDeleteCacheListItem {
		get {
			foreach (InfiniteScrollItemBase i in cacheListItems) {
				InfiniteScrollItemBase _del = i.UpdateTableItem();

				if (_del != null) {
					return _del;
				}
			}
			return null;
		}
	}

	public bool isSlideCntents {
		get { return this.slideIn != null; }
	}

	public ExternalData ed {
		get { return SingleObject<ExternalData>.instance; }
	}

	public SceneManager sm {
		get { return SingleObject<SceneManager>.instance; }
	}

	/// <summary>
	/// Looks up the page Tween once so auto-scroll can wait for page animations to finish.
	/// </summary>
	public virtual void Start()
	{
		GetPageTeen();
	}

	public virtual void Update()
	{
		// CreateScrollBar leaves the bar inactive; this block activates it when the slide-in
		// reaches its end state, or immediately when there is no slide-in.
		if (scrollBarClass != null && !scrollBarClass.gameObject.activeSelf) {
			if (slideIn != null && this.state != PageMenuSlideIn.State.End) {
				if (slideIn.isEndState) {
					this.state = PageMenuSlideIn.State.End;
					scrollBarClass.gameObject.SetActive(true);
				}
			} else if (slideIn == null) {
				this.state = PageMenuSlideIn.State.End;
				scrollBarClass.gameObject.SetActive(true);
			}
		}

		// 自動スクロール処理
		UpdateAutoScroll();
	}

	public virtual void UpdateList()
	{
	}

	/// <summary>
	/// The panel is resolved once: scrollPanel's UIPanel first, otherwise the nearest UIPanel above
	/// the table.
	/// </summary>
	public virtual void CreateScrollBar()
	{
		if (this.panel == null) {
			if (scrollPanel != null) {
				panel = scrollPanel.GetComponent<UIPanel>();
			} else {
				this.panel = table.GetComponentInParent<UIPanel>();
			}
		}
		// Set before the scrollBar check so the table learns its window height even when no bar
		// prefab is assigned.
		table.windowHeight = this.panel.height;

		if (scrollBar == null) return;

		// The old bar is destroyed before the height check, so content that shrinks to fit the
		// panel ends up with no bar.
		if (this.scrollBarObj != null) {
			Destroy(this.scrollBarObj);
		} 

		if (table.totalHeight <= this.panel.height) return;

		this.scrollBarObj = Instantiate(this.scrollBar) as GameObject; 
		Transform _transform = this.scrollBarObj.transform;
		_transform.parent = this.panel.transform;
		_transform.localScale = Vector3.one;
		Vector2 paneldSize = GetPanelSize();
		// Pins the bar to the panel's right edge (less 10 units) and top edge, offset by the clip
		// centre; e.g. size 640x960 with clip at (0,0) gives (310, 480, 0).
		_transform.localPosition = new Vector3(
			paneldSize.x / 2f + this.panel.finalClipRegion.x - 10f,
			paneldSize.y / 2f + this.panel.finalClipRegion.y,
			0f);

		this.scrollBarClass = this.scrollBarObj.GetComponent<InfiniteScrollBar>();
		if (this.scrollBarClass != null) {
			// Resetting state to Start lets Update wait for the slide-in again before showing the
			// new bar.
			state = PageMenuSlideIn.State.Start;
			this.scrollBarClass.Initalize(table, this.panel.height);
			this.scrollBarClass.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Uses the UniversalClippingPanel's Size when one is attached, otherwise the UIPanel's view
	/// size.
	/// </summary>
	public Vector2 GetPanelSize()
	{
		var clippingPanel = panel.GetComponent<UniversalClippingPanel>();
		if (clippingPanel == null) {
			return panel.GetViewSize();
		} else {
			return clippingPanel.Size;
		}
	}

	public void SetActiveScrollBar(bool _flag)
	{
	}

	/// <summary>
	/// Activated by SetAutoScroll and deactivated when the auto-scroll completes.
	/// </summary>
	public GameObject autoScrollMaskRoot;

	/// <summary>
	/// 位置を合わせる
	/// </summary>
	public void SelectTartgetItem(int _index)
	{
		// Returns for an empty list or a missing table; an index equal to max still passes.
		if (this.max < 1) return;
		if (table == null) return;
		if (this.max < _index) return;

		// Lifts the chosen item to about two rows above the bottom of a viewCount-row window. With
		// viewCount 6 and index 10: 11 - 4 = 7, so y = 7 * cellHeight; index 2 gives -1, which is
		// clamped to 0.
		int _SelectIndex = Mathf.Clamp((_index + 1) - (table.viewCount - 2), 0, 999);

		table.transform.localPosition = new Vector3(0, _SelectIndex * table.cellHeight);
	}

	public void ResetScrollPosition()
	{
		if (table != null) {
			table.transform.localPosition = Vector3.zero;
		}
	}

	public void DestroyScrollBar()
	{
		if (this.scrollBarObj != null) {
			Destroy(this.scrollBarObj);
			this.scrollBarObj = null;
		}
	}

	public void SetSliderContents()
	{
		// Restarts the slide-in only after its previous run has ended and while this component is
		// active.
		if (slideIn && slideIn.isEndState && isActiveAndEnabled) {
			slideIn.Initialize();
		}
	}

	public void ResetSlideInPosition()
	{
		if (slideIn) {
			this.slideIn.ResetPosition();
		}
	}

	/// <summary>
	/// アイテムの大きさ
	/// </summary>
	protected void SetItemSizeParameter(int _itemMax)
	{
		itemMax = _itemMax;

		// For 5 items at 100 high with 8 padding: 500 + 6*8 = 548. That padding counts one gap
		// above, one below and one between each pair of items.
		totalHeight = (this.cellHeight * _itemMax) + (this.cellPadiding * (_itemMax + 1));
		BoxCollider _BoxCollider = table.GetComponent<Collider>() as BoxCollider;
		_BoxCollider.size = new Vector3(this.cellWidth, this.totalHeight, 1f);
		// The centre is -274 + 50 = -224 for that example, so the collider starts half a cell
		// above the table origin and runs downward.
		_BoxCollider.center = new Vector3(0f, (this.totalHeight * -0.5f) + (this.cellHeight * 0.5f), 0f);

		// With the default offsetHeight of 20 the table gets 568; this must be set before
		// CreateScrollBar, which compares it with the panel height.
		table.totalHeight = this.totalHeight + this.offsetHeight;
		table.cellHeight = this.cellHeight;
		contentsHeight = this.cellHeight + this.cellPadiding;

		CreateScrollBar();
		SetSliderContents();
	}

	protected void SetItemSizeParameterProductShop(int _itemMax)
	{
		itemMax = _itemMax;

		// Same as SetItemSizeParameter plus headPadiding at the top and rookieItemPadding for each
		// rookie product.
		totalHeight = headPadiding + ((cellHeight * _itemMax) + (this.cellPadiding * (_itemMax + 1))) + (ed.getProductRookieCount * rookieItemPadding);
		BoxCollider _BoxCollider = table.GetComponent<Collider>() as BoxCollider;
		_BoxCollider.size = new Vector3(cellWidth, totalHeight, 1f);
		_BoxCollider.center = new Vector3(0f, (totalHeight * -0.5f) + (cellHeight * 0.5f), 0f);

		table.totalHeight = totalHeight + offsetHeight;
		table.cellHeight = cellHeight;
		contentsHeight = cellHeight + cellPadiding;

		CreateScrollBar();
		SetSliderContents();
	}
	
	/// <summary>
	/// Copies the dictionary into a list; a _sortType of 0 orders keys ascending, and any other
	/// value orders them descending.
	/// </summary>
	public static List<KeyValuePair<int, bool>> SortByMissionList(Dictionary<int, bool> dict, int _sortType)
	{
		List<KeyValuePair<int, bool>> _MissionList = new List<KeyValuePair<int, bool>>(dict);
		_MissionList.Sort((KeyValuePair<int, bool> kvp1, KeyValuePair<int, bool> kvp2) => {
			if (_sortType == 0) {
				return kvp1.Key - kvp2.Key;
			} else {
				return kvp2.Key - kvp1.Key;
			}
		});
		return _MissionList;
	}

	/// <summary>
	/// Linear scan for the row whose band [i*contentsHeight, (i+1)*contentsHeight) holds the
	/// table's y. With a pitch of 108, y 250 gives 2. A negative y, or a y past the last row, falls
	/// through to the fallback.
	/// </summary>
	protected int GetIdPos(bool isOneMinus = false)
	{
		for (int i = 0; i < max; i++) {
			if (i * contentsHeight <= table.transform.localPosition.y) {
				if ((i + 1) * contentsHeight > table.transform.localPosition.y) {
					return i;
				}
			}
		}

		//アイテムがある先の場合 -1を返す
		if (isOneMinus) {
			return -1;
		}

		return 0;
	}

	protected bool IsCache(int _listNo)
	{
		// The foreach casts each entry to InfiniteScrollItemUnitList, so any other item type in
		// the cache throws InvalidCastException.
		foreach (InfiniteScrollItemUnitList _item in cacheListItems) {
			if (_item.listNo == _listNo) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Clears the row tracking and padding, then destroys every child of the table. With
	/// _isPositionReset, it also scrolls to the top and returns the slide-in to its start.
	/// </summary>
	public void ResetListItems(bool _isPositionReset = false)
	{
		beforeIdPos = -1;
		headPadiding = 0;
		totalPadiding = 0;

		if (table) {
			foreach (Transform t in table.transform) {
				Destroy(t.gameObject);
			}

			NGUITools.DestroyChildren(table.transform);

			if (_isPositionReset) {
				ResetScrollPosition();
			}
		}

		if (_isPositionReset) {
			ResetSlideInPosition();
		} else {
			SetActiveScrollBar(false);
		}
	}


	/// <summary>
	/// Expects scrollPanel to be assigned; nothing changes when it has no UniversalClippingPanel.
	/// </summary>
	public void SetUniversalClippingPanelMode(UniversalClippingPanel.Mode _mode)
	{
		UniversalClippingPanel _panel = scrollPanel.GetComponent<UniversalClippingPanel>();

		if (_panel != null) {
			_panel.ChangeMode(_mode);
		}
	}

	#region AutoScrollState
	/// <summary>
	/// None is idle, Start waits for the page tween to stop, and Update waits for the scroller to
	/// come to rest.
	/// </summary>
	private enum AutoScrollState
	{
		None,
		Start,
		Update,
	}

	/// <summary>
	/// Only arms the state machine; the move itself begins in a later Update. Calling again before
	/// completion replaces the index and callback.
	/// </summary>
	public void SetAutoScroll(int _index, Action _callback)
	{
		if (autoScrollMaskRoot != null) {
			autoScrollMaskRoot.SetActive(true);
		}

		autoScrollState = AutoScrollState.Start;
		autoScrollIndex = _index;
		autoScrolledCallback = _callback;
	}
	private AutoScrollState autoScrollState = AutoScrollState.None;
	protected int autoScrollIndex;
	protected Action autoScrolledCallback;
	protected Tween pageTween;
	private void GetPageTeen()
	{
		if (pageTween == null) {
			// Includes inactive components; the first one found on this object or a parent is
			// cached.
			var teens = GetComponentsInParent<Tween>(true);
			pageTween = teens.FirstOrDefault();
		}
	}
	private bool IsPageTeewing()
	{
		return (pageTween != null && pageTween.IsActive);
	}

	private void UpdateAutoScroll()
	{
		switch (autoScrollState) {
		case AutoScrollState.None :
			break;
		case AutoScrollState.Start : 
			if (!IsPageTeewing()) {
				autoScrollState = AutoScrollState.Update;
				MoveWindowBottom(autoScrollIndex);
			}
			break;
		case AutoScrollState.Update :
			// Completion needs no running page tween and an exact zero scroll delta. The mask is
			// then hidden and the callback runs once, as the state returns to None.
			if (!IsPageTeewing() && Mathf.Abs(table.mDeltaScrollY) == 0f) {
				autoScrollState = AutoScrollState.None;
				if (autoScrollMaskRoot != null) {
					autoScrollMaskRoot.SetActive(false);
				}
				if (autoScrolledCallback != null) {
					autoScrolledCallback();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Converts the item's top offset into a 0..1 position over the scrollable range. With
	/// totalHeight 1100, windowHeight 500 and pitch 108, index 3 gives 324 / 600 = 0.54.
	/// </summary>
	public void MoveWindowTop(int _index)
	{
		float height = (table.totalHeight >= table.windowHeight) ? (table.totalHeight - table.windowHeight) : 0f;
		float target = contentsHeight * _index;
		table.MovePositionPress( Mathf.Clamp01(target / height), 0.2f);

	}

	public void MoveWindowBottom(int _index)
	{
		// Places the item relative to the last one: target = range - pitch * (itemMax - 1 -
		// index). With itemMax 10, index 7, range 600 and pitch 108, this gives 384 / 600 = 0.64.
		// A zero range maps to 0.
		float maxDiff = Mathf.Max(0, itemMax - 1);
		float height = (table.totalHeight >= table.windowHeight) ? (table.totalHeight - table.windowHeight) : 0f;
		float target = height - contentsHeight * (maxDiff - _index);
		table.MovePositionPress( Mathf.Clamp01((height > 0f) ? (target / height) : 0f), 0.2f);
	}

	public void MoveWindowCenter(int _index)
	{
	}
	#endregion
}
