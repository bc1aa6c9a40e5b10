/*
 * Fills one confirmation slot. SetState creates the icon for the slot index; a slot with null data
 * or a chara_id below 1 is ejected and its unit cleared. Otherwise unit comes from EditUnitData,
 * with the selected flag taken from IsExsistCharaData.
 */
using Net;
using UnityEngine;

public class ConfirmListItemUnit : ListItemUnitBase
{
	public Unit unit;

	public void SetState(int _index, CharaData _charaData, bool _isLongPress, ExternalData _ed)
	{
		CreateUnitIcon(_index);
		SetUnitIcon(_charaData, _isLongPress, _isChangePosition: true);
	}

	private void SetUnitIcon(CharaData _charaData, bool _isLongPress, bool _isChangePosition)
	{
		if (_charaData == null)
		{
			unitIconBase.SetEject();
			unit = null;
		}
		else if (_charaData.chara_id < 1)
		{
			unitIconBase.SetEject();
			unit = null;
		}
		else
		{
			bool selected = ed.IsExsistCharaData(_charaData.chara_no);
			bool pickup = _isLongPress ? true : false;
			unit = unitIconBase.EditUnitData(selected, pickup, _isChangePosition, _charaData, _isDead: false, _isMe: true, InfiniteScrollItemBase.SortType.Level, null, null, 1u, _isRift: false, _isGetParam: true);
		}
	}
}
