/*
 * Holds one shop product row in a single shape for both normal and limited shop master data, so
 * Product and the list handle them the same way. The normal constructor sets jewel_limited_id to
 * 0. The limited constructor sets shop_type to 0 and puts the limited IDs into jewel_shop_id and
 * sale_parent_jewel_shop_id. The parameterless constructor clears every field through Initialize.
 */
using System;

public class JewelShopListData
{
	public ushort	jewel_shop_id;
	public ushort	shop_type;
	public ushort	jewel_limited_id;
	public string	consume_item_package;
	public string	get_item_package;
	public byte		limited_time_flag;
	public string	new_withdraw_date;
	public ushort	get_count;
	public byte		sale_flag;
	public ushort	sale_parent_jewel_shop_id;
	public ushort	discount_rate;
	public uint		sort_no;
	public DateTime	op_date;
	public DateTime	ed_date;

	public JewelShopListData()
	{
		Initialize();
	}

	/// <summary>
	/// 通常ショップのマスターデータから作成
	/// </summary>
	public JewelShopListData(Net.JewelShopMasterData _value)
	{
		jewel_shop_id = _value.jewel_shop_id;
		shop_type = _value.shop_type;
		jewel_limited_id = 0;
		consume_item_package = _value.consume_item_package;
		get_item_package = _value.get_item_package;
		limited_time_flag = _value.limited_time_flag;
		new_withdraw_date = _value.new_withdraw_date;
		get_count = _value.get_count;
		sale_flag = _value.sale_flag;
		sale_parent_jewel_shop_id = _value.sale_parent_jewel_shop_id;
		discount_rate = _value.discount_rate;
		sort_no = _value.sort_no;
		op_date = _value.op_date;
		ed_date = _value.ed_date;
	}

	/// <summary>
	/// 限定ショップのマスターデータから作成
	/// </summary>
	public JewelShopListData(Net.JewelShopLimitedMasterData _value)
	{
		// Because limited IDs fill the same fields as normal IDs, the list's sale-parent matching
		// compares limited IDs only with other limited IDs within one list.
		jewel_shop_id = _value.jewel_shop_limited_id;
		shop_type = 0;
		jewel_limited_id = _value.jewel_limited_id;
		consume_item_package = _value.consume_item_package;
		get_item_package = _value.get_item_package;
		limited_time_flag = _value.limited_time_flag;
		new_withdraw_date = _value.new_withdraw_date;
		get_count = _value.get_count;
		sale_flag = _value.sale_flag;
		sale_parent_jewel_shop_id = _value.sale_parent_jewel_shop_limited_id;
		discount_rate = _value.discount_rate;
		sort_no = _value.sort_no;
		op_date = _value.op_date;
		ed_date = _value.ed_date;
	}

	/// <summary>
	/// Resets every field to zero, an empty string or default(DateTime), so an instance can be
	/// cleared and reused.
	/// </summary>
	public void Initialize()
	{
		jewel_shop_id = 0;
		shop_type = 0;
		jewel_limited_id = 0;
		consume_item_package = string.Empty;
		get_item_package = string.Empty;
		limited_time_flag = 0;
		new_withdraw_date = string.Empty;
		get_count = 0;
		sale_flag = 0;
		sale_parent_jewel_shop_id = 0;
		discount_rate = 0;
		sort_no = 0;
		op_date = default(DateTime);
		ed_date = default(DateTime);
	}
}
