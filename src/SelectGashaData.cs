/*
 * Holds the settings for one gacha draw: type, ids, draw count, confirmation text, used and total
 * counts, bonus values and ticket fields. Each constructor fills them from a different source:
 * plain values, or a friend, rare, ticket or step-up record from the server. The friend, rare and
 * step-up constructors copy play_count, used and total from a SelectGashaData passed in. Fields
 * that a constructor does not set keep their initial values.
 */
using UnityEngine;

[System.Serializable]
public class SelectGashaData
{
	/// <summary>
	/// Friend is 0 and the next members count up, so Rare is 1 and NekoBorderCorridaMulti is 13,
	/// while None is -1. The rare constructor casts the server's type number straight to this enum,
	/// so those numbers must match.
	/// </summary>
	public enum GashaType{
		Friend = 0,
		Rare,
		Event,
		Tutorial,
		EventOneMulti,
		Stepup,
		DailySingle,
		DailyEventOneMulti,
		Single,
		DailyFree,
		Ticket,
		KimiShugekixSingle,
		NekoBorderCorridaSingle,
		NekoBorderCorridaMulti,
		None = -1,
	};

	public GashaType gasha_type = GashaType.None;

	public uint gasha_id = 0;

    public ushort gasha_stepup_id = 0;

	public ushort gasha_free_id = 0;

    public uint play_count = 0;//ガシャを引く回数

    public string body = string.Empty;//確認ダイアログ出すかどうか

    public uint used = 0;
    public uint total = 0;//最大課金と回数

    public byte bonus_flag = 0;
    public uint bonus_count = 0;//ボーナススキップ

	public uint myTicketCount = 0;//ガシャチケ枚数
	public uint g_ticket_id = 0;

	public bool is_gold = false;//金チケを使用するか

    public SelectGashaData(GashaType _gasha_type,uint _gasha_id,uint _play_count,string _body,uint _used,uint _total){
        gasha_type = _gasha_type;
        gasha_id = _gasha_id;

        is_gold = false;

        play_count = _play_count;
        body = _body;
        used = _used;
        total = _total;

    }

	/// <summary>
	/// Ticket form: play_count is always 1, and the ticket id and gold flag come from the
	/// arguments.
	/// </summary>
	public SelectGashaData(GashaType _gasha_type,uint _gasha_id,uint _g_ticket_id,bool _is_gold,string _body,uint _used,uint _total){
		gasha_type = _gasha_type;
		gasha_id = _gasha_id;

		g_ticket_id = _g_ticket_id;
		is_gold = _is_gold;

		play_count = 1;
		body = _body;
		used = _used;
		total = _total;
	}

	/// <summary>
	/// Single draw with no confirmation text.
	/// </summary>
	public SelectGashaData(GashaType _gasha_type,uint _gasha_id,uint _used,uint _total) {
		gasha_type = _gasha_type;
		gasha_id = _gasha_id;

		is_gold = false;

		play_count = 1;
		body = string.Empty;
		used = _used;
		total = _total;
	}
	
    public SelectGashaData(){
		gasha_type = GashaType.None;
		gasha_id = 0;
        gasha_stepup_id = 0;
		gasha_free_id = 0;
        play_count = 0;
        body = string.Empty;
        used = 0;
        total = 0;
        bonus_flag = 0;
        bonus_count = 0;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;
    }
	
    public SelectGashaData(Net.GashaFriendData _data,SelectGashaData _selectGashaData)
    {
        gasha_type = GashaType.Friend;
        gasha_id = _data.gasha_friend_id;
        gasha_stepup_id = 0;
		gasha_free_id = 0;
        // The draw count, used and total come from the earlier selection, while the id and message
        // come from the friend record.
        play_count = _selectGashaData.play_count;//ここは引数からもらうことは確定している
        body = _data.confirm_message;
        used = _selectGashaData.used;
        total = _selectGashaData.total;
        bonus_flag = 0;
        bonus_count = 0;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;
    }

    public SelectGashaData(Net.GashaRareData _data, SelectGashaData _selectGashaData)
    {
        // Unlike the friend and step-up forms, the type here comes from the server value rather
        // than being fixed.
        gasha_type = (GashaType)_data.gasha_rare_type;
        gasha_id = _data.gasha_rare_id;
        gasha_stepup_id = 0;
		gasha_free_id = 0;
        play_count = _selectGashaData.play_count;
        body = _data.confirm_message;
        used = _selectGashaData.used;
        total = _selectGashaData.total;
        bonus_flag = _data.bonus_flag;
        bonus_count = _data.bonus_count;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;
    }

	public SelectGashaData(Net.GashaTicketOpenData _data,uint _play_count,uint _used,uint _total,uint _ticket_id,uint _ticket_count,bool _is_gold)
    {
		gasha_type = GashaType.Ticket;
        gasha_id = _data.gasha_g_ticket_id;
        gasha_stepup_id = 0;
		gasha_free_id = 0;
        play_count = _play_count;
        body = _data.confirm_message;
        used = _used;
        total = _total;
        bonus_flag = 0;
        bonus_count = 0;
		myTicketCount = _ticket_count;
		g_ticket_id = _ticket_id;
		is_gold = _is_gold;
    }

    public SelectGashaData(Net.StepupRareGashaData _data, SelectGashaData _selectGashaData)
    {
        gasha_type = GashaType.Stepup;
        // The step-up form reads its id, message and bonus values from the nested rare data, and
        // gasha_stepup_id stays 0.
        gasha_id = _data.gashaRareData.gasha_rare_id;
        gasha_stepup_id = 0;
		gasha_free_id = 0;
        play_count = _selectGashaData.play_count;
        body = _data.gashaRareData.confirm_message;
        used = _selectGashaData.used;
        total = _selectGashaData.total;
        bonus_flag = _data.gashaRareData.bonus_flag;
        bonus_count = _data.gashaRareData.bonus_count;
		myTicketCount = 0;
		g_ticket_id = 0;
		is_gold = false;
    }

    public void SetFriendGashaData(uint _play_count)
    {
        play_count = _play_count;
        // used is multiplied, not replaced. With used 10 and _play_count 5 it becomes 50, and a
        // second call with 5 makes 250. uint multiplication wraps on overflow in the default
        // unchecked context.
        used = _play_count * used;
    }
}
