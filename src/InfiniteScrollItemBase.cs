/*
 * Base for a row in an EndlessScroller list, plus shared sort enums and saved sort/filter state.
 * The owning list sets listNo, mParentTrans and manager. UpdateTableItem then adds the table
 * offset to the row offset and returns the row when it lies outside a band two cells beyond the
 * window, so the list can recycle it. Drag and press events on a row go to the scroller, which is
 * looked up inside UpdateTableItem, so forwarding does nothing until that has run once. SFState
 * holds a working Data and a shelved copy that Keep and Take copy between.
 */
using UnityEngine;
using System;
using System.Linq;

public class InfiniteScrollItemBase : LanguageUtil
{
	public enum FriendTimeType {
		Months,
		Days,
		Hours,
		Minute,
	}

	public enum SortOrder {
		up,
		down,
	}

	public enum SortType {
		None = -1,
		Attribute = 0,
		Level = 1,
		Hp = 2,
		Attack = 3,
		Reach = 4,
		Rare = 5,
		Cost = 6,
		GetTime = 7,
		MixCount = 8,
		Luck = 9,
		Plus = 10,
		Favorite = 11,
		SubAttribute = 12,
		Type = 13,
		SubType = 14,
		RegNo = 15,
		LastPlay = 16,
		ExLimit = 17,
		Affiliation = 18,
		L_Hp = 30,
		L_Attack = 31,
		L_Speed = 32,
		L_Reach = 33,
		L_Plus = 34,
		CharNo = 50,
		ListNo = 51,
		Tokkou = 60,
		NextStepDialog = 80,
	}
	/// <summary>
	/// data is the live sort/filter setting; shelve is a snapshot that Keep saves and Take
	/// restores.
	/// </summary>
	[Serializable]
	public class SFState {
		[Serializable]
		public class Data {
			public int sortOrFilter;
			public int sortType;
			public int sortOrder;
			/// <summary>
			/// Every filter slot starts true, meaning every value passes.
			/// </summary>
			public bool[] filterAttrs = Enumerable.Repeat(true, GameConfig.UNIT_ATTRIBUTE_MAX).ToArray();
			public bool[] filterRares = Enumerable.Repeat(true, 10).ToArray();
			public bool[] filterTypes = Enumerable.Repeat(true, 22).ToArray();
			public bool[] filterBlazing = Enumerable.Repeat(true, 10).ToArray();
		}
		public Data data = new Data();

		private Data shelve = new Data();

		/// <summary>
		/// Copies element by element into the existing shelve arrays, so the two never share
		/// arrays. CopyTo throws when a source array is longer than its destination, because the
		/// checks only pad short arrays.
		/// </summary>
		public void Keep()
		{
			CheckFilterRares();
			CheckFilterType();
			shelve.sortOrFilter = data.sortOrFilter;
			shelve.sortType = data.sortType;
			shelve.sortOrder = data.sortOrder;
			data.filterAttrs.CopyTo(shelve.filterAttrs, 0);
			data.filterRares.CopyTo(shelve.filterRares, 0);
			data.filterTypes.CopyTo(shelve.filterTypes, 0);
			data.filterBlazing.CopyTo(shelve.filterBlazing, 0);
		}

		public void Take()
		{
			CheckFilterRares();
			CheckFilterType();
			data.sortOrFilter = shelve.sortOrFilter;
			data.sortType = shelve.sortType;
			data.sortOrder = shelve.sortOrder;
			shelve.filterAttrs.CopyTo(data.filterAttrs, 0);
			shelve.filterRares.CopyTo(data.filterRares, 0);
			shelve.filterTypes.CopyTo(data.filterTypes, 0);
			shelve.filterBlazing.CopyTo(data.filterBlazing, 0);
		}


		/// <summary>
		/// Array.Resize fills the added slots with false, so padded entries begin filtered out.
		/// </summary>
		private void CheckFilterRares()
		{
			if (data.filterRares.Length < 10) {
				Array.Resize(ref data.filterRares, 10);
			}
			if (shelve.filterRares.Length < 10) {
				Array.Resize(ref shelve.filterRares, 10);
			}
			if (data.filterBlazing.Length < 10) {
				Array.Resize(ref data.filterBlazing, 10);
			}
			if (shelve.filterBlazing.Length < 10) {
				Array.Resize(ref shelve.filterBlazing, 10);
			}
		}

		private void CheckFilterType()
		{
			if (data.filterTypes.Length < 22) {
				Array.Resize(ref data.filterTypes, 22);
			}
			if (shelve.filterTypes.Length < 22) {
				Array.Resize(ref shelve.filterTypes, 22);
			}
		}

		/// <summary>
		/// NORMAL selects filterRares and every other rare type selects filterBlazing; the live
		/// array is returned, so writes change data.
		/// </summary>
		public bool[] getRareFilterArray(GameConfig.RareType type)
		{
			switch (type) {
			case GameConfig.RareType.NORMAL: return data.filterRares;
			default: return data.filterBlazing;
			}
		}

		public UnitFilter getFilter()
		{
			UnitFilter retVal = new UnitFilter();
			retVal.SetAttributes(data.filterAttrs);
			retVal.SetRares(data.filterRares);
			retVal.SetBlazing(data.filterBlazing);
			retVal.SetTypes(data.filterTypes);
			return retVal;
		}
	}

	public class ListItemBase
	{
		public int listNo;
		public int index; 

		public ListItemBase(int _listNo, int _index)
		{
			this.listNo = _listNo;
			this.index = _index;
		}
	}

	public AudioManager am {
		get { return SingleObject<AudioManager>.instance; }
	}

	public int listNo;
	public Transform mParentTrans;
	public GameObject manager;

	protected Transform mTrans;
	protected Vector3 mPosition;
	protected Vector3 mLocalPosition;
	protected EndlessScroller scroller;

	/// <summary>
	/// True once the owning list has assigned both manager and mParentTrans.
	/// </summary>
	public bool isInitialize {
		get { return manager != null && mParentTrans != null; }
	}

	public virtual void Awake()
	{
		this.mTrans = this.transform;
		this.mPosition = this.mTrans.position;
		this.mLocalPosition = this.mTrans.localPosition;
	}

	/// <summary>
	/// Returns null for a row with no parent. The parent must carry an EndlessScroller, or the
	/// cellHeight read below fails.
	/// </summary>
	public InfiniteScrollItemBase UpdateTableItem()
	{
		if (mParentTrans == null) return null;

		if (scroller == null) {
			scroller = mParentTrans.GetComponent<EndlessScroller>();
		}

		Vector3 _pos = mParentTrans.localPosition + this.mTrans.localPosition;

		// With cellHeight 100 and windowHeight 500, a row is kept while y is in (-700, 200] and
		// returned as out of range otherwise.
		if (_pos.y > (scroller.cellHeight * 2) || _pos.y <= -(scroller.windowHeight + (scroller.cellHeight * 2))) {
			return this;
		}

		return null;
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Forwards so dragging on a row scrolls the list; this is a no-op until the scroller is
	/// cached.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if (scroller) {
			scroller.OnDrag(delta);
		}
	}

	public void OnPress(bool isPressed)
	{
		if (scroller) {
			scroller.OnPress(isPressed);
		}
	}
}
