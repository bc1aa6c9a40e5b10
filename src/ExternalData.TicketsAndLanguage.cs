/*
 * Gathers ExternalData's gasha, gasha-ticket, limited-gem, drop-result, time-text and language
 * helpers, all of which read master data through nm.startUpData or rm and per-player state through
 * userInfo. Ticket and limited-gem lookups fall back to freshly built placeholder objects when the
 * master table has no entry, so the name and icon helpers always have an object to read. Expiry
 * warnings share one pattern: sort master entries by expiry, keep only what the player holds, pass
 * a once-per-day alert gate, then test the remaining time against a caution threshold from
 * playerParamInfo. Text comes from GetLanguageData, which turns stored "%d" markers into
 * string.Format slots.
 */
using System.Collections.Generic;
using System.Linq;
using static GameConfig;
using Net;
using Pvp;
using static TutorialPageManager;

public partial class ExternalData : SingleObject<ExternalData>
{
    #region gasha
    /// <summary>
    /// Records, for rare-type and any unlisted gasha type, the bonus character ids from the rare
    /// gasha master into TokkouListRareGasha, replacing an existing entry for the same id. None,
    /// Friend, Tutorial and Ticket types leave the dictionary untouched, and an id missing from
    /// m_gasha_rare is ignored.
    /// </summary>
    public void SetGashaTokkouInfo(uint gashaId, SelectGashaData.GashaType gashaType)
    {
        List<uint> emissionCharaIds = new List<uint>();

        switch (gashaType)
        {
            case SelectGashaData.GashaType.None:
            case SelectGashaData.GashaType.Friend:
            case SelectGashaData.GashaType.Tutorial:
            case SelectGashaData.GashaType.Ticket:
                break;

            case SelectGashaData.GashaType.Rare:
            default:
                // The master dictionary is keyed by the decimal string of the id, so 42 is looked
                // up as "42".
                if (nm.startUpData.m_gasha_rare.ContainsKey(gashaId.ToString()))
                {
                    emissionCharaIds = nm.startUpData.m_gasha_rare[gashaId.ToString()].GetTokkouCharaIds();
                    if (TokkouListRareGasha.ContainsKey(gashaId))
                        TokkouListRareGasha[gashaId] = new GashaEmissionTokkouInfo(emissionCharaIds);
                    else
                        TokkouListRareGasha.Add(gashaId, new GashaEmissionTokkouInfo(emissionCharaIds));
                }
                break;
        }
    }

    /// <summary>
    /// Decides whether the "bonus ending" notice should be shown for a gasha and, when it decides
    /// yes, stamps the current time into userInfo, so a true result also suppresses the notice for
    /// the next 24 hours. Returns false while the term dialog is being viewed, for non-rare special
    /// types, and when no bonus or end notice exists for the gasha id.
    /// </summary>
    public bool IsOpenEndTokkouNoticeDialog(SelectGashaData gashaData)
    {
        if (isViewTokkouTermDialog)
        {
            return false;
        }

        SelectGashaData.GashaType type = gashaData.gasha_type;
        uint gasha_id;
        string id;
        gasha_id = gashaData.gasha_id;
        id = gasha_id.ToString();
        switch (type)
        {
            case SelectGashaData.GashaType.Ticket:
                id = "t" + gashaData.g_ticket_id.ToString();
                return false;

            case SelectGashaData.GashaType.None:
            case SelectGashaData.GashaType.Friend:
            case SelectGashaData.GashaType.Tutorial:
                return false;

            case SelectGashaData.GashaType.Rare:
            default:
                // Only ids registered earlier through SetGashaTokkouInfo can pass this check.
                if (TokkouListRareGasha == null || TokkouListRareGasha.ContainsKey(gasha_id) == false || !TokkouListRareGasha[gasha_id].IsExistTokkou() || !TokkouListRareGasha[gasha_id].IsExistEndTokkouNotice())
                {
                    return false;
                }
                break;
        }

        // Step-up and daily-free gashas reach this point through the default branch; when they
        // carry a positive sub-id, the notice timestamp is keyed by a prefixed id ("s7", "d3") so
        // it is tracked apart from the plain gasha id.
        if (type == SelectGashaData.GashaType.Stepup && gashaData.gasha_stepup_id > 0)
        {
            id = "s" + gashaData.gasha_stepup_id.ToString();
        }
        else if (type == SelectGashaData.GashaType.DailyFree && gashaData.gasha_free_id > 0)
        {
            id = "d" + gashaData.gasha_free_id.ToString();
        }

        var now = TimeUtility.GetNow();
        // The fallback passed for a missing timestamp is exactly one day ago, so if that fallback
        // comes back the elapsed time equals 24 hours and the first check succeeds.
        var elapsedTime = now - userInfo.GetGashaEndTokkouNotice(id, now.AddDays(-1));

        // This is a rolling 24-hour window from the last stamp, not a calendar-day reset: a notice
        // shown at 15:00 can show again no earlier than 15:00 the next day.
        if (IsOneDayElapsed(elapsedTime))
        {
            userInfo.SetGashaEndTokkouNotice(id, now);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when the span is at least 86,400 seconds; negative spans, from a stamp in the future,
    /// return false.
    /// </summary>
    static bool IsOneDayElapsed(System.TimeSpan timeSpan)
    {
        var span = timeSpan.TotalSeconds;

        //24時間が経過しているかどうか
        return span >= 60 * 60 * 24;
    }
    /// <summary>
    /// Opens the notice with an empty title and the localized system_1203 text; meant to follow a
    /// true result from IsOpenEndTokkouNoticeDialog.
    /// </summary>
    public void OpenEndTokkouNoticeDialog()
    {
        SingleObject<TutorialManager>.instance.OpenCustomDialog(string.Empty, GetLanguageData("system_1203"));
    }

    #endregion
    #region GachaTicket

    /// <summary>
    /// Looks up ticket master data by id. When the id is absent it returns a new GashaTicketData
    /// built from the id, so this method never returns null and the accessors below need no null
    /// checks.
    /// </summary>
    public IGashaTicketData GetGashaTicketMasterData(uint gasha_ticket_id)
    {
        GashaTicketData ticketData = rm.gashaTicketList.Find((int)gasha_ticket_id);
        if (ticketData == null)
        {
            return new GashaTicketData((int)gasha_ticket_id);
        }

        return ticketData;
    }
    /// <summary>
    /// Resolves the ticket's language key through the language table; a key missing there comes
    /// back as the key text itself.
    /// </summary>
    public string GetGashaTicketName(uint gasha_ticket_id)
    {
        IGashaTicketData ticketData = GetGashaTicketMasterData(gasha_ticket_id);
        return rm.ed.GetLanguageData(ticketData.GetNameLangId());
    }
    public string GetGashaStrTextureName(uint gasha_ticket_id)
    {
        IGashaTicketData ticketData = GetGashaTicketMasterData(gasha_ticket_id);
        return ticketData.GetStringTextureName();
    }
    public string GetGashaDialogName(uint gasha_ticket_id)
    {
        IGashaTicketData ticketData = GetGashaTicketMasterData(gasha_ticket_id);
        return ticketData.GetStringDialogName();
    }
    public int GetGashaTicketIconId(uint gasha_ticket_id)
    {
        IGashaTicketData ticketData = GetGashaTicketMasterData(gasha_ticket_id);
        return ticketData.GetIconId();
    }

    /// <summary>
    /// Formats the icon id to four digits, e.g. icon id 7 gives "gasha_ticket_icon_0007".
    /// </summary>
    public string GetGashaTicketSmallIconName(uint gasha_ticket_id)
    {
        IGashaTicketData ticketData = GetGashaTicketMasterData(gasha_ticket_id);
        return string.Format("gasha_ticket_icon_{0:D4}", ticketData.GetIconId());
    }

    /// <summary>
    /// 現在表示中のガチャチケットマスターデータを取得する。
    /// </summary>
    public Net.GashaTicketOpenData[] GetOpenTicketGasha()
    {
        // Uses the current time from TimeUtility; the overload below takes an explicit time for
        // checks at other moments.
        return GetOpenTicketGasha(TimeUtility.GetNow());
    }

    /// <summary>
    /// 現在表示中のガチャチケットマスターデータを取得する。
    /// </summary>
    public Net.GashaTicketOpenData[] GetOpenTicketGasha(System.DateTime now)
    {
        // Keeps every ticket-gasha open entry whose op_date to ed_date window contains the given
        // time.
        return nm.startUpData.GetGashaTicketOpenDatas().FindAll(ticket =>
        {
            return IsOpenDateTime(ticket.op_date, ticket.ed_date, now);
        });
    }

    /// <summary>
    /// 指定日時時のチケットガチャの存在有無。
    /// </summary>
    public bool IsExistOpenTicketGasha(System.DateTime now)
    {
        // True as soon as any non-null open entry is found; null or empty results give false.
        var opens = GetOpenTicketGasha(now);
        if (opens == null || opens.Length < 1)
        {
            return false;
        }

        foreach (var open in opens)
        {
            if (open != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns how many of the given ticket the player holds, or 0 when the player has no
    /// possession record for it.
    /// </summary>
    public uint GetGashaTicketPossess(uint gasha_ticket_id)
    {
        var myPossessData = userInfo.playerData.GetGashaTicketPossessDatas().Find(gasha => gasha.g_ticket_id == gasha_ticket_id);
        return myPossessData == null ? 0u : myPossessData.g_ticket_num;
    }

    /// <summary>
    /// そろそろガチャチケットの期限切れが近いガチャチケットリストを取得する
    /// </summary>
    public List<uint> GetCloseToExpireGashaTicketList(System.DateTime _nowTime)
    {
        // Returns an empty list rather than failing when player data or ticket master data has not
        // been loaded.
        var ret = new List<uint>();

        // 必要な変数のNULLチェック
        if ((null == userInfo) ||
            (null == userInfo.playerData) ||
            (null == userInfo.playerData.u_g_ticket))
        {
            return ret;
        }
        if ((null == nm) ||
            (null == nm.startUpData) ||
            (null == nm.startUpData.m_gasha_g_ticket))
        {
            return ret;
        }

        // 表示するガチャID
        var showGashaIdList = userInfo.playerData.GetGashaTicketPossessDatas().Where(gasha => gasha.g_ticket_num != 0)
            .Select(gasha_id => gasha_id.g_ticket_id);

        // 個数が0のガチャは取得しない

        var gashaExpireIdList = nm.startUpData.GetGashaTicketExpireDatas();
        List<Net.GashaTicketExpireData> lGashaExpireIdList = gashaExpireIdList.ToList();
        // Sorting by expiry, then id, makes the returned ids come out soonest-expiring first.
        lGashaExpireIdList.Sort(CompareToGashaTicketExpireDate);
        var orderbyExpireIdList = new List<uint>();
        foreach (var gasha in lGashaExpireIdList)
        {
            if (showGashaIdList.Contains(gasha.g_ticket_id))
            {
                orderbyExpireIdList.Add(gasha.g_ticket_id);
            }
        }

        var expireCaution = nm.ed.playerParamInfo.gashaExpireCaution;
        // The alert gate below uses the caller's _nowTime, while the remaining-time test uses this
        // fresh reading of the clock.
        var nowTime = TimeUtility.GetNow();
        foreach (var gasha_ticket_id in orderbyExpireIdList)
        {
            var expireData = gashaExpireIdList.Find(gasha => gasha.g_ticket_id == gasha_ticket_id);
            if (expireData == null)
                continue;
            // Skips tickets already alerted since the last daily reset; see
            // CheckCloseToExpireAlertDate_GashaTicket.
            if (!CheckCloseToExpireAlertDate_GashaTicket(gasha_ticket_id, _nowTime))
                continue;
            // Included only if still unexpired and within the caution window, e.g. with a caution
            // of 86,400 seconds, a ticket expiring in 3,600 seconds is listed and one already past
            // its expiry (diff at or below 0) is not.
            var diff = (expireData.expire_date - nowTime).TotalSeconds;
            if (0 < diff && diff < expireCaution)
            {
                ret.Add(gasha_ticket_id);
            }
        }

        return ret;
    }

    /// <summary>
    /// Comparison for sorting: nulls first, then earlier expire_date, then smaller ticket id;
    /// returns 0 only for two nulls or equal date and id.
    /// </summary>
    public static int CompareToGashaTicketExpireDate(Net.GashaTicketExpireData master1, Net.GashaTicketExpireData master2)
    {
        if ((master1 == null) && (master2 == null))
        {
            return 0;
        }
        else if ((master1 == null) && (master2 != null))
        {
            return -1;
        }
        else if ((master1 != null) && (master2 == null))
        {
            return 1;
        }

        if (master1.expire_date < master2.expire_date)
            return -1;
        if (master1.expire_date > master2.expire_date)
            return 1;

        if (master1.g_ticket_id < master2.g_ticket_id)
            return -1;
        if (master1.g_ticket_id > master2.g_ticket_id)
            return 1;

        return 0;
    }


    /// <summary>
    /// ガチャチケットの有効期限切れチェック
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_ROM"), System.Diagnostics.Conditional("CHECK_ROM"), System.Diagnostics.Conditional("STAGING_ROM")]
    public void CheckAlertGashaTicketExipireDate()
    {
        if (nm.startUpData == null)
        {
            return;
        }

        var expireDatas = new List<Net.GashaTicketExpireData>(nm.startUpData.m_g_ticket_expire.Values);
        var gashaOpenDatas = new List<Net.GashaTicketOpenData>(nm.startUpData.m_gasha_g_ticket.Values);

        foreach (var gashaOpenData in gashaOpenDatas)
        {
            // Collects the ticket ids referenced by each sheet of the open gasha, so every ticket
            // is checked against the end date of the gasha that uses it.
            var ticketIds = gashaOpenData.GetSheets().Select(sheet => { return sheet.type_g_ticket_id; });
            var gashaEndDate = gashaOpenData.ed_date;

            foreach (var id in ticketIds)
            {
                var expireData = expireDatas.Find(_ticket => _ticket.g_ticket_id == id);
                if (expireData == null)
                    //ガチャチケットの有効期限が設定されていない場合
                    continue;

                // Ticks between ticket expiry and gasha end; a negative value means the ticket
                // expires before the gasha closes.
                var diffSec = (expireData.expire_date - gashaEndDate).Ticks;

                //ガチャ終了日 よりも 有効期間が短い場合
                if (diffSec < 0)
                {
                }
            }
        }
    }

    /// <summary>
    /// Builds the markup string for the limited-item dialog: a style header, one icon row listing
    /// every id, two spacers, one centered black text line per id, and a yes/no button pair.
    /// Returns an empty string for an empty id list.
    /// </summary>
    public string GetLimitedDialogMessage(List<uint> _idList, PageDescriptionBase.ObjectType _objectType, string[] _buttonParams)
    {
        if (_idList.Count < 1)
        {
            return string.Empty;
        }
        // This local rm shadows the class's rm field for the rest of the method, so names are
        // fetched through GetGashaTicketName and GetGemLimitedName instead.
        string rm = string.Empty;
        // Dialog height is derived from the id list by limitedDialogParam, so the header grows
        // with the number of icons.
        var dialogHeight = playerParamInfo.limitedDialogParam.GetDialogHeight(_idList);

        // アイコンの配置数
        rm += string.Format("[(STYLE)Alignment=Center,FontSize=26,Height={0},WindowType=0,RemoveIndention=true,Close=close,CloseButtonColor=1]", dialogHeight);

        // アイコン文字
        rm += "[";
        switch (_objectType)
        {
            case PageDescriptionBase.ObjectType.TicketIcons: rm += "(TICKETICONS)"; break;
            case PageDescriptionBase.ObjectType.LimitedGemIcons: rm += "(LIMITEDGEMICONS)"; break;
            default: rm += "()"; break;
        }
        // Ids are joined with commas inside the icon tag, e.g. ids 3 and 12 with TicketIcons give
        // "[(TICKETICONS)3,12]".
        rm += string.Join(",", _idList.Select(x => { return x.ToString(); }).ToArray());
        rm += "]";

        // テキスト空白
        rm += string.Format("[(SPACE){0}]", playerParamInfo.limitedDialogParam.GetIconHeight(_idList.Count));
        rm += string.Format("[(SPACE){0}]", playerParamInfo.limitedDialogParam.stringSpace);
        foreach (var id in _idList)
        {
            switch (_objectType)
            {
                case PageDescriptionBase.ObjectType.TicketIcons: rm += string.Format("[(TEXT)#000000,26,Center,{0}]\n", GetGashaTicketName(id)); break;
                case PageDescriptionBase.ObjectType.LimitedGemIcons: rm += string.Format("[(TEXT)#000000,26,Center,{0}]\n", GetGemLimitedName(id)); break;
                default: rm += string.Format("[(TEXT)#000000,26,Center,{0}]\n", "名称を設定する"); break;
            }

        }

        // ボタン
        rm += string.Format("[(YESORNOBUTTON)<{0},{1},{2}>,<{3},{4},{5}>]", _buttonParams);
        return rm;
    }

    /// <summary>
    /// Reads the pending count without taking it; the property below hands the data over and clears
    /// it.
    /// </summary>
    public bool isGachaAddtionEventInfoData
    {
        get
        {
            return gacha_addtion_event_info.Count > 0;
        }
    }

    /// <summary>
    /// Reading this property consumes the pending event info: it returns a copy of the current
    /// dictionary and resets the field to a new empty one, so a second read returns an empty
    /// dictionary.
    /// </summary>
    public Dictionary<string, Net.EventInfoData> GachaAddtionEventInfoData
    {
        get
        {
            if (gacha_addtion_event_info == null || gacha_addtion_event_info.Count < 1)
            {
                gacha_addtion_event_info = new Dictionary<string, Net.EventInfoData>();
                return new Dictionary<string, Net.EventInfoData>();
            }

            var new_open_data = new Dictionary<string, Net.EventInfoData>(gacha_addtion_event_info);

            gacha_addtion_event_info = new Dictionary<string, Net.EventInfoData>();
            return new_open_data;
        }
        set
        {
            gacha_addtion_event_info = value;
        }
    }
    #endregion
    #region DropResultData

    /// <summary>
    /// Turns drop event info into DropResultData entries in dropResultDataList, replacing its
    /// previous contents, and sets isOneTimeGasha and isMultiGasha from how many characters came
    /// in. Entries with a chara_id below 1 are skipped and do not count.
    /// </summary>
    public void SetCharaDropResultDatas(Net.ItemSaveInfoData item_save_info, Dictionary<string, Net.EventInfoData> drop_event_info, bool isGasha, Dictionary<string, Net.EventInfoData> drop_luck_event_info = null)
    {
        System.Collections.Generic.List<Net.CharaData> get_charas = new System.Collections.Generic.List<Net.CharaData>();

        foreach (Net.EventInfoData drop in drop_event_info.Values)
        {
            if (drop.chara_id < 1)
                continue;

            var itemData = new Net.CharaData(drop.chara_id);
            itemData.chara_level = drop.chara_level;
            itemData.skill_level = drop.skill_level;
            itemData.ability_count = drop.ability_count;
            itemData.luck = drop.luck;
            itemData.plus_s = drop.plus_s;
            itemData.plus_a = drop.plus_a;
            itemData.plus_d = drop.plus_d;
            itemData.exlimit_count = drop.exlimit_count;
            itemData.grade = drop.grade;

            get_charas.Add(itemData);
        }

        // Both flags are false when isGasha is false; with isGasha, one character sets the single
        // flag and two or more set the multi flag.
        isOneTimeGasha = isGasha && get_charas.Count == 1;
        isMultiGasha = isGasha && get_charas.Count > 1;

        dropResultDataList.Clear();
        var albumIds = new List<uint>();
        var firstAbilityTreeIds = new List<uint>();
        for (var index = 0; index < get_charas.Count; ++index)
        {
            var chara = get_charas[index];
            var data = new DropResultData();
            data.charaData = chara;
            data.unit = GetUnit(chara.chara_id, BattleMode.Normal);
            data.isNew = !IsGetAlbumChara(chara.chara_id);

            // firstAbilityTreeIds holds ability-tree ids gathered from earlier characters in this
            // batch, so this check must run before the current character's own tree ids are added
            // below.
            var alreadyGetAbilityTree = firstAbilityTreeIds.Contains(chara.chara_id) == true;
            // For a character already covered by an earlier character's tree, isExpress is simply
            // isGasha; otherwise the ability-up check must also pass.
            data.isExpress = alreadyGetAbilityTree == true ? isGasha : (isGasha && CheckAbilityUpCharaData(chara, data.unit, this.rm.evoAbilityTree.Find(chara.chara_id)));

            // isFirst marks the first appearance of a newly obtained character in the batch, so a
            // new character dropped twice is flagged only once; a single-character gasha is always
            // flagged.
            if ((albumIds.Contains(chara.chara_id) == false && data.isNew) || isOneTimeGasha)
            {
                // ガチャ初回時表示
                data.isFirst = true; //リスト内に一回も開こうとしたキャラが現れていない
                albumIds.Add(chara.chara_id);
            }
            else
            {
                //既に開こうとしたガチャには表示しない
                data.isFirst = false;
            }
            foreach (var abilityTreeId in rm.evoAbilityTree.Find(chara.chara_id))
            {
                if (firstAbilityTreeIds.Contains(abilityTreeId) == false)
                {
                    firstAbilityTreeIds.Add(abilityTreeId); //覚醒先のキャラチケに備える
                }
            }
            dropResultDataList.Add(data);
        }
    }
    #endregion

    #region Time
    /// <summary>
    /// Formats a fixed date with the localized unit words from system_463 to system_465.
    /// </summary>
    public string GetFixTimeText(System.DateTime _dateTime)
    {
        return TimeUtility.GetFixDate(_dateTime, GetLanguageData("system_463"), GetLanguageData("system_464"), GetLanguageData("system_465"));
    }
    /// <summary>
    /// Formats the time difference to the given date with localized unit words; the keys are passed
    /// as they stand.
    /// </summary>
    public string GetLastTimeText(System.DateTime _dateTime)
    {
        return TimeUtility.GetDifferenceDate(_dateTime, GetLanguageData("common_name_510"), GetLanguageData("common_name_500"), GetLanguageData("comnon_name_483"), GetLanguageData("common_name_512"));
    }
    #endregion
    #region Presnet
    /// <summary>
    /// プレゼントボックスのすべてのアイテムを種類別に１つにまとめる
    /// </summary>
    public static List<BoxData> BatchingPresent(List<BoxData> presents)
    {
        // Works on a new list, so the caller's list keeps its elements and order, though the kept
        // items' num values are changed in place.
        List<BoxData> newList = new List<BoxData>();
        newList.AddRange(presents.ToArray());

        uint limited_status = 1;
        // Walks from the end; for each entry of type 1 it folds every earlier type-1 entry with
        // the same chara_id into it, adding their num and removing them, so the latest entry of
        // each character survives with the total. E.g. type-1 entries for chara 5 with num 2 at
        // index 0 and num 3 at index 4 become one entry of num 5.
        for (int i = newList.Count - 1; i >= 0; i--)
        {
            BoxData data = newList[i];
            if (data.type != limited_status)
            {
                continue;
            }

            List<int> removeIndexList = new List<int>();
            for (int limitedIndex = i - 1; limitedIndex >= 0; limitedIndex--)
            {
                BoxData dataLimited = newList[limitedIndex];
                if (dataLimited.type != limited_status)
                {
                    continue;
                }

                if (dataLimited.chara_id == data.chara_id)
                {
                    removeIndexList.Add(limitedIndex);
                    data.num += dataLimited.num;
                }
            }

            foreach (var remove in removeIndexList)
            {
                // Indices were collected in descending order, so removing them one by one never
                // shifts an index still waiting to be removed.
                newList.RemoveAt(remove);
            }
            // All removed indices were below i, so the current entry moved down by that many
            // places; this plus the loop's decrement continues from the entry just before it.
            i -= removeIndexList.Count;
        }

        return newList;
    }
    #endregion

    #region GemLimited
    /// <summary>
    /// リミテッドジュエルのマスターデータを取得する。
    /// </summary>
    public GemLimitedData GetGemLimitedMasterData(uint gemLimitedId)
    {
        // Same fallback as the ticket lookup: an id missing from gemLimitedList yields a new
        // GemLimitedData for that id, never null.
        GemLimitedData limitedGemData = rm.gemLimitedList.Find((int)gemLimitedId);
        if (limitedGemData == null)
        {
            return new GemLimitedData(gemLimitedId);
        }

        return limitedGemData;
    }
    public string GetGemLimitedName(uint gemLimitedId)
    {
        GemLimitedData limitedGemData = GetGemLimitedMasterData(gemLimitedId);
        return rm.ed.GetLanguageData(limitedGemData.GetNameLangId());
    }
    public int GetGemLimitedIconId(uint gemLimitedId)
    {
        GemLimitedData limitedGemData = GetGemLimitedMasterData(gemLimitedId);
        return (int)limitedGemData.GetIconId();
    }
    /// <summary>
    /// Stores the start of today as the gem's last alert time, or the start of yesterday when the
    /// clock reads exactly midnight, so the daily check next passes at the following midnight.
    /// </summary>
    public void ResetCloseToExpireGemLimitedAlertDate(uint limited_id, System.DateTime alertDate)
    {
        var now = TimeUtility.GetNow();
        var revision = new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

        if (now > revision)
            userInfo.SetAlertGemLimitedDate(limited_id, revision);
        else
        {
            userInfo.SetAlertGemLimitedDate(limited_id, revision.AddDays(-1));
        }
    }

    /// <summary>
    /// Same daily reset as for limited gems, applied to the ticket's alert time: e.g. at 15:00 on
    /// day D the stored time is D 00:00 and the check reopens at D+1 00:00.
    /// </summary>
    public void ResetCloseToExpireGashaTicketAlertDate(uint _gticket_id, System.DateTime alertDate)
    {
        var now = TimeUtility.GetNow();
        var gotoDaily = new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0);

        // デイリー〜に入っている
        if (now > gotoDaily)
            userInfo.SetAlertGashaTicketDate(_gticket_id, gotoDaily);
        else
        {
            userInfo.SetAlertGashaTicketDate(_gticket_id, gotoDaily.AddDays(-1));
        }
    }

    /// <summary>
    /// Applies the same midnight rule to the caller's variable instead of to stored player data.
    /// </summary>
    public void ResetCloseToExpireAlertDate(ref System.DateTime alertDate)
    {
        var now = TimeUtility.GetNow();
        var daily = new System.DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
        if (now > daily)
            alertDate = daily;
        else
        {
            alertDate = daily.AddDays(-1);
        }
    }

    /// <summary>
    /// True when at least 24 hours separate _nowTime from the ticket's stored alert time; with the
    /// resets above that means a new calendar day has begun. The fallback is exactly one day
    /// earlier, so if it is returned this check passes.
    /// </summary>
    public bool CheckCloseToExpireAlertDate_GashaTicket(uint _gticket_id, System.DateTime _nowTime)
    {
        // デイリー〜 で判定
        System.TimeSpan ts = _nowTime - userInfo.GetAlertGashaTicketDate(_gticket_id, _nowTime.AddDays(-1));

        if (ts.TotalSeconds >= (24 * 60 * 60))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Resets the alert time only when the gate is open, so repeated calls on the same day leave
    /// the stored time unchanged.
    /// </summary>
    public void UpdateCloseToExpireAlertDate_GashaTicket(uint _gticket_id, System.DateTime _nowTime)
    {
        if (!CheckCloseToExpireAlertDate_GashaTicket(_gticket_id, _nowTime))
            return;

        ResetCloseToExpireGashaTicketAlertDate(_gticket_id, userInfo.GetAlertGashaTicketDate(_gticket_id, _nowTime));
    }


    /// <summary>
    /// Limited-gem counterpart of the ticket gate, reading the gem's stored alert time with the
    /// same one-day fallback.
    /// </summary>
    public bool CheckCloseToExpireAlertDate(uint _limited_id, System.DateTime _nowTime)
    {
        // デイリー〜 で判定
        System.TimeSpan ts = _nowTime - userInfo.GetAlertGemLimitedDate(_limited_id, _nowTime.AddDays(-1));

        if (ts.TotalSeconds >= (24 * 60 * 60))
        {
            return true;
        }
        return false;
    }
    public void UpdateCloseToExpireAlertDate(uint _limited_id, System.DateTime _nowTime)
    {
        if (!CheckCloseToExpireAlertDate(_limited_id, _nowTime))
            return;

        ResetCloseToExpireGemLimitedAlertDate(_limited_id, userInfo.GetAlertGemLimitedDate(_limited_id, _nowTime));
    }
    /// <summary>
    /// Returns the first open-master entry for the gem id whose op_date to expire_date window is
    /// current, or null when none is.
    /// </summary>
    public Net.JewelLimitedMasterData getReleaseGemLimitedOpenData(uint limitedGemId)
    {
        foreach (var open_limited in nm.startUpData.m_jewel_limited_open.Values)
        {
            if (open_limited.jewel_limited_id == limitedGemId)
            {
                if (IsOpenDateTime(open_limited.op_date, open_limited.expire_date))
                {
                    return open_limited;
                }
            }
        }

        return null;
    }
    /// <summary>
    /// Ids of every limited gem whose window is open now, soonest expiry first; empty when player
    /// or master data is missing.
    /// </summary>
    public List<uint> getReleaseGemLimitedOpenList
    {
        get
        {
            var gem_list = new List<uint>();

            // 必要な変数のNULLチェック
            if ((null == userInfo) ||
                (null == userInfo.playerData) ||
                (null == userInfo.playerData.u_jewel_limited))
            {
                return gem_list;
            }
            if ((null == nm) ||
                (null == nm.startUpData) ||
                (null == nm.startUpData.m_jewel_limited_open))
            {
                return gem_list;
            }


            // お気に入りリストの並び順を、期限切れ順で並び替える
            List<Net.JewelLimitedMasterData> gemLimitedOpenList = nm.startUpData.m_jewel_limited_open.Values.ToList();
            gemLimitedOpenList.Sort(CompareToLimitedGemExpireDate);

            // お気に入りリスト順に回し、対象マスターが開催中のガチャかが確認する。
            foreach (var gemId in gemLimitedOpenList)
            {
                //開催中ならtrue
                if (IsOpenDateTime(gemId.op_date, gemId.expire_date))
                {
                    gem_list.Add((uint)gemId.jewel_limited_id);
                }
            }

            return gem_list;
        }
    }

    /// <summary>
    /// そろそろリミテッドジュエルの期限切れが近いリミテッドジュエルリストを取得する
    /// </summary>
    public List<uint> GetCloseToExpireLimitedGemList(System.DateTime _nowTime)
    {
        // Mirrors GetCloseToExpireGashaTicketList for limited gems: held gems with a nonzero
        // count, ordered by expiry, gated once a day, and kept only when the remaining seconds are
        // positive and below gemLimitedExpireCaution.
        var ret = new List<uint>();

        // 必要な変数のNULLチェック
        if ((null == userInfo) ||
            (null == userInfo.playerData) ||
            (null == userInfo.playerData.u_jewel_limited))
        {
            return ret;
        }
        if ((null == nm) ||
            (null == nm.startUpData) ||
            (null == nm.startUpData.m_jewel_limited_open))
        {
            return ret;
        }

        // 表示するリミテッドジュエル
        var showGemLimitedIdList = userInfo.playerData.u_jewel_limited.Values.ToArray()
            .Where(gemLimited => gemLimited.num != 0).Select(gemId => gemId.jewel_limited_id);

        // お気に入りリストの並び順を、期限切れ順で並び替える
        Net.JewelLimitedMasterData[] gemLimitedOpenArray = nm.startUpData.m_jewel_limited_open.Values.ToArray();
        List<Net.JewelLimitedMasterData> lGemLimitedOpenList = gemLimitedOpenArray.ToList();
        lGemLimitedOpenList.Sort(CompareToLimitedGemExpireDate);

        // お気に入りリスト順に回し、対象マスターが開催中のガチャかが確認する。
        var orderbyExpireIdList = new List<uint>();
        foreach (var gemId in lGemLimitedOpenList)
        {
            //開催中で所持リミテッドジュエルの場合はtrue
            if (showGemLimitedIdList.Contains((uint)gemId.jewel_limited_id))
            {
                orderbyExpireIdList.Add((uint)gemId.jewel_limited_id);
            }
        }

        var expireCaution = nm.ed.playerParamInfo.gemLimitedExpireCaution;
        var nowTime = TimeUtility.GetNow();
        foreach (var limited_id in orderbyExpireIdList)
        {
            // Looks up in the unsorted array by id; the loop order still follows the sorted list.
            var limitedData = gemLimitedOpenArray.Find(gem => gem.jewel_limited_id == limited_id);
            if (limitedData == null)
                continue;
            if (!CheckCloseToExpireAlertDate(limited_id, _nowTime))
                continue;
            var diff = (limitedData.expire_date - nowTime).TotalSeconds;
            if (0 < diff && diff < expireCaution)
            {
                ret.Add(limited_id);
            }
        }

        return ret;
    }

    /// <summary>
    /// Same ordering as the ticket comparison: nulls first, then earlier expire_date, then smaller
    /// jewel_limited_id.
    /// </summary>
    public static int CompareToLimitedGemExpireDate(Net.JewelLimitedMasterData master1, Net.JewelLimitedMasterData master2)
    {
        if ((master1 == null) && (master2 == null))
        {
            return 0;
        }
        else if ((master1 == null) && (master2 != null))
        {
            return -1;
        }
        else if ((master1 != null) && (master2 == null))
        {
            return 1;
        }

        if (master1.expire_date < master2.expire_date)
            return -1;
        if (master1.expire_date > master2.expire_date)
            return 1;

        if (master1.jewel_limited_id < master2.jewel_limited_id)
            return -1;
        if (master1.jewel_limited_id > master2.jewel_limited_id)
            return 1;

        return 0;
    }
    #endregion

    #region Language

    /// <summary>
    /// 初期設定言語
    /// </summary>
    public LANGUAGE language
    {
        get
        {
            // The language is stored in userInfo as an int and cast to and from the LANGUAGE enum
            // on each access.
            return (LANGUAGE)this.userInfo.language;
        }
        set
        {
            userInfo.language = (int)value;

        }
    }

    /// <summary>
    /// 言語データが存在するか
    /// </summary>
    public bool IsExistLanguageData(string _languageId)
    {
        return rm.getLanguageString.ContainsKey(_languageId);
    }

    /// <summary>
    /// 言語データを取得
    /// </summary>
    public string GetLanguageData(string _languageId)
    {
        // A missing key returns the key itself, so absent text shows up as its id instead of an
        // empty string.
        string retString = string.Empty;

        if (false == rm.getLanguageString.TryGetValue(_languageId, out retString))
        {

            return _languageId;
        }

        // Rewrites each "%d" as a numbered format slot in order, e.g. "Got %d of %d" becomes "Got
        // {0} of {1}", ready for the params overload below.
        if (retString.Contains("%d"))
        {
            string[] split = new string[] { "%d" };
            string[] splitted = retString.Split(split, System.StringSplitOptions.None);


            System.Text.StringBuilder stringBuilder = TS.Utility.getBuilderInstance();
            int integer = 0;
            for (int i = 0; i < splitted.Length; ++i)
            {
                if (i != 0)
                {
                    stringBuilder.Append("{");
                    stringBuilder.Append(integer);
                    stringBuilder.Append("}");
                    ++integer;
                }

                stringBuilder.Append(splitted[i]);
            }

            return stringBuilder.ToString();
        }

        return retString;
    }

    public string GetLanguageData(string _languageId, params object[] arg0)
    {
        // Any literal brace in the stored text, or fewer arguments than slots, makes string.Format
        // throw a FormatException.
        return string.Format(GetLanguageData(_languageId), arg0);
    }

    /// <summary>
    /// Unlike GetLanguageData, returns an empty string both when the unit is unknown and when its
    /// langId is not in the language table.
    /// </summary>
    public string GetUnitNameLanguageData(uint _unitId)
    {
        Unit data = this.GetUnit(_unitId, BattleMode.Normal);
        if (data == null)
        {
            return string.Empty;
        }

        string ret = string.Empty;
        if (false == rm.getLanguageString.TryGetValue(data.langId, out ret))
        {
            return string.Empty;
        }

        return ret;
    }

    /// <summary>
    /// Same as the name lookup but reads the unit's langId2 key.
    /// </summary>
    public string GetUnitCodeNameLanguageData(uint _unitId)
    {
        Unit data = this.GetUnit(_unitId, BattleMode.Normal);
        if (data == null)
        {
            return string.Empty;
        }

        string ret = string.Empty;
        if (false == rm.getLanguageString.TryGetValue(data.langId2, out ret))
        {
            return string.Empty;
        }

        return ret;
    }

    /// <summary>
    /// Builds one line per distinct box type, each inserting that type's item name into the
    /// system_661 template.
    /// </summary>
    public string GetItemExpireLanguage(Net.BoxData[] expire_box_data)
    {
        var boxTypes = expire_box_data.Select(box => box.type).Distinct();
        System.Text.StringBuilder sb = TS.Utility.getBuilderInstance();
        var expireText = GetLanguageData("system_661");

        foreach (var type in boxTypes)
        {
            sb.AppendLine(string.Format(expireText, GetItemLanguage(type, 0)));
        }

        return sb.ToString();
    }
    #endregion

    /// <summary>
    /// True when any jewel-pack product in the shop lists a consumed package of jewel type with a
    /// count of at least 1; each product's package string is deserialized on every read.
    /// </summary>
    public bool isNekobaaShop_TradeJewel
    {
        get
        {
            var list = SingleObject<NetworkManager>.instance.GetNekobaaProductList((uint)Net.TopicType.JewelPack);

            foreach (var neko in list)
            {
                var new_consume_packages = StringUtil.Deserialize<Net.ItemPackageData[]>(neko.consume_item_package, true);

                foreach (var consume in new_consume_packages)
                {
                    if (consume.type != (uint)Net.ItemStatusType.jewel)
                    {
                        continue;
                    }
                    if (consume.Num < 1)
                    {
                        continue;
                    }

                    return true;
                }
            }
            return false;
        }
    }
}
