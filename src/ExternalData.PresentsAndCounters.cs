/*
 * Collects the player-data queries and updates that sit on ExternalData: sorting the present box,
 * limits on rare gacha pulls and free gacha, rookie shop products, balances with their caps, and
 * PvP arena tables. The present getter walks userInfo.boxListData, asks the isGet* checks whether
 * each entry can be taken, and writes accepted entries and limit or not-received messages into one
 * GetAllPresentBoxData. The gacha helpers all read pull counts through GetRareGashaCounterEach,
 * which the Add* methods keep up to date by upserting server results keyed by id strings. The PvP
 * loaders rebuild several per-arena dictionaries from one asset, and the reward lookups read them
 * through getOpenPvPId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ExternalData : SingleObject<ExternalData>
{
    /// <summary>
    /// プレゼントBOXのデータ一覧取得
    /// </summary>
    public GetAllPresentBoxData getAllPresentBoxList
    {
        // Builds a fresh result on every read, so repeated access re-walks the whole box; if there
        // is no user or box list, the empty result is returned with no messages.
        get {
            GetAllPresentBoxData boxData = new GetAllPresentBoxData();
            if (userInfo == null || userInfo.boxListData == null)
            {
                return boxData;
            }

            // friendPoint starts at the current balance and grows with each accepted friend-point
            // present, so each later entry is checked against the running total and not just the
            // stored balance.
            uint friendPoint = getFriendPoint;
            uint friendPointLog = 0;        //nauvenの1つ以上届いてるか確認用
            uint friendPointLogLimit = 0;   //nauvenぎちぎち上限確認用
            // The tmp* dictionaries count everything offered per key, accepted or not. The error
            // phase below compares them with the accepted totals to tell "nothing fit" apart from
            // "only part fit".
            Dictionary<uint, uint> tmpGetTickets = new Dictionary<uint, uint>();
            Dictionary<uint, uint> tmpGetGems = new Dictionary<uint, uint>();
            Dictionary<uint, uint> tmpGetGemsLimited = new Dictionary<uint, uint>();
            // Locals alias the result's own collections, so every Add and += below writes straight
            // into the returned boxData.
            Dictionary<uint, uint> charas = boxData.charas;
            Dictionary<uint, uint> items = boxData.items;
            Dictionary<uint, uint> gems = boxData.gems;
            Dictionary<uint, uint> tickets = boxData.tickets;
            List<ulong> getList = boxData.getList;
            System.Text.StringBuilder strError = boxData.error;

            // Entries are taken in the dictionary's enumeration order. That order decides which
            // presents win when a cap is reached partway through.
            foreach (Net.BoxData boxCharaData in userInfo.boxListData.u_box.Values)
            {
                // At most 80 box numbers are collected per read. Entries skipped with continue are
                // never added to getList, so they do not count toward the 80.
                if (getList.Count >= 80)
                {
                    break;
                }

                // Guards against the same box_no being taken twice, whichever way it reached the
                // list.
                if (getList.Contains(boxCharaData.box_no))
                {
                    continue;
                }

                uint presentType = boxCharaData.type;
                switch(presentType)
                {
                // Characters are summed per chara_id and kept out of items by the type check
                // further down.
                case (byte)GameConfig.PresentItemType.Chara:
                    if (!charas.ContainsKey(boxCharaData.chara_id))
                    {
                        charas.Add(boxCharaData.chara_id, boxCharaData.num);
                    }
                    else
                    {
                        charas[boxCharaData.chara_id] += boxCharaData.num;
                    }
                    break;
                case (byte)GameConfig.PresentItemType.FriendPoint:
                    // A friend-point entry that the check refuses is counted in
                    // friendPointLogLimit and skipped. An accepted one raises the running total
                    // and then falls through to the items tally by type.
                    if (!isGetPresentFriendPoint(boxCharaData, friendPoint))
                    {
                        friendPointLogLimit++;
                        continue;
                    }
                    friendPoint += boxCharaData.num;
                    friendPointLog++;
                    break;
                case (byte)GameConfig.PresentItemType.GashaTicket:
                    // For tickets, tmpGetTickets sums every offered amount per ticket id, while
                    // tickets sums only the accepted ones. The check is given the amount already
                    // accepted for that id, before this entry is added.
                    if (!tmpGetTickets.ContainsKey(boxCharaData.g_ticket_id))
                    {
                        tmpGetTickets.Add(boxCharaData.g_ticket_id, 0);
                    }
                    if (!tickets.ContainsKey(boxCharaData.g_ticket_id))
                    {
                        tickets.Add(boxCharaData.g_ticket_id, 0);
                    }
                    // Example: two entries for the same ticket id with num 3 each, where the
                    // second is refused. tmp ends at 6 and tickets at 3, so the error phase
                    // reports a limit for that ticket.
                    bool isGetGashaTicket = isGetPresentGashaTicket(boxCharaData, tickets[boxCharaData.g_ticket_id]);
                    tmpGetTickets[boxCharaData.g_ticket_id] += boxCharaData.num;
                    if (!isGetGashaTicket)
                    {
                        continue;
                    }
                    tickets[boxCharaData.g_ticket_id] += boxCharaData.num;
                    break;
                case (byte)GameConfig.PresentItemType.Gem:
                case (byte)GameConfig.PresentItemType.Gem_Rare:
                case (byte)GameConfig.PresentItemType.Gem_Special:
                    // The three gem point types are keyed by type. The check gets the amount
                    // offered before this entry, and accepted entries are tallied into items by
                    // type further down.
                    if (!tmpGetGems.ContainsKey(boxCharaData.type))
                    {
                        tmpGetGems.Add(boxCharaData.type, 0);
                    }
                    bool getGem = isGetGem(boxCharaData, tmpGetGems[boxCharaData.type]);
                    tmpGetGems[boxCharaData.type] += boxCharaData.num;
                    if (!getGem)
                    {
                        continue;
                    }
                    break;
                case (byte)GameConfig.PresentItemType.Gem_Limited:
                    // Limited gems are keyed by the entry's id rather than its type. Accepted
                    // amounts go into boxData.gems per id and stay out of items.
                    if (!tmpGetGemsLimited.ContainsKey(boxCharaData.id))
                    {
                        tmpGetGemsLimited.Add(boxCharaData.id, 0);
                    }
                    bool getGemLimited = isGetGemLimited(boxCharaData, tmpGetGemsLimited[boxCharaData.id]);
                    tmpGetGemsLimited[boxCharaData.id] += boxCharaData.num;
                    if (!getGemLimited)
                    {
                        continue;
                    }
                    if (!gems.ContainsKey(boxCharaData.id))
                    {
                        gems.Add(boxCharaData.id, boxCharaData.num);
                    }
                    else
                    {
                        gems[boxCharaData.id] += boxCharaData.num;
                    }
                    break;

                default:
                    break;
                }

                // Every type except tickets, limited gems and characters is summed into items
                // keyed by its type value. This also covers friend points, the three gem types,
                // and types the switch does not name.
                if ((presentType != (uint)GameConfig.PresentItemType.GashaTicket) &&
                    (presentType != (uint)GameConfig.PresentItemType.Gem_Limited) &&
                    (presentType != (uint)GameConfig.PresentItemType.Chara))
                {
                    if (!items.ContainsKey(boxCharaData.type))
                    {
                        items.Add(boxCharaData.type, boxCharaData.num);
                    }
                    else
                    {
                        items[boxCharaData.type] += boxCharaData.num;
                    }
                }

                // Only entries that reached this point are marked as taken. Every refused or
                // duplicate entry left the loop body earlier.
                getList.Add(boxCharaData.box_no);
            }


            // フレンドポイントエラー判定
            if ((friendPointLog > 0) && (friendPointLogLimit > 0))
            {
                // Some friend points were taken and some were refused, so a limit message is
                // added. If none were taken but some were refused, the not-received message is
                // added instead.
                SetPresentStringLimit(strError, GameConfig.PresentItemType.FriendPoint, 0);
            }
            else if ((friendPointLog == 0) && (friendPointLogLimit > 0))
            {
                SetPresentStringNotReceive(strError, GameConfig.PresentItemType.FriendPoint, 0);
            }

            // その他アイテムエラー判定
            foreach (uint key in tmpGetGems.Keys)
            {
                // For each gem type that had something offered: zero accepted in items means not
                // received, and accepted differing from offered means part was cut by the limit.
                // Equal totals add no message.
                uint getCountMax = 0;
                if (tmpGetGems[key] > 0)
                {
                    getCountMax = (items.ContainsKey(key)) ? items[key] : 0;
                    if (getCountMax == 0)
                    {
                        // 受け取れない
                        SetPresentStringNotReceive(strError, (GameConfig.PresentItemType)key);
                    }
                    else if (tmpGetGems[key] != items[key])
                    {
                        // 上限を超えている
                        SetPresentStringLimit(strError, (GameConfig.PresentItemType)key);
                    }
                }
            }

            // ガシャチケットのエラー判定
            foreach (uint key in tmpGetTickets.Keys)
            {
                // Same rule per ticket id. Here the id is passed through, so the message names the
                // specific ticket rather than only the item type.
                if (tmpGetTickets[key] > 0)
                {
                    uint getCountMax = (tickets.ContainsKey(key)) ? tickets[key] : 0;
                    if (getCountMax == 0)
                    {
                        // 受け取れない
                        SetPresentStringNotReceive(strError, GameConfig.PresentItemType.GashaTicket, key);
                    }
                    else if(tmpGetTickets[key] != tickets[key])
                    {
                        // 上限を超えている
                        SetPresentStringLimit(strError, GameConfig.PresentItemType.GashaTicket, key);
                    }
                }
            }

            return boxData;
        }
    }

    /// <summary>
    /// 上限を超えてPresent情報を破棄したことを表示する
    /// </summary>
    /// <param name="str"></param>
    /// <param name="type"></param>
    private void SetPresentStringLimit(System.Text.StringBuilder str, GameConfig.PresentItemType type, uint internalId = 0)
    {
        // Looks up the item's display name for the type and id, then appends a blank line and two
        // lines from language entries system_274 and system_275, each formatted with that name.
        string t = (internalId != 0) ? GetItemLanguage((uint)type, internalId) : GetItemLanguage((uint)type, 0);
        str.AppendLine(string.Empty);
        str.AppendLine(string.Format(GetLanguageData("system_274"), t));
        str.AppendLine(string.Format(GetLanguageData("system_275"), t));
    }

    /// <summary>
    /// 未対応のためPresent情報を破棄したことを表示する
    /// </summary>
    /// <param name="str"></param>
    /// <param name="type"></param>
    private void SetPresentStringNotReceive(System.Text.StringBuilder str, GameConfig.PresentItemType type, uint internalId = 0)
    {
        // Uses the same layout as SetPresentStringLimit, but with language entries system_276 and
        // system_277, for presents that could not be received at all.
        string t = (internalId != 0) ? GetItemLanguage((uint)type, internalId) : GetItemLanguage((uint)type, 0);
        str.AppendLine(string.Empty);
        str.AppendLine(string.Format(GetLanguageData("system_276"), t));
        str.AppendLine(string.Format(GetLanguageData("system_277"), t));
    }

	#region 誕生日
	
	/// <summary>
	/// Accepts only an 8-digit yyyyMMdd string that parses as an int, has a real month and day, is
	/// not after today, and is no more than 100 years back.
	/// </summary>
	public bool checkBirthday(string inputDate)
	{
        if (inputDate.Length != 8)
		{
			return false;
		}

		int iDate;
        if (!int.TryParse(inputDate, out iDate))
		{
			return false;
		}

		//月
		int month = int.Parse(inputDate.Substring(4, 2));
        // Month is checked before it is used to index lastDays, so lastDays is only ever read at
        // indices 1 to 12.
        if (month < 1 || month > 12)
        {
			return false;
		}
		//日
		int day = int.Parse(inputDate.Substring(6, 2));
        if (day < 1 || day > lastDays[month])
        {
			return false;
		}

		//当日を過ぎる日付
		int futurNgDay;
		{
			// Today is turned into a yyyyMMdd integer so that dates compare as plain numbers.
			// Subtracting 1000000 lowers the year part by 100, so a value passes only if it lies
			// between the same calendar day 100 years ago and today, both ends included.
			DateTime nowDate = TimeUtility.GetNow();
			futurNgDay = int.Parse(nowDate.ToString("yyyyMMdd"));
		}

		//差が大きすぎる
		if (iDate < futurNgDay - 1000000 || futurNgDay < iDate)
		{
			return false;
		}

		//閏年チェック
		int year = int.Parse(inputDate.Substring(0, 4));
		// A 29 February date is finally settled by IsLeapYear on the year digits. Every other date
		// that reached here has already passed all checks.
		if (month == 2 && day == 29)
		{
            //うるう年じゃない
            if (System.DateTime.IsLeapYear(year))
            {
                return true;
            }
            return false;
		}
		return true;
	}

	#endregion

	/// <summary>
	/// Counts owned units of one character: each owned instance counts once, and each material
	/// stack adds its num. With favorite false, favourited instances are left out. The instance
	/// held in selectCharaData is never counted.
	/// </summary>
	public int GetUnitQuantity( uint _charaId, bool favorite = true )
	{		
		int result = 0;
		
		foreach ( Net.CharaData _data in this.userCharas.Values )
		{
			if( _data.chara_id == _charaId )
			{
				if( _data.favorite_flag == 0 || favorite )
				{
					if( selectCharaData != null && _data.chara_no == selectCharaData.chara_no )
						continue;
					result++;
				}
			}
		}

		foreach ( Net.CharaMaterialData _data in this.userMaterialCharas.Values )
		{
			if( _data.chara_id == _charaId )
			{
				result += (int)_data.num;
			}
		}
		
		return result;	
	}

    


    /// <summary>
    /// ガチャが引けるかどうか
    /// </summary>
    /// <returns></returns>
    public bool isPlayRareLimitGasha(Net.GashaRareData _rareGashaData)
    {
        // Only the three listed gacha types have a pull cap here. Any other type counts as
        // playable, and a null entry counts as not playable.
        if (_rareGashaData == null)
        {
            return false;
        }

        //引けない限定ガシャ
        if (_rareGashaData.gasha_rare_type != (ushort)SelectGashaData.GashaType.KimiShugekixSingle &&
            _rareGashaData.gasha_rare_type != (ushort)SelectGashaData.GashaType.NekoBorderCorridaSingle &&
            _rareGashaData.gasha_rare_type != (ushort)SelectGashaData.GashaType.NekoBorderCorridaMulti)
        {
            return true;
        }


        //このガシャ引いた回数
        ushort countAll = (ushort)this.GetRareGashaCounterEach(_rareGashaData.gasha_rare_id, _rareGashaData.gasha_rare_type);

        // Playable while the cap is strictly above the recorded count. For example, a cap of 30
        // with 30 recorded returns false.
        return ((GetPlayRareLimitGashaCount(_rareGashaData) > countAll));
    }

    /// <summary>
    /// ガチャの今週のプレイできるない回数
    /// </summary>
    /// <param name="_rareGashaData"></param>
    /// <returns></returns>
    public ushort GetPlayRareLimitGashaCount(Net.GashaRareData _rareGashaData)
    {
        // The cap is continuity_count times continuity_count_limit, so a 10-pull gacha with a
        // limit of 3 allows 30 pulls. The cast to ushort keeps only the low 16 bits of the
        // product. KimiShugekixSingle takes the limit as is.
        ushort playLimittCount = (ushort)(_rareGashaData.continuity_count * _rareGashaData.continuity_count_limit);
        if (_rareGashaData.gasha_rare_type == (ushort)SelectGashaData.GashaType.KimiShugekixSingle)
        {
            playLimittCount = _rareGashaData.continuity_count_limit;
        }

        return playLimittCount;
    }

    /// <summary>
    /// 引ける限定ガチャかどうか
    /// </summary>
    /// <param name="_rareGashaData"></param>
    /// <returns></returns>
    public bool isPlayRareDayliyGasha(Net.GashaRareData _rareGashaData)
    {
        // Only the two daily types are limited here, and they need at least one pull left today.
        // Any other type returns true, and null returns false.
        if (_rareGashaData == null)
        {
            return false;
        }

        switch (_rareGashaData.gasha_rare_type)
        {
            case (ushort)SelectGashaData.GashaType.DailySingle:
            case (ushort)SelectGashaData.GashaType.DailyEventOneMulti:
                return (isPlayRareDayliyGashaCount(_rareGashaData) > 0);

            default:
                break;
        }
        return true;
    }

    /// <summary>
    /// 今週引ける何回数
    /// </summary>
    /// <param name="_rareGashaData"></param>
    /// <returns></returns>
    public int isPlayRareLimitGashaCount(Net.GashaRareData _rareGashaData)
    {
        //このガシャ引いた回数
        ushort countAll = (ushort)this.GetRareGashaCounterEach(_rareGashaData.gasha_rare_id, _rareGashaData.gasha_rare_type);
        // The arithmetic is done in int, so it never wraps. With a positive continuity_count, the
        // remaining pulls are divided by it to give whole multi-pulls left. For example, a cap of
        // 30 with 10 drawn and continuity 10 gives 2.
        if (_rareGashaData.continuity_count > 0)
        {
            //連続回数１以上 引ける回数分を連続数で割った回数を返す
            return (int)((GetPlayRareLimitGashaCount(_rareGashaData) - countAll) / _rareGashaData.continuity_count);
        }
        return (int)(GetPlayRareLimitGashaCount(_rareGashaData) - countAll);
    }

    /// <summary>
    /// サンタイベントガシャの残りの今日引ける回数 
    /// </summary>
    /// <param name="_rareGashaData"></param>
    /// <returns></returns>
    public int isPlayRareDayliyGashaCount(Net.GashaRareData _rareGashaData)
    {
        //このガシャ引いた回数
        ushort countAll = (ushort)this.GetRareGashaCounterEach(_rareGashaData.gasha_rare_id, _rareGashaData.gasha_rare_type);

        // GetRareGashaCounterEach gives the daily counter only when it was updated today, and 0
        // otherwise. So a counter last written on an earlier day leaves the full
        // continuity_count_limit available.
        return (int)(_rareGashaData.continuity_count_limit - countAll);
    }

    /// <summary>
    /// フリーガシャがプレイ可能かどうか
    /// </summary>
    /// <param name="_fData"></param>
    /// <returns></returns>
    public bool isPlayFreeGasha(Net.GashaFreeData _fData)
    {
        // Both the base id and the change id are checked. The free gacha is blocked if either one
        // has a counter updated today.
        List<uint> checkFreeIds = new List<uint>();
        checkFreeIds.Add((uint)_fData.base_gasha_rare_id);
        checkFreeIds.Add((uint)_fData.change_gasha_rare_id);

        foreach (uint id in checkFreeIds)
        {
            if (userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(id.ToString()))
            {
                System.DateTime alarmDate = userInfo.playerData.u_gasha_rare_counter_each[id.ToString()].up_date;
                // TimeUtility.GetNow().Date is midnight, and CompareTo on DateTime compares the
                // full value. So only an up_date set exactly to today's midnight counts as the
                // same day.
                System.DateTime todayDate = TimeUtility.GetNow().Date;

                //引ける　u_gasha_rare_counter_each の 対応rare_gacha_idの更新日がアプリシステム日付
                if (todayDate.CompareTo(alarmDate) == 0)
                {
                    //同じ日付はダメっす
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// ルーキー商品が枠を開放しているかどうか
    /// </summary>
    /// <returns></returns>
    public bool IsRookieProductOpenDate()
    {
        // True while now is at least one second before tutorial end plus three days. Once that
        // point is reached or passed, rookie products no longer open.
        System.TimeSpan ts = this.GetTutorialEndDate().AddDays(3) - TimeUtility.GetNow();
        if (1 > ts.TotalSeconds)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ルーキー商品の数
    /// </summary>
    public int getProductRookieCount
    {
        get
        {
            // Counts products in the startup master data that have a nonzero rookie_flag and that
            // IsRookieProductRelease lets through right now. Missing or empty master data gives 0.
            if (nm.startUpData == null ||
                 nm.startUpData.m_product == null ||
                 (null == nm.startUpData.m_product) ||
                 (nm.startUpData.m_product.Count < 1))
            {
                return 0;
            }
            List<Net.ProductData> t_rookieProduct = new List<Net.ProductData>();
            foreach( KeyValuePair<string, Net.ProductData> product in nm.startUpData.m_product)
            {
                //マスターデータに存在するルーキー商品枠
                if (product.Value.rookie_flag != 0)
                {
                    if (IsRookieProductRelease(product.Value))
                    {
                        //解放されてるルーキー商品
                        t_rookieProduct.Add(product.Value);
                    }
                }
            }
            return t_rookieProduct.Count;
        }
    }

    /// <summary>
    /// ルーキー商品があるかどうかプラス昔購入したかどうか
    /// </summary>
    public bool isExsistsRookieProductRelease
    {
        get
        {
            // Recomputes getProductRookieCount on each read, so the answer follows the current
            // time and purchase state.
            return getProductRookieCount > 0;
        }
    }

    /// <summary>
    /// ルーキー商品が解放されているかどうか
    /// </summary>
    /// <param name="_product"></param>
    /// <returns></returns>
    public bool IsRookieProductRelease(Net.ProductData _product)
    {
        // Checks run in this order: normal products pass at once; rookie products then need the
        // open window, an op_date before tutorial end, and no earlier purchase. The first check
        // that fails decides the result.
        if (_product.rookie_flag < 1)
        {
            //通常商品
            return true;
        }
        if (!IsRookieProductOpenDate())
        {
            //開放できるルーキー商品が存在しない
            return false;
        }
        if (!IsTutorialEndRookieProductReleaseTime(_product))
        {
            //ルーキー商品の解放時期じゃない
            return false;
        }
        if (this.isExsistProductRookieKey(_product.product_id))
        {
            //ルーキー商品を既に購入している
            return false;
        }
        return true;
    }

    /// <summary>
    /// チュートリアル終了時間を返す
    /// </summary>
    /// <returns></returns>
    public System.DateTime GetTutorialEndDate()
    {
        // With no user, this returns default(DateTime), the minimum value. IsRookieProductOpenDate
        // then sees a window that ended long ago.
        if (userInfo == null)
        {
            return new System.DateTime();
        }
        return userInfo.playerData.tutorial_end_date;
    }

    /// <summary>
    /// ルーキー商品の解放時期かどうかを返す
    /// </summary>
    /// <param name="_productData"></param>
    /// <returns></returns>
    private bool IsTutorialEndRookieProductReleaseTime(Net.ProductData _productData)
    {
        // The comparison is strict: a product whose op_date equals the tutorial end date does not
        // qualify.
        return _productData.op_date < GetTutorialEndDate();
    }

    /// <summary>
    /// ルーキー商品を購入済みかどうかを返す
    /// </summary>
    /// <param name="_productId"></param>
    /// <returns></returns>
    private bool isExsistProductRookieKey(System.UInt16 _productId)
    {
        // Reading has a side effect: a missing purchase dictionary is created and stored here. The
        // search matches on each value's product_id, not on the dictionary key.
        if (null == userInfo.playerData.u_product_rookie)
        {
            userInfo.playerData.u_product_rookie = new Dictionary<string, Net.ProductRookieData>();
        }
        if (userInfo.playerData.u_product_rookie.Count < 1)
        {
            return false;
        }
        Net.ProductRookieData _productRookieData = userInfo.playerData.u_product_rookie.Values.FirstOrDefault<Net.ProductRookieData>(x => x.product_id == _productId);

        return (_productRookieData != null);
    }

    /// <summary>
    /// ルーキー商品の購入済みフラグを追加 デバック用
    /// </summary>
    /// <param name="_productId"></param>
    public void DebugAddProductRookie(System.UInt16 _productId)
    {
        // The record is stored under the product id as a string, the same key form
        // AddProductRookie uses. An existing record is replaced.
        Net.ProductRookieData _productRookieData = new Net.ProductRookieData();
        _productRookieData.product_id = _productId;

        if (null == userInfo.playerData.u_product_rookie)
        {
            userInfo.playerData.u_product_rookie = new Dictionary<string, Net.ProductRookieData>();
        }
        if (!userInfo.playerData.u_product_rookie.ContainsKey(_productRookieData.product_id.ToString()))
        {
            userInfo.playerData.u_product_rookie.Add(_productRookieData.product_id.ToString(), _productRookieData);
        }
        else
        {
            userInfo.playerData.u_product_rookie[_productRookieData.product_id.ToString()] = _productRookieData;
        }
    }

    /// <summary>
    /// 購入済み状態に遷移し商品枠を解放
    /// </summary>
    /// <param name="u_product_rookie"></param>
    public void AddProductRookie(Dictionary<string, Net.ProductRookieData> u_product_rookie)
    {
        // The stored dictionary is created before the empty-input return, so even an empty server
        // result leaves a non-null dictionary behind.
        if (null == userInfo.playerData.u_product_rookie)
        {
            userInfo.playerData.u_product_rookie = new Dictionary<string, Net.ProductRookieData>();
        }
        if (u_product_rookie.Count < 1)
        {
            //通信戻り値なし
            return;
        }
        // Merges the server result by key: new keys are added and existing keys are overwritten.
        // Stored keys missing from the input are kept.
        foreach(var productRookie in u_product_rookie)
        {
            if (!userInfo.playerData.u_product_rookie.ContainsKey(productRookie.Key))
            {
                userInfo.playerData.u_product_rookie.Add(productRookie.Key, productRookie.Value);
            }
            else
            {
                userInfo.playerData.u_product_rookie[productRookie.Key] = productRookie.Value;
            }
        }

    }

    /// <summary>
    /// Upserts sale records from a response into the stored sale map. A null or empty input changes
    /// nothing.
    /// </summary>
    public void AddProductSaleCount(Dictionary<string, Net.ProductSaleData> u_product_sale)
    {
        if ((null == u_product_sale) || u_product_sale.Count < 1)
        {
            return;
        }
        foreach (var productCount in u_product_sale)
        {
            if (!userInfo.playerData.u_product_sale.ContainsKey(productCount.Key))
            {
                userInfo.playerData.u_product_sale.Add(productCount.Key, productCount.Value);
            }
            else
            {
                userInfo.playerData.u_product_sale[productCount.Key] = productCount.Value;
            }
        }
    }

    /// <summary>
    /// ガチャの引いた回数を取得
    /// </summary>
    /// <param name="_rare_gasha_id"></param>
    /// <returns></returns>
    public uint GetRareGashaCounterEach(int _rare_gasha_id, ushort _gasha_rare_type)
    {
        // Returns 0 for any missing user, player data, counter map or id entry. Daily types return
        // counter_daily, and every other type returns counter_all.
        if (userInfo != null && userInfo.playerData != null && null != userInfo.playerData.u_gasha_rare_counter_each)
        {
            switch ((SelectGashaData.GashaType)_gasha_rare_type)
            {
                case SelectGashaData.GashaType.DailySingle:
                case SelectGashaData.GashaType.DailyEventOneMulti:
                    {
                        //日替わりガチャ
                        if (userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(_rare_gasha_id.ToString()))
                        {
                            System.DateTime alarmDate = userInfo.playerData.u_gasha_rare_counter_each[_rare_gasha_id.ToString()].up_date;
                            System.DateTime todayDate = TimeUtility.GetNow().Date;

                            //アップデートした日と同じだったら返す
                            int date_res = todayDate.CompareTo(alarmDate);
                            // A daily counter stamped on another day is treated as 0, because the
                            // stored count belongs to a day that has passed. As in
                            // isPlayFreeGasha, only an up_date equal to today's midnight matches.
                            if (0 != date_res)
                            {
                                return 0;
                            }
                            uint counterDaily = userInfo.playerData.u_gasha_rare_counter_each[_rare_gasha_id.ToString()].counter_daily;
                            return counterDaily;
                        }
                        break;
                    }
                default:
                    {
                        if (userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(_rare_gasha_id.ToString()))
                        {
                            uint counterAll = userInfo.playerData.u_gasha_rare_counter_each[_rare_gasha_id.ToString()].counter_all;
                            return counterAll;
                        }
                        break;
                    }
                
            }
        }
        return 0;
    }

    /// <summary>
    /// ガシャカウント追加
    /// </summary>
    /// <param name="_u_gasha_rare_counter_each"></param>
    public void AddRareGashaCounterEach(Dictionary<string, Net.GashaRareCounterEachData> _u_gasha_rare_counter_each)
    {
        // Same key-based upsert as the other Add* merges. The keys must be the id strings that
        // GetRareGashaCounterEach looks up with ToString.
        foreach (var gachaEach in _u_gasha_rare_counter_each)
        {
            if (!userInfo.playerData.u_gasha_rare_counter_each.ContainsKey(gachaEach.Key))
            {
                userInfo.playerData.u_gasha_rare_counter_each.Add(gachaEach.Key, gachaEach.Value);
            }
            else
            {
                userInfo.playerData.u_gasha_rare_counter_each[gachaEach.Key] = gachaEach.Value;
            }
        }
    }

    /// <summary>
    /// ステップアップガチャに段階を取得
    /// </summary>
    /// <param name="_gasha_stepup_id"></param>
    /// <returns></returns>
    public ushort GetGashaUserStepupData(System.UInt16 _gasha_stepup_id)
    {
        // Each missing level, from user down to this stepup id, gives step 0.
        if (null == userInfo)
        {
            return 0;
        }
        if (null == userInfo.playerData)
        {
            return 0;
        }
        if (null == userInfo.playerData.u_gasha_stepup)
        {
            //ステップアップ情報がない
            return 0;
        }
        if (!userInfo.playerData.u_gasha_stepup.ContainsKey(_gasha_stepup_id.ToString()))
        {
            return 0;
        }
        return userInfo.playerData.u_gasha_stepup[_gasha_stepup_id.ToString()].stepup_count;
    }

    /// <summary>
    /// フリーガチャのローテーション数を取得
    /// </summary>
    /// <param name="_gasha_free_id"></param>
    /// <returns></returns>
    public ushort GetFreeGashaUserRotationNum(System.UInt16 _gasha_free_id)
    {
        // Same null-and-key chain as GetGashaUserStepupData, returning the free gacha's counter or
        // 0.
        if (null == userInfo)
        {
            return 0;
        }
        if (null == userInfo.playerData)
        {
            return 0;
        }
        if (null == userInfo.playerData.u_gasha_free)
        {
            //フリーガチャ情報がない
            return 0;
        }
        if (!userInfo.playerData.u_gasha_free.ContainsKey(_gasha_free_id.ToString()))
        {
            return 0;
        }
        return userInfo.playerData.u_gasha_free[_gasha_free_id.ToString()].counter;
    }

    /// <summary>
    /// ステップアップガチャの段階を追加
    /// </summary>
    /// <param name="u_gasha_stepup"></param>
    public void AddGashaUserStepupData(Dictionary<string, Net.GashaUserStepupData> u_gasha_stepup)
    {
        // Upserts step data by key into the stored map. Unlike AddProductRookie, this does not
        // create the stored map when it is missing.
        foreach (var gashaStep in u_gasha_stepup)
        {
            if(!userInfo.playerData.u_gasha_stepup.ContainsKey(gashaStep.Key))
            {
                userInfo.playerData.u_gasha_stepup.Add(gashaStep.Key,gashaStep.Value);
            }
            else
            {
                userInfo.playerData.u_gasha_stepup[gashaStep.Key]=gashaStep.Value;
            }
        }
    }

    /// <summary>
    /// フリーガチャの情報を追加
    /// </summary>
    /// <param name="u_gasha_free"></param>
    public void AddGashaUserFreeData(Dictionary<string, Net.GashaUserFreeData> u_gasha_free)
    {
        // Upserts free gacha data by key into u_gasha_free. The stored map must already exist.
        foreach (var gashaStep in u_gasha_free)
        {
            if (!userInfo.playerData.u_gasha_free.ContainsKey(gashaStep.Key))
            {
                userInfo.playerData.u_gasha_free.Add(gashaStep.Key, gashaStep.Value);
            }
            else
            {
                userInfo.playerData.u_gasha_free[gashaStep.Key] = gashaStep.Value;
            }
        }
    }

    /// <summary>
    /// カンマ区切りのメール文字列を置き換え
    /// </summary>
    /// <param name="_messageIdText"></param>
    /// <returns></returns>
    public string ConvertMailMessage(string _messageIdText)
    {
        // Each comma-separated piece is read as an index into mailMessageList, and the language
        // texts are joined with no separator. For example, "0,2" gives the text for entry 0
        // followed by the text for entry 2. Pieces that do not parse, or that are past the end of
        // the list, are dropped.
        string addString = string.Empty;
        string[] msgIds = _messageIdText.Split(new char[] { ',' });
        foreach (string idstr in msgIds)
        {
            int indexVal = 0;
            if (int.TryParse(idstr, out indexVal))
            {
                if (playerParamInfo.mailMessageList.Count > indexVal)
                {
                    addString += GetLanguageData(playerParamInfo.mailMessageList[indexVal]);
                }
            }
        }

        return addString;
    }


    /// <summary>
    /// ストーリー開始しているか
    /// </summary>
	public bool IsStoryPlay
    {
        get{
			// False when no user is loaded.
			return (userInfo != null && userInfo.isStoryPlay == true);
        }
    }

    /// <summary>
    /// 決済用ポイントを取得
    /// </summary>
    /// <param name="pointType"></param>
    /// <returns></returns>
    public uint getPlayerConsumePointUnlimit(GameConfig.PresentItemType pointType, uint internalId = 0)
    {
        // Returns the raw balance for payment checks with no cap applied. Jewel is purchased plus
        // free stones, tickets and limited gems use internalId, and any type not listed gives 0.
        switch (pointType)
        {
            case GameConfig.PresentItemType.Jewel:
                if (userInfo == null ||
                    userInfo.playerData == null ||
                    userInfo.playerData.u_status == null)
                {
                    return 0;
                }
                return  userInfo.playerData.u_status.stone_purchase + userInfo.playerData.u_status.stone_free;

            case GameConfig.PresentItemType.Gem:                    //チャレンジPt
                return this.getPlayerNekobaaPoint;
            case GameConfig.PresentItemType.Gem_Rare:               //トライアルPt
                return this.getPlayerTrialPoint;
            case GameConfig.PresentItemType.Gem_Special:            //リーグPt
                return this.getPlayerLeaguePoint;
            case GameConfig.PresentItemType.Coin:                   //コイン
                return this.getPlayerCoin_Unlimit;

            case GameConfig.PresentItemType.FriendPoint:            //ニャウベン
                return this.getFriendPoint;  
            case GameConfig.PresentItemType.GashaTicket:            //ガシャチケット
                return GetGashaTicketPossess(internalId);
            case GameConfig.PresentItemType.Gem_Limited:            //限定ジェム
                return this.getPlayerGemLimited(internalId);
        }
        return 0;
    }

    /// <summary>
    /// 上限そこにある
    /// </summary>
    /// <param name="pointType"></param>
    /// <returns></returns>
    public uint getPlayerConsumePointMaxCap(GameConfig.PresentItemType pointType, uint internalId = 0)
    {
        // Returns the balance clamped to its cap. The three gem point types and limited gems cap
        // at 99999999, friend points at getFriendPointLimit, and tickets at getGashaTicketLimit.
        // Jewel and Coin use their own getters.
        switch (pointType)
        {
            case GameConfig.PresentItemType.Jewel:
                {
                    return this.getPlayerJewel;
                }
            case GameConfig.PresentItemType.Gem:                    //チャレンジPt
                {
                    uint consumeNum = this.getPlayerNekobaaPoint;
                    uint consumeMax = 99999999;
                    return (consumeNum >= consumeMax) ? consumeMax : consumeNum;
                }
            case GameConfig.PresentItemType.Gem_Rare:               //トライアルPt
                {
                    uint consumeNum = this.getPlayerTrialPoint;
                    uint consumeMax = 99999999;
                    return (consumeNum >= consumeMax) ? consumeMax : consumeNum;
                }
            case GameConfig.PresentItemType.Gem_Special:            //リーグPt
                {
                    uint consumeNum = this.getPlayerLeaguePoint;
                    uint consumeMax = 99999999;
                    return (consumeNum >= consumeMax) ? consumeMax : consumeNum;
                }
            case GameConfig.PresentItemType.Coin:                   //コイン
                {
                    return this.getPlayerCoin;
                }
            case GameConfig.PresentItemType.FriendPoint:
                {
                    uint consumeNum = this.getFriendPoint;
                    uint consumeMax = this.getFriendPointLimit;
                    return (consumeNum >= consumeMax) ? consumeMax : consumeNum;
                }
            case GameConfig.PresentItemType.GashaTicket:            //ガシャチケット
                {
                    uint consumeNum = this.GetGashaTicketPossess(internalId);
                    uint consumeMax = this.getGashaTicketLimit;
                    return (consumeNum >= consumeMax) ? consumeMax : consumeNum;
                }
            case GameConfig.PresentItemType.Gem_Limited:
                {
                    uint consumeNum = this.getPlayerGemLimited(internalId);
                    uint consumeMax = 99999999;
                    return (consumeNum >= consumeMax) ? consumeMax : consumeNum;
                }
        }
        return 0;
    }
    /// <summary>
    /// Linear search over the held limited gems. The first record whose jewel_limited_id matches
    /// gives num, and no match, or no data, gives 0.
    /// </summary>
    public uint getPlayerGemLimited( uint limitedGemId )
    {
        if(userInfo == null ||
            userInfo.playerData == null ||
            userInfo.playerData.u_jewel_limited == null)
        {
            return 0;
        }
        foreach(var gemLimited in userInfo.playerData.u_jewel_limited.Values)
        {
            if(gemLimited.jewel_limited_id == limitedGemId)
            {
                return gemLimited.num;
            }
        }
        return 0;
    }
    /// <summary>
    /// Same search as getPlayerGemLimited, but returns the record's total_num instead of its
    /// current num.
    /// </summary>
    public uint getPlayerGemLimitedTotalCount(uint limitedGemId)
    {
        if (userInfo == null ||
            userInfo.playerData == null ||
            userInfo.playerData.u_jewel_limited == null)
        {
            return 0;
        }
        foreach (var gemLimited in userInfo.playerData.u_jewel_limited.Values)
        {
            if (gemLimited.jewel_limited_id == limitedGemId)
            {
                return gemLimited.total_num;
            }
        }
        return 0;
    }

    #region 初心者実績

    /// <summary>
    /// 初心者実績
    /// 初心者実績を受け取っているかどうか
    /// </summary>
	public bool IsBeginnerAchievement
	{
		get {
            //チュートリアルを起動しているかどうか チュートリアルになるとき古いデータを吹っ飛ばすから
            if (userInfo != null)
            {
                // With no user loaded this reports true, as if the achievement had been received.
                return userInfo.isBeginnerAchievement;
            }
			return true;
		}
	}

    /// <summary>
    /// 初心者実績済み
    /// </summary>
    public void SetBeginnerAchievement()
    {
        // Does nothing while the tutorial is open. Otherwise it sets the flag and saves straight
        // away with Save(0).
        if (this.isTutorialOpen)
        {
            return;
        }
		if (userInfo != null)
		{
			userInfo.isBeginnerAchievement = true;
            userInfo.Save(0);
		}
		
	}

    /// <summary>
    /// 初心者実績を未実施に ※デバック用
    /// </summary>
    public void ResetBeginnerAchievement()
    {
        // Clears the flag and saves at once, so the achievement can be received again.
        if (userInfo != null)
        {
            userInfo.isBeginnerAchievement = false;
            userInfo.Save(0);
        }
    }

    /// <summary>
    /// 開始実績ランクをリセット ※デバック用
    /// </summary>
    public void ResetStartAchievementRank()
    {
        // Delegates the reset to userInfo, then saves with Save(0).
        if (userInfo != null)
        {
            userInfo.DebugResetStartAchievementRank();
			userInfo.Save(0);
        }
    }

    /// <summary>
    /// ルール表示データをリセット ※デバック用
    /// </summary>
    public void ResetRuleViewData()
    {
        // Delegates the reset to userInfo, then saves with Save(0).
        if (userInfo != null)
        {
            userInfo.DebugResetRuleViewData();
            userInfo.Save(0);
        }
    }

    #endregion

    public uint getLeagueTitleIdInPlayerData
    {
        get
        {
            // Always returns 0, whatever the player data holds.
            return 0;
        }
    }

    public bool IsCPUData(UInt64 playerId)
    {
        // Any id at or below this constant is treated as CPU data, and every larger id as a real
        // player.
        if( playerId <= 10000000000UL )
        {
            return true;
        }
        return false;
    }

    #region PvP

    public ArenaParamData PvPParamData { get; private set; }

    public int damageTo
    {
        get
        {

            // Reading drains the accumulator: the stored total is returned, clamped to at least 0,
            // and reset to 0. Assigning adds rather than replaces. For example, assigning 30 and
            // then -10 makes the next read 20 and the read after it 0.
            int ret_val = _damageTo;
            _damageTo = 0;
            return Mathf.Clamp(ret_val, 0, Int32.MaxValue);
        }
        set
        {
            _damageTo += value;
        }
    }
    public int damageFrom
    {
        get
        {

            // Same drain-on-read, add-on-assign behaviour as damageTo, applied to damage taken.
            int ret_val = _damageFrom;
            _damageFrom = 0;
            return Mathf.Clamp(ret_val, 0, Int32.MaxValue);
        }
        set
        {
            _damageFrom += value;
        }
    }

    public void DamageReset()
    {
        // Clears both local totals and the interrupted-battle damage store, so neither source can
        // bring old damage back.
        _damageFrom = _damageTo = 0;
        Net.BattleInterruptedData.ResetDamage();
    }

    /// <summary>
    /// PvPをプレイしたときだけの処理。通常では使われません。
    /// </summary>
    public void RecordTotalDamage()
    {
        // Stores the current totals without draining them, unlike reading the damageTo and
        // damageFrom properties.
        Net.BattleInterruptedData.RecordDamage(_damageFrom, _damageTo);
    }

    public void ReflectTotalDamage()
    {
        // Overwrites both local totals with the recorded values through out parameters, replacing
        // anything gathered since.
        Net.BattleInterruptedData.ReflectDamage(out _damageFrom, out _damageTo);
    }

    /// <summary>
    /// PvPデータをアセットから読み込む
    /// </summary>
    public void SetPvPListData( UnityEngine.Object asset )
    {
        // 読み込む
        var list = rm.LoadPvPListData( asset );

        // 初期化
        PvPListDatas.Clear();
        // Every PvP dictionary is emptied before rebuilding, so nothing from an earlier load
        // survives. For each pvpId only the first arena entry is kept, and within it only the
        // first point and floor reward per floor.
        TS.Utility.ClearDictionary(ref PvPPointDatas); // asset 内のデータも捨てる。
        TS.Utility.ClearDictionary( ref PvPFloorRewards );
        TS.Utility.ClearDictionary( ref PvPRankingRewards );
        TS.Utility.ClearDictionary( ref PvPRankingTable );

        foreach ( var item in list )
        {
            uint pvpId = (uint)item.arenaData.PvPId;
            if ( !PvPListDatas.ContainsKey( pvpId ) )
            {
                // データを格納
                PvPListDatas.Add( pvpId, item );

                // データを分割格納
                PvPPointDatas.Add( pvpId, new Dictionary<int, int>() );
                foreach ( var point in item.arenaPoints )
                {
                    if ( !PvPPointDatas[pvpId].ContainsKey( point.floor ) )
                    {
                        PvPPointDatas[pvpId].Add( point.floor, point.apt );
                    }
                }

                // 階ごとの報酬
                PvPFloorRewards.Add( pvpId, new Dictionary<int, ArenaFloorReward>() );
                foreach ( var floorReward in item.arenaFloorRewards )
                {
                    if ( !PvPFloorRewards[pvpId].ContainsKey( floorReward.floor ) )
                    {
                        PvPFloorRewards[pvpId].Add( floorReward.floor, floorReward );
                    }
                }

                // ランキングごとの報酬
                int rankingIndex = 0;
                // Ranking rewards have no key of their own, so they are indexed 0, 1, 2 in list
                // order. PvPRankingTable uses the same index to hold each reward's start and end
                // rank, chosen by usePvPGlobalRankingReward.
                PvPRankingRewards.Add( pvpId, new Dictionary<int, ArenaRankingReward>() );
                PvPRankingTable.Add( pvpId, new Dictionary<int, RankingTableData>() );
                foreach ( var rankingReward in item.arenaRankingRewards )
                {
                    PvPRankingRewards[pvpId].Add( rankingIndex, rankingReward );
                    PvPRankingTable[pvpId].Add( rankingIndex, new RankingTableData( rankingReward.GetRankingStart( playerParamInfo.usePvPGlobalRankingReward ), rankingReward.GetRankingEnd( playerParamInfo.usePvPGlobalRankingReward ) ) );
                    rankingIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Asynchronous form of the loader above, with the same rebuild rules. finished is called only
    /// after the callback has filled every table.
    /// </summary>
    public void SetPvPListData( UnityEngine.Object asset, System.Action finished )
    {
        // 読み込む
        rm.LoadPvPListData( asset, (System.Collections.Generic.List<ArenaList> dataList) =>
        {
            // 初期化
            PvPListDatas.Clear();
            // The rebuild happens inside the callback, so the old tables stay in place until the
            // data list arrives.
            TS.Utility.ClearDictionary( ref PvPPointDatas ); // asset 内のデータも捨てる。
            TS.Utility.ClearDictionary( ref PvPFloorRewards );
            TS.Utility.ClearDictionary( ref PvPRankingRewards );
            TS.Utility.ClearDictionary( ref PvPRankingTable );

            foreach ( var item in dataList )
            {
                uint pvpId = (uint)item.arenaData.PvPId;
                if ( !PvPListDatas.ContainsKey( pvpId ) )
                {
                    // データを格納
                    PvPListDatas.Add( pvpId, item );

                    // データを分割格納
                    PvPPointDatas.Add( pvpId, new Dictionary<int, int>() );
                    foreach ( var point in item.arenaPoints )
                    {
                        if ( !PvPPointDatas[pvpId].ContainsKey( point.floor ) )
                        {
                            PvPPointDatas[pvpId].Add( point.floor, point.apt );
                        }
                    }

                    // 階ごとの報酬
                    PvPFloorRewards.Add( pvpId, new Dictionary<int, ArenaFloorReward>() );
                    foreach ( var floorReward in item.arenaFloorRewards )
                    {
                        if ( !PvPFloorRewards[pvpId].ContainsKey( floorReward.floor ) )
                        {
                            PvPFloorRewards[pvpId].Add( floorReward.floor, floorReward );
                        }
                    }

                    // ランキングごとの報酬
                    int rankingIndex = 0;
                    PvPRankingRewards.Add( pvpId, new Dictionary<int, ArenaRankingReward>() );
                    PvPRankingTable.Add( pvpId, new Dictionary<int, RankingTableData>() );
                    foreach ( var rankingReward in item.arenaRankingRewards )
                    {
                        PvPRankingRewards[pvpId].Add( rankingIndex, rankingReward );
                        PvPRankingTable[pvpId].Add( rankingIndex, new RankingTableData( rankingReward.GetRankingStart( playerParamInfo.usePvPGlobalRankingReward ), rankingReward.GetRankingEnd( playerParamInfo.usePvPGlobalRankingReward ) ) );
                        rankingIndex++;
                    }
                }
            }

            finished();
        } );
    }

    // ランキング報酬等のインデックスを取得
    public int GetRankingTableIndex( uint _ranking )
    {
        // Returns the first table index whose start..end range contains the rank, checked in table
        // order. Index 0 is also returned when there is no match or no open arena, the same value
        // as the first real range.
        uint pvpId = getOpenPvPId;
        if(PvPRankingTable.ContainsKey(pvpId))
        {
            if(PvPRankingTable[pvpId].Count < 1)
            {
                return 0;
            }
            foreach ( var item in PvPRankingTable[pvpId] )
            {
                if ( item.Value.start <= (long)_ranking && (long)_ranking <= item.Value.end )
                {
                    return item.Key;
                }
            }
        }
        return 0;
    }

    public ArenaData GetPvPData( uint _pvpId )
    {
        // Returns null when that arena id was not loaded.
        if ( PvPListDatas.ContainsKey( _pvpId ) )
        {
            return PvPListDatas[_pvpId].arenaData;
        }
        return null;
    }
    public ArenaList GetPvPListData(uint _pvpId)
    {
        // Returns the whole arena entry, or null when that id was not loaded.
        if (PvPListDatas.ContainsKey(_pvpId))
        {
            return PvPListDatas[_pvpId];
        }
        return null;
    }

    public ArenaFloorReward GetPvPFloorReward( int _floor )
    {
        // Reads the open arena's floor rewards. When that map is empty, the result is null.
        if ( getPvPFloorRewards.Count > 0 )
        {
            return getPvPFloorRewards[_floor];
        }
        return null;
    }

    /// <summary>
    /// 現在開催されているPvPの階ごとの報酬
    /// </summary>
    public Dictionary<int, ArenaFloorReward> getPvPFloorRewards
    {
        get
        {
            // Looks up rewards for the arena getOpenPvPId reports. When that arena is not loaded,
            // a new empty dictionary is returned each time, so writes to it are lost.
            uint pvpId = getOpenPvPId;
            if(PvPFloorRewards.ContainsKey(pvpId))
            {
                return PvPFloorRewards[pvpId];
            }
            return new Dictionary<int, ArenaFloorReward>();
        }
    }
    
    #endregion
}
