/*
 * A single menu row. Awake instantiates menuPrefab as a child at the row's origin and keeps its
 * UnitMenuListItem. SetData hands that item the menu id and the language id as its title. A click
 * plays the select sound at the volume from ExternalData, then executes the entry's onClick
 * delegate.
 */
using System;
using UnityEngine;

[Serializable]
public class InfiniteScrollListItem : InfiniteScrollItemBase
{
	public const float LIST_ITEM_MARGIN = 140f;

	#region SerializeField
	#endregion

	#region Field
	private Transform m_transform;
	public InfiniteScrollList scrollList;

	public GameObject menuPrefab;
	public InfiniteScrollListItemData menu;

	public UnitMenuListItem item;
	#endregion

	#region UnityFunction

	public override void Awake () 
	{
		base.Awake();
		m_transform = base.transform;

		GameObject _object = UnityEngine.Object.Instantiate(menuPrefab) as GameObject;
		Transform _objectTransform = _object.transform;

		_objectTransform.parent = m_transform;
		_objectTransform.localScale = Vector3.one;
		_objectTransform.localPosition = Vector3.zero;

		item = _object.GetComponent<UnitMenuListItem>();
	}

	public void SetData (int _menuId, string _title)
	{
		item.DebugListSetData(_menuId, _title);
	}

	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
	}
	#endregion

	public void OnClickSelectMenu()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
		menu.onClick.Execute();
	}
}
