using System;
using UnityEngine;

/// <summary>
/// One gacha of the gacha top's list: its name, period and prices; the play buttons choose it (one
/// draw or a series) and open its confirmation page.
/// </summary>
public class GashaListItem : LanguageUtil
{
	public UILabel titleLabel;
	public UILabel periodLabel;
	public UILabel singlePriceLabel;
	public UILabel multiPriceLabel;
	public UILabel multiCountLabel;
	public GameObject multiButton;
	public GameObject partitionObject;
	public GameObject selectedFrame;
	public GashaTokkouButton tokkouButton;

	[HideInInspector]
	public uint gashaType;
	[HideInInspector]
	public SelectGashaData.GashaType gashaRareType = SelectGashaData.GashaType.None;
	[HideInInspector]
	public uint gashaId;
	[HideInInspector]
	public ushort topBannerId;

	private GashaPageManager gpm;
	private int no;
	private int listIndex;
	private uint sortNo;
	private uint price;
	private uint multiCount;
	private string message = string.Empty;
	private DateTime opDate;
	private DateTime edDate;
	private Net.GashaRareData rareData;
	private Net.GashaFriendData friendData;
	private Net.StepupRareGashaData stepupData;
	private Net.FreeRareGashaData freeData;
	private Net.GashaTicketOpenData ticketData;

	public void Initialize(GashaPageManager _gpm, Net.GashaRareData _data, int _index)
	{
		rareData = _data;
		SetCommon(_gpm, _index, (SelectGashaData.GashaType)_data.gasha_rare_type, _data.gasha_rare_id, _data.sort_no, _data.price, _data.continuity_count, _data.confirm_message, _data.op_date, _data.ed_date);
	}

	public void Initialize(GashaPageManager _gpm, Net.StepupRareGashaData _data, int _index)
	{
		stepupData = _data;
		Net.GashaRareData g = _data.gashaRareData;
		SetCommon(_gpm, _index, SelectGashaData.GashaType.Stepup, g.gasha_rare_id, g.sort_no, StepPrice(_data), g.continuity_count, g.confirm_message, g.op_date, g.ed_date);
	}

	// The price of the step the player has reached; after the last step they start again.
	private uint StepPrice(Net.StepupRareGashaData _data)
	{
		var steps = ed.userInfo.playerData.u_gasha_stepup;
		Net.GashaUserStepupData user;
		if (_data.step_prices == null || _data.step_prices.Length == 0)
		{
			return _data.gashaRareData.price;
		}
		uint count = steps != null && steps.TryGetValue(_data.gasha_stepup_id.ToString(), out user) ? user.stepup_count : 0u;
		return _data.step_prices[count % _data.step_prices.Length];
	}

	public void Initialize(GashaPageManager _gpm, Net.FreeRareGashaData _data, int _index)
	{
		freeData = _data;
		Net.GashaRareData g = _data.gashaRareData;
		SetCommon(_gpm, _index, SelectGashaData.GashaType.DailyFree, g.gasha_rare_id, g.sort_no, 0u, 0u, g.confirm_message, g.op_date, g.ed_date);
	}

	public void Initialize(GashaPageManager _gpm, Net.GashaFriendData _data, int _index)
	{
		friendData = _data;
		SetCommon(_gpm, _index, SelectGashaData.GashaType.Friend, _data.gasha_friend_id, _data.sort_no, _data.price, 10u, _data.confirm_message, _data.op_date, _data.ed_date);
	}

	public void Initialize(GashaPageManager _gpm, Net.GashaTicketOpenData _data, int _index)
	{
		ticketData = _data;
		SetCommon(_gpm, _index, SelectGashaData.GashaType.Ticket, _data.gasha_g_ticket_id, _data.sort_no, 1u, 0u, _data.confirm_message, _data.op_date, _data.ed_date);
		titleLabel.text = ed.GetGashaTicketName(_data.g_ticket_id);
		singlePriceLabel.text = string.Format("{0} / {1}", 1, ed.GetGashaTicketPossess(_data.g_ticket_id));
	}

	private void SetCommon(GashaPageManager _gpm, int _index, SelectGashaData.GashaType _type, uint _id, uint _sortNo, uint _price, uint _multiCount, string _message, DateTime _opDate, DateTime _edDate)
	{
		gpm = _gpm;
		listIndex = _index;
		gashaRareType = _type;
		gashaType = (uint)_type;
		gashaId = _id;
		sortNo = _sortNo;
		price = _price;
		multiCount = _multiCount;
		message = _message ?? string.Empty;
		opDate = _opDate;
		edDate = _edDate;
		topBannerId = FindTopBannerId(_id);
		// The gacha's name is its kind's, as the banners name it.
		titleLabel.text = ed.GetLanguageData(ed.playerParamInfo.GashaCategoryNameLangId[(int)_type]);
		periodLabel.text = ed.GetRemainTimeText(edDate);
		singlePriceLabel.text = price.ToString();
		multiButton.SetActive(multiCount > 1);
		multiPriceLabel.text = (price * multiCount).ToString();
		multiCountLabel.text = multiCount.ToString();
		partitionObject.SetActive(false);
		selectedFrame.SetActive(false);
	}

	// The gacha's own top banner (of its id and kind), if the banner data names one.
	private ushort FindTopBannerId(uint _gashaId)
	{
		var banners = SingleObject<NetworkManager>.instance.startUpData.m_banner;
		if (banners != null)
		{
			foreach (Net.BannerData banner in banners.Values)
			{
				if (banner.banner_division == (int)GameConfig.BannerType.GashaTopBanner && banner.gasha_id == _gashaId && banner.gasha_type == gashaType)
				{
					return (ushort)banner.banner_id;
				}
			}
		}
		return 0;
	}

	// The list is kept while the scene is: shown again after a draw, a row reads the tickets held and the step reached now.
	void OnEnable()
	{
		if (ticketData != null)
		{
			singlePriceLabel.text = string.Format("{0} / {1}", 1, ed.GetGashaTicketPossess(ticketData.g_ticket_id));
		}
		else if (stepupData != null)
		{
			singlePriceLabel.text = StepPrice(stepupData).ToString();
		}
	}

	public void CreatePartition()
	{
		partitionObject.SetActive(true);
	}

	public void SetTokkouInfo(uint _gashaId, SelectGashaData.GashaType _type)
	{
		tokkouButton.SetGashaTokkouInfo(_gashaId, _type);
	}

	public static int CompareSortNo(GashaListItem a, GashaListItem b)
	{
		int result = a.sortNo.CompareTo(b.sortNo);
		return result != 0 ? result : a.listIndex.CompareTo(b.listIndex);
	}

	public void SetNo(int _no, int _max)
	{
		no = _no;
		name = "GashaListItem" + _no;
	}

	/// <summary>
	/// Later items draw above earlier ones.
	/// </summary>
	public void DepthOffSet(int _offset)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.depth += _offset * 10;
		}
	}

	/// <summary>
	/// Marks this item when it is the centred one.
	/// </summary>
	public void SetIndex(int _target)
	{
		bool isSelected = _target == no;
		if (selectedFrame.activeSelf != isSelected)
		{
			selectedFrame.SetActive(isSelected);
		}
	}

	// A daily free draw's day closes once it is drawn (the top page then builds its list anew).
	public bool IsOpenDateTime()
	{
		return ed.IsOpenDateTime(opDate, edDate) && (freeData == null || ed.isPlayFreeGasha((int)gashaId));
	}

	public void OnClickSingle()
	{
		// A step-up's price is read at the tap: the list is kept while the scene is, and the step moves on.
		Select(1u, stepupData != null ? StepPrice(stepupData) : price);
	}

	public void OnClickMulti()
	{
		Select(multiCount, price * multiCount);
	}

	// Keeps the chosen gacha and play count in ExternalData and opens the confirmation for its kind.
	private void Select(uint _playCount, uint _used)
	{
		if (gpm == null || !gpm.isReady)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		SelectGashaData request = new SelectGashaData(gashaRareType, gashaId, _playCount, message, _used, _used);
		switch (gashaRareType)
		{
		case SelectGashaData.GashaType.Friend:
			ed.selectGashaData = new SelectGashaData(friendData, request);
			gpm.OpenFriendGashaConfirm();
			break;
		case SelectGashaData.GashaType.Ticket:
			ed.selectGashaData = new SelectGashaData(ticketData, 1u, 1u, 1u, ticketData.g_ticket_id, ed.GetGashaTicketPossess(ticketData.g_ticket_id), false);
			gpm.OpenTicketGashaConfirm();
			break;
		case SelectGashaData.GashaType.Stepup:
			ed.selectGashaData = new SelectGashaData(stepupData, request);
			ed.selectGashaData.gasha_stepup_id = stepupData.gasha_stepup_id;
			gpm.OpenEventGashaConfirm();
			break;
		case SelectGashaData.GashaType.DailyFree:
			ed.selectGashaData = new SelectGashaData(freeData.gashaRareData, new SelectGashaData(gashaRareType, gashaId, 1u, message, 0u, 0u));
			ed.selectGashaData.gasha_free_id = freeData.gashaFreeData.gasha_free_id;
			gpm.OpenEventGashaConfirm();
			break;
		case SelectGashaData.GashaType.Tutorial:
			ed.selectGashaData = new SelectGashaData(rareData, request);
			gpm.OpenTutorialGashaConfirm();
			break;
		case SelectGashaData.GashaType.Rare:
			ed.selectGashaData = new SelectGashaData(rareData, request);
			gpm.OpenRareGashaConfirm();
			break;
		default:
			ed.selectGashaData = new SelectGashaData(rareData, request);
			gpm.OpenEventGashaConfirm();
			break;
		}
	}
}
