/*
 * Part of the ExternalData singleton: it answers lookups over loaded master data. These cover
 * whether tokkou entries apply to a stage category, stage or character, which units trigger a
 * connect skill together, and what source-of-acquisition text to show for a unit. The tokkou
 * checks walk the dictionary from GetOpenTokkouInfo, resolve each key to a SpecialAttackData in
 * specialAttackDataList, filter by open stage and category, then look the character up in that
 * entry's input parameter list. ConnectSkillMatch parses a comma list of condition ids, compares
 * it with each unit's range, attribute or type values, and leaves the comparisons to the public
 * helpers below it. The GetMaterial methods assemble text from localized labels and $(OBJECT)
 * tags.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Net;
using Utility;
using UnityEngine;
public partial class ExternalData : SingleObject<ExternalData> {

    #region TokkouRegion

    /// <summary>
    /// 現在開催中のイベントの特攻があるかどうか
    /// カテゴリーごとに開催期間を確認する
    /// </summary>
    /// <returns></returns>
    public bool IsExistTokkou(GameConfig.StageCategory _category) {
        // Each branch first consults cacheIsExistTokkou, then searches GetValidTokkouInfo for an
        // entry of that category whose targetId fits the current context, and stores the Find
        // result back into the cache. Because the Find result is assigned directly, a miss writes
        // null and so also clears any earlier cached entry of another category.
        switch (_category) {
            case GameConfig.StageCategory.Event:
                // A cached entry of the same category answers true at once, without re-checking
                // its targetId against stageId; calling DeleteCacheExistTokkou forces a fresh
                // search.
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.Event) {
                    return true;
                }
                // Event and Trial entries must name the current stageId exactly; a targetId of 0
                // does not match for them.
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.Event && a.sad.targetId == stageId)) != null;

            case GameConfig.StageCategory.Trial:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.Trial) {
                    return true;
                }
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.Trial && a.sad.targetId == stageId)) != null;

            case GameConfig.StageCategory.Story:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.Story) {
                    return true;
                }
                // Story-type categories treat targetId 0 as matching every stage: with stageId 12,
                // both an entry with targetId 12 and an entry with targetId 0 qualify, while one
                // with targetId 13 does not.
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.Story && (a.sad.targetId == 0 || a.sad.targetId == stageId))) != null;

            case GameConfig.StageCategory.StoryHard:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.StoryHard) {
                    return true;
                }
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.StoryHard && (a.sad.targetId == 0 || a.sad.targetId == stageId))) != null;
                
            case GameConfig.StageCategory.SideStory:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.SideStory)
                {
                    return true;
                }
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.SideStory && (a.sad.targetId == 0 || a.sad.targetId == stageId))) != null;
                
            case GameConfig.StageCategory.SideStoryHard:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.SideStoryHard)
                {
                    return true;
                }
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.SideStoryHard && (a.sad.targetId == 0 || a.sad.targetId == stageId))) != null;
                
            case GameConfig.StageCategory.RTPvPChamp:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.RTPvPChamp)
                {
                    return true;
                }
                // Championship entries are compared with getOpenLeagueSeasonId rather than
                // stageId, so the result follows whichever league season is open.
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == 
                    (int)GameConfig.StageCategory.RTPvPChamp && a.sad.targetId == getOpenLeagueSeasonId)) != null;
                
            case GameConfig.StageCategory.Arena:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.Arena) {
                    return true;
                }
                // Arena entries compare with getOpenPvPId, and SRoad entries below compare with
                // openTowerStageId, so stageId plays no part for either.
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.Arena && a.sad.targetId == getOpenPvPId)) != null;
            case GameConfig.StageCategory.SRoad:
                if (cacheIsExistTokkou != null && cacheIsExistTokkou.sad.category == (int)GameConfig.StageCategory.SRoad)
                {
                    return true;
                }
                return (cacheIsExistTokkou = GetValidTokkouInfo().Find(a => a.sad.category == (int)GameConfig.StageCategory.SRoad && a.sad.targetId == openTowerStageId)) != null;
                
            default:

                // Any other category returns false and leaves the cache as it was.
                return false;
        }
    }

    /// <summary>
    /// Clears the single cached entry used by IsExistTokkou(category), so the next call for any
    /// category searches GetValidTokkouInfo again.
    /// </summary>
    public void DeleteCacheExistTokkou() {
        cacheIsExistTokkou = null;
    }

    /// <summary>
    /// 現在開催中のイベントの特攻があるかどうか
    /// クライアントマスタに登録されている以外も検索
    /// </summary>
    /// <returns></returns>
    public bool IsExistTokkou() {
        // Unlike the category overload, this walks GetOpenTokkouInfo and answers true for the
        // first entry that both resolves to a SpecialAttackData and whose stage IsTokkouStageOpen
        // reports as open; an empty dictionary gives false.
        foreach (KeyValuePair<int, TokkouCharaData> pair in GetOpenTokkouInfo()) {
            int specialAttackId = pair.Key;
            TokkouCharaData tokkouCharaData = pair.Value;

            // Keys are special attack ids; an id with no matching master row is skipped rather
            // than treated as an error.
            SpecialAttackData sad = specialAttackDataList.Find(a => a.specialId == specialAttackId);
            if (sad == null) {
                continue;
            }

            if (!IsTokkouStageOpen((GameConfig.StageCategory)sad.category, sad.targetId)) {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// RT　PvPチャンプ　特攻があるかどうか
    /// クライアントマスタに登録されている以外も検索
    /// </summary>
    public bool IsExistTokkouInLeague(uint charaId) {
        // Returns true if any open entry of category RTPvPChamp lists charaId among its input
        // params; it does not call IsTokkouStageOpen, so presence in the open dictionary is all
        // that counts.
        foreach (KeyValuePair<int, TokkouCharaData> pair in GetOpenTokkouInfo()) {
            int specialAttackId = pair.Key;
            TokkouCharaData tokkouCharaData = pair.Value;

            SpecialAttackData sad = specialAttackDataList.Find(a => a.specialId == specialAttackId);
            if (sad == null) {
                continue;
            }

            // Both conditions are required: an entry of another category that lists the same
            // character is ignored.
            if (sad.category == (int)GameConfig.StageCategory.RTPvPChamp
                && sad.specialAttackInputParamList.Find(a => a.charaId == charaId) != null) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 指定したキャラが有効な特攻キャラかどうかを判定
    /// </summary>
    /// <param name="_charaId">ユニットのId:unit.id</param>
    /// <returns></returns>
    SpecialAttackInputParam GetTokkouChara(int _charaId) {
        // The predicate accepts every entry, so this returns the first open, stage-open entry that
        // lists the character, whatever its category; IsTokkouChara uses it when category checking
        // is turned off.
        return SearchTokkouData(sad  => {

            return true;
        }, _charaId);
    }


    /// <summary>
    /// 指定したキャラが指定したステージでConst.SpecialAttackData.enableListに登録されているかを判定
    /// </summary>
    /// <param name="_charaId">ユニットのId:unit.id</param>
    /// <param name="_stageCategory">ステージカテゴリー:GameConfig.StageCategory</param>
    /// <param name="_stageId">ステージのQID</param>
    /// <returns></returns>
    SpecialAttackInputParam GetTokkouChara(GameConfig.StageCategory stageCategory, int _charaId, int _stageId, bool isBattle = false) {

        // Builds the per-category rule that SearchTokkouData applies to each open entry; the stage
        // category passed in decides which entry category and which target id must match. Example:
        // for Story with _stageId 30, Story entries with targetId 30 or 0 qualify, while an Event
        // entry with targetId 30 does not.
        return SearchTokkouData(sad =>{
            // カテゴリーごとの判定
            switch (stageCategory) {
                case GameConfig.StageCategory.Story:
                    if (sad.category == (int)GameConfig.StageCategory.Story) {
                        // targetId 0 matches every stage of the category, the same rule
                        // IsExistTokkou applies.
                        if (sad.targetId == _stageId || sad.targetId == 0) {

                            return true;
                        }
                    }
                    break;
                case GameConfig.StageCategory.StoryHard:
                    if (sad.category == (int)GameConfig.StageCategory.StoryHard) {
                        if (sad.targetId == _stageId || sad.targetId == 0) {

                            return true;
                        }
                    }
                    break;
                case GameConfig.StageCategory.SideStory:
                    if (sad.category == (int)GameConfig.StageCategory.SideStory)
                    {
                        if (sad.targetId == _stageId || sad.targetId == 0)
                        {

                            return true;
                        }
                    }
                    break;
                case GameConfig.StageCategory.SideStoryHard:
                    if (sad.category == (int)GameConfig.StageCategory.SideStoryHard)
                    {
                        if (sad.targetId == _stageId || sad.targetId == 0)
                        {

                            return true;
                        }
                    }
                    break;
                case GameConfig.StageCategory.Event:
                    // Event and Trial require an exact stage match; 0 gets no special meaning for
                    // them.
                    if (sad.category == (int)GameConfig.StageCategory.Event && sad.targetId == _stageId) {

                        return true;
                    }
                    break;

                case GameConfig.StageCategory.Trial:
                    if (sad.category == (int)GameConfig.StageCategory.Trial && sad.targetId == _stageId) {

                        return true;
                    }
                    break;
                // League PvPChampionship 特攻あり。
                case GameConfig.StageCategory.League:
                // League and RTPvPChamp share one rule: both accept only RTPvPChamp entries for
                // the open league season, and _stageId is ignored.
                case GameConfig.StageCategory.RTPvPChamp:
                    if (sad.category == (int)GameConfig.StageCategory.RTPvPChamp && sad.targetId == getOpenLeagueSeasonId) {

                        return true;
                    }
                    break;

                case GameConfig.StageCategory.SRoad:
                    if (sad.category == (int)GameConfig.StageCategory.SRoad && sad.targetId == openTowerStageId) {

                        return true;
                    }
                    break;
                case GameConfig.StageCategory.Arena:
                    if(sad.category == (int)GameConfig.StageCategory.Arena && sad.targetId == getOpenPvPId) {

                        return true;
                    }
                    break;

                // Unlisted categories reject every entry, so the search ends with null.
                default:
                    return false;
            }

            return false;
        }, _charaId, isBattle);
    }

    /// <summary>
    /// Shared scan behind both GetTokkouChara overloads: for each open entry it resolves the master
    /// row, drops entries whose stage is closed (unless isBattle), applies callback, and returns
    /// the first input param whose charaId equals _charaId. Entries are visited in the dictionary's
    /// enumeration order, so when two qualifying entries list the same character, the one
    /// enumerated first wins.
    /// </summary>
    SpecialAttackInputParam SearchTokkouData(Predicate<SpecialAttackData> callback, int _charaId, bool isBattle = false) {
        
        // isBattle is also forwarded to GetOpenTokkouInfo, so the source dictionary is requested
        // with the same flag.
        foreach (KeyValuePair<int, TokkouCharaData> pair in GetOpenTokkouInfo(isBattle)) {
            
            int specialAttackId = pair.Key;

            SpecialAttackData sad = specialAttackDataList.Find(a => a.specialId == specialAttackId);
            if (sad == null) {
                continue;
            }

            // 開催状態が有効期限内か判定
            if (!isBattle && !IsTokkouStageOpen((GameConfig.StageCategory)sad.category, sad.targetId)) {
                // When isBattle is true this check is bypassed, so entries are used whether or not
                // IsTokkouStageOpen still reports their stage as open.
                continue;
            }

            // Entries that the category rule rejects are passed over before the character lookup.
            if (!callback(sad)) {
                continue;
            }

            SpecialAttackInputParam ret = null;
            // A qualifying entry that does not list the character does not end the search; later
            // entries are still tried.
            if ((ret = sad.specialAttackInputParamList.Find(a => a.charaId == _charaId)) != null) {
                return ret;
            }
        }

        // null means no open, qualifying entry lists the character; callers compare with null to
        // get their bool.
        return null;
    }

    /// <summary>
    /// 指定したキャラが特攻キャラかどうかを判定
    /// </summary>
    /// <param name="_charaId"></param>
    /// <param name="isCheckCategory"></param>
    /// <returns></returns>
    public bool IsTokkouChara(int _charaId, bool isCheckCategory = true) {
        // With category checking on, the category and stage come from userInfo.selectMissionData,
        // so the answer follows the currently selected mission; with it off, any open entry for
        // the character counts.
        if (isCheckCategory) {

            return GetTokkouChara((GameConfig.StageCategory)userInfo.selectMissionData.category, _charaId, userInfo.selectMissionData.stage_id) != null;
        } else {

            return GetTokkouChara(_charaId) != null;
        }
    }

    /// <summary>
    /// 指定したキャラが特攻キャラかどうかを判定
    /// ガチャのバナーを選択した時の特攻キャラ判定で使用
    /// </summary>
    /// <param name="_charaId">ユニットマスタID</param>
    /// <param name="_stageCategory">ステージカテゴリー (引数省略してUserInfo.selectMissionDataから)</param>
    /// <param name="_stageId">ステージID (引数省略してUserInfo.selectMissionDataから)</param>
    /// <returns></returns>
    public bool IsTokkouChara(int _charaId, GameConfig.StageCategory _stageCategory, int _stageId) {
        return GetTokkouChara(_stageCategory, _charaId, _stageId) != null;
    }

    public bool IsDebugChara(uint _charaId) {
        // Ids from 95000 upward count as debug characters: 94999 gives false, while 95000 and
        // 120000 give true.
        if (_charaId >= 95000) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 指定したキャラが特攻キャラの場合、戦闘中に必要なパラメーターを取得
    /// </summary>
    /// <param name="_charaId"></param>
    /// <returns></returns>
    public SpecialAttackInputParam GetBattleTokkouChara(int _charaId) {
        // Takes the stage from the stageId field instead of selectMissionData.stage_id, and passes
        // isBattle true so entries are not filtered by open period.
        return GetTokkouChara((GameConfig.StageCategory)userInfo.selectMissionData.category, _charaId, stageId, true);
    }

    /// <summary>
    /// ShowingTimeMs 限定時間表記のデコレーション
    /// </summary>
    /// <param name="year"></param>
    /// <param name="mounth"></param>
    /// <param name="day"></param>
    /// <param name="hour"></param>
    /// <param name="minute"></param>
    /// <param name="second"></param>
    /// <returns></returns>
    public string GetLimitTokkouTime(int year , int month , int day , int hour , int minute , int second) {
        // Only five values reach the localized pattern, as {0} to {4} in the order year, month,
        // day, hour, minute; second is accepted but not formatted.
        return string.Format(GetLanguageData("system_978"), year , month , day, hour , minute);
    }
    #endregion
    
    /// <summary>
	/// 進化か転生が可能なら等級数を返します。それ以外の場合は0
	/// </summary>
	/// <param name="charaData"></param>
	/// <returns></returns>
	public ushort GetExLimitCountFromLevel(CharaUnitData charaData) {
        ushort exlimitCount = 0;

        Unit unit = GetUnit(charaData.chara_id);

        uint maxLevel = unit.GetMaxLevel(0);
        // Only units with ex limit enabled and above the base cap GetMaxLevel(0) get a grade, and
        // the levels between that cap and GetMaxLevel() are split evenly over exLimitMax grades.
        // Example: base cap 80, full cap 100 and exLimitMax 5 give 20 / 5 = 4 levels per grade.
        // Level 85 is 5 over, so (5 - 1) / 4 + 1 = 2. Levels 81 to 84 give grade 1, and 100 gives
        // grade 5.
        if (unit.IsExLimitEnabled() && charaData.chara_level > maxLevel) {
            // 上限開放レベルから等級が上がるまでのレベル数
            uint exlimitLevelUnit = unit.GetMaxLevel() - maxLevel;

            // 超えた分(=等級加算するレベル数)
            uint over = (uint)Mathf.Max(charaData.chara_level - maxLevel, 0);

            // 現在の等級の算出
            exlimitCount = (ushort)(((over - 1) / (exlimitLevelUnit / unit.exLimitMax)) + 1);
        }

        // Stays 0 for units at or below the base cap or without ex limit.
        return exlimitCount;
    }

    /// <summary>
    /// 指定のconnectSkillIdからConnectSkillの情報を取得
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public ConnectSkill GetConnectSkillData(uint _id) {
        // First ConnectSkill with this id, or null when none has it; the ConnectSkillMatch
        // overloads pass that null on and get an empty result.
        return (connectSkillDataList.Find(data => data.id == _id));
    }

    /// <summary>
    /// ConnectSkillデータリストを取得し、connectSkillDataListに格納
    /// </summary>
    /// <param name="skills"></param>
    public void SetConnectSkillList(UnityEngine.Object asset, bool _useBin = false) {
        // Replaces connectSkillDataList outright with the loaded list; _useBin is forwarded as
        // given.
        connectSkillDataList = rm.LoadConnectSkillDataList(asset, _useBin);
    }

    /// <summary>
    /// ユニットのConnectSkill判定
    /// </summary>
    /// <param name="Skill_id">=connect_skill_id</param>
    /// <param name="units">判定ユニット1体以上必要</param>
    /// <returns>合体技が発動しているユニットリストを返す</returns>
    public Unit[] ConnectSkillMatch(uint skill_id, params Unit[] units) {
        // Resolves the id and defers to the ConnectSkill overload; an unknown id arrives there as
        // null and yields an empty array.
        return ConnectSkillMatch(GetConnectSkillData(skill_id), units);
    }

    /// <summary>
    /// ユニットのConnectSkill判定
    /// </summary>
    /// <param name="Skill_id">=connect_skill_id</param>
    /// <param name="units">判定ユニット1体以上必要</param>
    /// <returns>合体技が発動しているユニットリストを返す</returns>
    public Unit[] ConnectSkillMatch(uint skill_id, CharaData[] charas) {
        List<Unit> units = new List<Unit>();
        foreach (CharaData data in charas) {
            // GetUnit is called once per CharaData, in order. A null result stays in the array:
            // the matching loop skips it, but it still counts toward units.Length in the final
            // all-units check.
            units.Add(GetUnit(data.chara_id));
        }
        return ConnectSkillMatch(GetConnectSkillData(skill_id), units.ToArray());
    }

    /// <summary>
    /// ユニットのConnectSkill判定
    /// </summary>
    /// <param name="connectSkill">ユニットアイコンを上に控えのところに表示させるスキル</param>
    /// <param name="units">判定ユニット1体以上必要</param>
    /// <returns>合体技が発動しているユニットリストを返す</returns>
    public Unit[] ConnectSkillMatch(ConnectSkill connectSkill, params Unit[] units) {
        // Result list; for the either and otherThan rules it gathers qualifying units, and for the
        // match rule with one condition it gathers units that carry it.
        List<Unit> BuddyUnitList = new List<Unit>();

        //1体を指定しているなら即return
        if (units.Length < 2) {
            // With fewer than two units no combination is possible, so the result is empty.
            return BuddyUnitList.ToArray();
        }
        //存在チェック
        if (connectSkill == null || connectSkill.id == 0) {
            // A missing skill or one with id 0 has no conditions to test.
            return BuddyUnitList.ToArray();
        }
        //ステート1~5まである条件の内
        //空白じゃなかったら条件を満たしているか
        //判定する回数を配列の上限で決める
        string[] CheckStateText = connectSkill.stateParamId.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        // stateParamId is a comma list of condition ids; the split drops empty entries, and 0 or
        // non-numeric entries are skipped without error. Example: "12,,0,x,7" yields the
        // conditions [12, 7].
        List<uint> StateParamIds = new List<uint>();
        for (int i = 0; i < CheckStateText.Length; i++) {
            uint checkId = 0;
            if (uint.TryParse(CheckStateText[i], out checkId)) {
                //未定義
                if (checkId == 0) {
                    continue;
                } else {
                    StateParamIds.Add(checkId);
                }
            } else {
                //何か入っていないと返してやらないと背の判定に問題が出るのでエラー落ちはしない設計にしておく。
            }
        }
        //条件が無かったらreturn
        if (StateParamIds.Count == 0) {
            // With no usable condition the skill cannot fire.
            return BuddyUnitList.ToArray();
        }
        // Unknown stateType values fall back to Range, and unknown limited values below fall back
        // to match.
        stateType checkStateType = stateType.Range;
        switch (connectSkill.stateType) {
            case (int)GameConfig.MT_ConnectSkillStateType.Range:
                checkStateType = stateType.Range;
                break;
            case (int)GameConfig.MT_ConnectSkillStateType.Attribte:
                checkStateType = stateType.Attribte;
                break;
            case (int)GameConfig.MT_ConnectSkillStateType.Affiliation:
                checkStateType = stateType.Affiliation;
                break;
        }
        limitedType checkLimitedType = limitedType.match;
        switch (connectSkill.limited) {
            case (int)GameConfig.MT_ConnectSkillLimitedType.match:
                checkLimitedType = limitedType.match;
                break;
            case (int)GameConfig.MT_ConnectSkillLimitedType.either:
                checkLimitedType = limitedType.either;
                break;
            case (int)GameConfig.MT_ConnectSkillLimitedType.OtherThan:
                checkLimitedType = limitedType.otherThan;
                break;
        }
        // For the match rule with two or more conditions, list a gathers the condition values hit
        // by the first valid unit and list b those hit by the second.
        List<uint> ParamIdList_a = new List<uint>();
        List<uint> ParamIdList_b = new List<uint>();

        // Counts units actually examined; null units and units with id 0 do not advance it, so
        // TryCount 0 and 1 mean the first two valid units.
        int TryCount = 0;
        BuddyUnitList.Clear();
        foreach (Unit unit in units) {
            // Null entries and units with id 0 are ignored here but still count in units.Length at
            // the end.
            if (unit == null || unit.id == 0) {
                continue;
            }
            //UnitParamCheckIDに絞り込みで使うScriptのパラメーターを入れる
            uint[] UnitParamCheckID = new uint[unit.charaTypes.Length];
            // The array is sized by charaTypes.Length. Range and Attribute fill only index 0 and
            // leave the rest 0, which the helpers read as the end of the values; Affiliation
            // copies every type value.
            switch (checkStateType) {
                case stateType.Range:
                    UnitParamCheckID[0] = unit.circleNormalId;
                    break;
                case stateType.Attribte:
                    UnitParamCheckID[0] = (uint)unit.attr;
                    break;
                case stateType.Affiliation:
                    for (int i = 0; i < unit.charaTypes.Length; i++) {
                        UnitParamCheckID[i] = unit.charaTypes[i];
                    }
                    break;
            }
            // Match rule: with one condition each unit must carry it; with several, the first two
            // valid units must together cover them, as traced below.
            if (checkLimitedType == limitedType.match) {
                //true one false two
                bool HitState = false;
                if (HitState == false) {
                    for (int i = 0; i < StateParamIds.Count; i++) {
                        if (StateParamIds.Count == 1) {
                            AddBuddyUnitListDataCheck(unit, StateParamIds, UnitParamCheckID, ref BuddyUnitList, ref HitState);
                        } else if (StateParamIds.Count >= 2) {
                            // Only the first two valid units gather into the per-unit lists; a
                            // third or later unit adds nothing to them.
                            if (TryCount == 0) {
                                AddParamIdListUnitDataCheck(StateParamIds, UnitParamCheckID, i, ref ParamIdList_a);
                            } else if (TryCount == 1) {
                                AddParamIdListUnitDataCheck(StateParamIds, UnitParamCheckID, i, ref ParamIdList_b);
                            }
                        }
                    }
                }
                // A unit that hits nothing ends the whole check with an empty result.
                // MatchUnitCheck reports true when the cumulative buddy list (one condition) or
                // this unit's list (several conditions) is still empty.
                if (TryCount == 0) {
                    if (MatchUnitCheck(StateParamIds, ref BuddyUnitList, ref ParamIdList_a)) {
                        BuddyUnitList.Clear();
                        return BuddyUnitList.ToArray();
                    }
                } else if (TryCount == 1) {
                    if (MatchUnitCheck(StateParamIds, ref BuddyUnitList, ref ParamIdList_b)) {
                        BuddyUnitList.Clear();
                        return BuddyUnitList.ToArray();
                    }
                }
                //マッチ判定は２ユニットを前提とした設計なので２回目の時点で発動条件しているか比較する。
                if (TryCount == 1) {
                    // Once the second unit is in, either unit covering every condition on its own
                    // is enough to return all units. Example: conditions [3, 7] and first-unit
                    // types [3, 7] give list a [3, 7], whose count 2 equals the condition count.
                    if (ParamIdList_a.Count == StateParamIds.Count || ParamIdList_b.Count == StateParamIds.Count) {
                        return units;
                    }
                    //両方とも条件を満たしている時に条件式に上がっている組み合わせであれ良い
                    //間違った組み合わせなら発動を不可とする。
                    if (ParamIdList_a.Count == ParamIdList_b.Count) {
                        //掛け算になるのでどちらか比較して回ってあげる
                        for (int i = 0; i < ParamIdList_a.Count; i++) {
                            // Values both units hit at the same position count only once, so such
                            // pairs are dropped from both lists.
                            if (ParamIdList_a[i] == ParamIdList_b[i]) {
                                // Removing shifts later items down, so the same index is looked at
                                // again.
                                ParamIdList_a.Remove(ParamIdList_a[i]);
                                ParamIdList_b.Remove(ParamIdList_b[i]);
                                i--;
                            }
                        }
                        // Example with conditions [3, 7]: lists a [3] and b [7] share nothing,
                        // both stay non-empty, and all units are returned. Lists a [3] and b [3]
                        // are both emptied, so nothing fires here, and the loop runs on to the
                        // final check.
                        if (ParamIdList_a.Count > 0 && ParamIdList_b.Count > 0) {
                            return units;
                        }
                    }
                }
            } else if (checkLimitedType == limitedType.either) {

                //true one false two
                bool HitState = false;
                // Either rule: each unit that carries any condition value is appended to the buddy
                // list.
                AddBuddyUnitListDataCheck(unit, StateParamIds, UnitParamCheckID, ref BuddyUnitList, ref HitState);
                //二体以上居れば処理を抜ける
                if (TryCount == 1 && BuddyUnitList.Count > 0) {
                    // At the second valid unit the method returns as soon as the buddy list holds
                    // any unit, so a hit by either of the first two units returns that list and
                    // later units are not examined.
                    return BuddyUnitList.ToArray();
                }
            } else if (checkLimitedType == limitedType.otherThan) {
                bool HitState = false;
                // OtherThan rule: a unit qualifies only when none of its values is among the
                // conditions.
                HitStateCheck(StateParamIds, UnitParamCheckID, ref HitState);
                if (HitState == false) {
                    BuddyUnitList.Add(unit);
                }
                // If the first valid unit already fails, nothing further is checked and the result
                // is empty.
                if (TryCount == 0 && BuddyUnitList.Count == 0) {
                    return BuddyUnitList.ToArray();
                }
            }
            TryCount = TryCount + 1;
        }
        // When the loop runs to the end, the result stands only if every entry of units qualified;
        // one missing unit, including a null entry, empties it. Example: three units with two
        // buddies give an empty array.
        if (units.Length > BuddyUnitList.Count) {
            BuddyUnitList.Clear();
        }
        return BuddyUnitList.ToArray();
    }

    /// <summary>
    /// 待機させたいユニットのデータを入れる
    /// </summary>
    /// <param name="_unit">判定させたいユニットデータ</param>
    /// <param name="_StateParamIds">判定させたい共通点</param>
    /// <param name="_UnitParamCheckID">判定用配列値</param>
    /// <param name="BuddyUnitList">ユニットデータ</param>
    public void AddBuddyUnitListDataCheck(
        Unit _unit,
        List<uint> _StateParamIds,
        uint[] _UnitParamCheckID,
        ref List<Unit> BuddyUnitList,
        ref bool HitState
    ) {
        // Appends _unit when a condition value equals one of its values and sets HitState, after
        // which the remaining conditions are no longer examined. HitState is only ever set, never
        // reset, so callers pass it in as false.
        for (int i = 0; i < _StateParamIds.Count; i++) {
            if (HitState == false) {
                for (int n = 0; n < _UnitParamCheckID.Length; n++) {
                    //空白だったら条件が終わりなのでコンマ＋１回を終了する
                    if (_UnitParamCheckID[n] == 0) {
                        // Values after the first 0 are never compared: values [4, 0, 9] are read
                        // as [4] only.
                        break;
                    }
                    if (_StateParamIds[i] == _UnitParamCheckID[n]) {
                        BuddyUnitList.Add(_unit);
                        HitState = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判定で使ったscriptを比較判定用に入れる。
    /// </summary>
    /// <param name="_StateParamIds">判定したい共通点</param>
    /// <param name="_UnitParamCheckID">判定用に使うパラメーター</param>
    /// <param name="_i"></param>
    /// <param name="ParamIdList_unit">判定に使った値のリスト</param>
    public void AddParamIdListUnitDataCheck(
        List<uint> _StateParamIds,
        uint[] _UnitParamCheckID,
        int _i,
        ref List<uint> ParamIdList_unit
    ) {
        // Appends each value of the unit that equals condition _i, in order, to ParamIdList_unit;
        // reading stops at the first 0, like the other helpers.
        for (int n = 0; n < _UnitParamCheckID.Length; n++) {
            //ScriptかAttributeの判定値が2つ以上あった場合の息をつなげる
            if (_UnitParamCheckID[n] == 0) {
                break;
            }
            if (_StateParamIds[_i] == _UnitParamCheckID[n]) {
                ParamIdList_unit.Add(_UnitParamCheckID[n]);
            }
        }
    }

    /// <summary>
    /// othetThenの処理
    /// </summary>
    /// <param name="_StateParamIds"></param>
    /// <param name="_UnitParamCheckID"></param>
    /// <param name="HitState"></param>
    public void HitStateCheck(
        List<uint> _StateParamIds,
        uint[] _UnitParamCheckID,
        ref bool HitState
    ) {
        // Same scan as AddBuddyUnitListDataCheck, but it adds nothing: HitState turns true when
        // any condition equals any unit value before the first 0, and it is never set back to
        // false.
        for (int i = 0; i < _StateParamIds.Count; i++) {
            if (HitState == false) {
                for (int n = 0; n < _UnitParamCheckID.Length; n++) {
                    if (_UnitParamCheckID[n] == 0) {
                        break;
                    }
                    if (_StateParamIds[i] == _UnitParamCheckID[n]) {
                        HitState = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Matchタイプの判定
    /// </summary>
    /// <param name="_StateParamIds"></param>
    /// <param name="BuddyUnitList"></param>
    /// <param name="ParamIdList_unit"></param>
    /// <returns></returns>
    public bool MatchUnitCheck(
        List<uint> _StateParamIds,
        ref List<Unit> BuddyUnitList,
        ref List<uint> ParamIdList_unit
    ) {
        // Reports the match rule's failure case: true when nothing was gathered, meaning the buddy
        // list for a single condition or ParamIdList_unit for several. With no conditions it
        // returns false.
        bool it = false;
        if (_StateParamIds.Count == 1) {
            if (BuddyUnitList.Count == 0) {
                return it = true;
            }
        } else if (_StateParamIds.Count >= 2) {
            if (ParamIdList_unit.Count == 0) {
                return it = true;
            }
        }
        return it;
    }

    /// <summary>
    /// connectskillのスクリプトをScriptParams分解してから影響文を返す
    /// </summary>
    /// <param name="_connectSkillId"></param>
    /// <returns></returns>
    public string GetConnectSkillEffectString(uint _connectSkillId) {
        ConnectSkill connectSkillData = GetConnectSkillData(_connectSkillId);
        if (connectSkillData == null) {
            // An unknown id gives an empty string, so no format call is made with a null skill.
            return string.Empty;
        }
        // The localized text for effectLangId serves as the format pattern and is filled with the
        // values GetScriptParams takes from secondScript.
        return string.Format(GetLanguageData(connectSkillData.effectLangId), GetScriptParams(connectSkillData.secondScript));
    }

    /// <summary>
    /// ランキング報酬メッセージの作成
    /// </summary>
    /// <returns></returns>
    public string GetMaterialLeagueRankingText(uint unitID) {
        // Yields text only when the unit exists, a league is open, and the unit is a character
        // reward in the league ranking rewards; every other case gives an empty string. The text
        // is a header line with two localized labels, followed by an inline $(OBJECT)unit_id$ tag.
        Unit unitData = GetUnit(unitID);
        if (unitData == null) {
            return string.Empty;
        }

        // 開催中のイベントに設定されている報酬があるか
        if (!isExistOpenLeague) {
            return string.Empty;
        }

        string resultStr = string.Empty;

        if (IsExistTargetLeagueRankingReward(GameConfig.PresentItemType.Charactor, unitID)) {
            resultStr = string.Format("■{0} {1}\n$(OBJECT)unit_{2}$",
                GetLanguageData("common_name_633"),
                GetLanguageData("common_name_652"),
                unitData.id
            );
        }

        return resultStr;
    }

    /// <summary>
    /// 称号報酬メッセージの作成
    /// </summary>
    /// <returns></returns>
    public string GetMaterialLeagueTitleText(uint unitID) {
        // Same shape as the ranking text, but checks the league title rewards and uses a different
        // second label.
        Unit unitData = GetUnit(unitID);
        if (unitData == null) {
            return string.Empty;
        }

        // 開催中のイベントに設定されている報酬があるか
        if (!isExistOpenLeague) {
            return string.Empty;
        }

        string resultStr = string.Empty;

        if (IsExistTargetLeagueTitleReward(GameConfig.PresentItemType.Charactor, unitID)) {
            resultStr = string.Format("■{0} {1}\n$(OBJECT)unit_{2}$",
                GetLanguageData("common_name_633"),
                GetLanguageData("system_1023"),
                unitData.id
            );
        }

        return resultStr;
    }

    /// <summary>
    /// フロア到達報酬メッセージの作成
    /// </summary>
    /// <returns></returns>
    public string GetMaterialArenaFloorText(uint unitID) {
        // Arena variant: it requires an open PvP event and a character floor reward for the unit.
        Unit unitData = GetUnit(unitID);
        if (unitData == null) {
            return string.Empty;
        }

        // 開催中のイベントに設定されている報酬があるか
        if (!isExsistOpenPvP) {
            return string.Empty;
        }

        string resultStr = string.Empty;

        if (IsExistTargetPvPFloorReward(GameConfig.PresentItemType.Charactor, unitID)) {
            resultStr = string.Format("■{0} {1}\n$(OBJECT)unit_{2}$",
                GetLanguageData("common_name_55"),
                GetLanguageData("ui_arena_0134"),
                unitData.id
            );
        }

        return resultStr;
    }

    /// <summary>
    /// ランキング報酬メッセージの作成
    /// </summary>
    /// <returns></returns>
    public string GetMaterialArenaRankingText(uint unitID) {
        // Arena ranking variant; only the reward check and the second label differ from the floor
        // text.
        Unit unitData = GetUnit(unitID);
        if (unitData == null) {
            return string.Empty;
        }

        // 開催中のイベントに設定されている報酬があるか
        if (!isExsistOpenPvP) {
            return string.Empty;
        }

        string resultStr = string.Empty;

        if (IsExistTargetPvPRankingReward(GameConfig.PresentItemType.Charactor, unitID)) {
            resultStr = string.Format("■{0} {1}\n$(OBJECT)unit_{2}$",
                GetLanguageData("common_name_55"),
                GetLanguageData("ui_arena_0132"),
                unitData.id
            );
        }

        return resultStr;
    }

    /// <summary>
    /// 交換可能期限付き実績報酬メッセージの作成
    /// </summary>
    /// <returns></returns>
    public string GetMaterialAchievementsLimitedText(uint unitID) {
        Unit unitData = GetUnit(unitID);
        if (unitData == null) {
            return string.Empty;
        }

        string resultStr = string.Empty;

        // There is no open-event check here. The text appears if the unit is a current limited
        // reward or, failing that, an expired limited reward that can still be received; both
        // cases produce the identical line.
        if (IsExistTargetLimitedReward(GameConfig.PresentItemType.Charactor, unitID)) {
            resultStr = string.Format("■{0}\n$(OBJECT)unit_{1}$",
                GetLanguageData("common_name_620"),
                unitData.id
            );
        } else if (IsExistExpiredReceivableLimitedReward(GameConfig.PresentItemType.Charactor, unitID)) {
            resultStr = string.Format("■{0}\n$(OBJECT)unit_{1}$",
                GetLanguageData("common_name_620"),
                unitData.id
            );
        }

        return resultStr;
    }

    /// <summary>
    /// ステージクリア報酬メッセージの作成
    /// </summary>
    /// <returns></returns>
    public string GetMaterialMissionText(uint unitID) {

        // The text has up to two parts: a header naming the unit whose evoId points at unitID,
        // then the missions that drop the unit, grouped by stage category.
        uint checkEvoUnitId = 0;
        {
            // 進化元のユニットがいないか確認
            foreach (Unit unit in units.Values) {
                // Takes the first unit whose evoId equals unitID; only one such unit is shown even
                // if several match.
                if (unit.evoId == unitID) {
                    checkEvoUnitId = unit.id; break;
                }
            }

            // A null result is treated as no drop data by the checks below.
            List<UnitDropMissionIdData> unitDropMissionIdDatas = unitDropMissionData[(int)unitID];
            // With neither an evolution source nor drop data there is nothing to show.
            if (checkEvoUnitId == 0 && unitDropMissionIdDatas == null) {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();

            if (checkEvoUnitId != 0) {
                Unit evoBeforeUnit = GetUnit(checkEvoUnitId);

                string work = string.Format("■{0}\n", GetLanguageData("common_name_13"));
                sb.Append(work);
                work = string.Format("$(OBJECT)unit_{0}$", evoBeforeUnit.id);
                sb.Append(work);
            }

            if(unitDropMissionIdDatas != null)
            {
                const int textLimit = 40;

                int currentStageId = 0;

                List<List<string>> missionTitleLists = new List<List<string>>();
                
                // One bucket for each category value 0 to 9; a mission is filed under its stage's
                // category, which is used directly as the index.
                for (int i = 0; i < 10; i++) {
                    missionTitleLists.Add(new List<string>());
                }

                // 出現場所でソート
                unitDropMissionIdDatas.Sort((UnitDropMissionIdData a, UnitDropMissionIdData b) => (int)(a.missionId - b.missionId));

                // Missions are handled in missionId order after the sort above, so titles inside
                // each bucket keep that order.
                foreach (UnitDropMissionIdData data in unitDropMissionIdDatas) {
                    // ミッションのデータを取得
                    StageData stageData = GetCacheStageData(data.missionId);
                    string bannerMessage = string.Empty;

                    // A mission without cached stage data is logged and skipped instead of failing
                    // the whole text.
                    if (stageData == null) {
                        DebugUtility.LogError("stageData is unset. StageID:" + data.missionId);
                        continue;
                    }

                    // Closed stages are still listed when their stage data has isUnitDropAdress
                    // set.
                    if(!IsOpenStage((uint)stageData.id) && !stageData.isUnitDropAdress) {
                        continue;
                    }

                    // Banner work is done only when the stage differs from the previously listed
                    // mission's stage.
                    if (currentStageId != stageData.id) {
                        // キャッシュにあるときのみ表示（ゲーム起動時の体感速度低下防止対策）
                        if (stageData.category == (int)GameConfig.StageCategory.Event || stageData.category == (int)GameConfig.StageCategory.Trial) {
                            string bannerKey = string.Format(playerParamInfo.useDownLoadBannerFormat, stageData.id);
                            // Event and Trial missions are left out entirely when their banner is
                            // not already cached. This continue also skips the currentStageId
                            // update, so the next mission of that stage is checked again.
                            if (!eventMissionBanners.IsCache(bannerKey)) {
                                continue;
                            }

                            // The banner tag precedes only the first listed mission of each run of
                            // the same stage.
                            bannerMessage = string.Format("$(OBJECT){0}$\n", stageData.id);
                        }
                    }

                    currentStageId = stageData.id;

                    MissionInfo missionInfo = GetMissionInfo(data.missionId);

                    // The title text goes through Separate with textLimit 40, and the returned
                    // pieces are joined by a line break plus indentation under the bullet.
                    string missionTitle = string.Format("　　・{0}\n", string.Join("\n　　　", SRPG.StringExtensions.Separate(GetLanguageData(missionInfo.langMissionTitleId), textLimit)));

                    StringBuilder work = new StringBuilder();

                    work.Append(bannerMessage);
                    work.Append(missionTitle);

                    missionTitleLists[stageData.category].Add(work.ToString());
                }

                // Buckets are emitted in category-number order, each under a header from
                // GetCategoryText, and empty buckets get no header. SideStory and SideStoryHard
                // get an empty label, so their header is just the bullet line.
                for (int i = 0; i < missionTitleLists.Count; i++) {
                    if (missionTitleLists[i].Count > 0) {
                        string work = string.Format("■{0}\n", GetCategoryText((GameConfig.StageCategory)i));
                        sb.Append(work);

                        foreach (string missionTitle in missionTitleLists[i]) {
                            sb.Append(missionTitle);
                        }
                    }
                }
            }
            
            return sb.ToString();
        }
    }
    
    /// <summary>
    /// ジュエルショップメッセージの作成
    /// </summary>
    /// <returns></returns>
    public string GetMaterialJewelShopText(uint unitID) {
        // Lists every shop that sells a package containing the unit: first one block per
        // JewelShopType value, then one per open limited shop. Each block is a header plus a unit
        // tag.
        StringBuilder sb = new StringBuilder();

        foreach (GameConfig.JewelShopType jewelShopType in Enum.GetValues(typeof(GameConfig.JewelShopType))) {
            List<JewelShopListData> products = nm.GetNekobaaProductList((uint)jewelShopType);

            if (IsExistJewelShopItem(unitID, products)) {
                string typeName;
                switch (jewelShopType) {
                    case GameConfig.JewelShopType.Nekobaa:
                    default:
                        // Nekobaa and any JewelShopType without its own case share this label.
                        typeName = GetLanguageData("common_name_540");
                        break;
                    case GameConfig.JewelShopType.Trial:
                        typeName = GetLanguageData("common_name_617");
                        break;
                    case GameConfig.JewelShopType.League:
                        typeName = GetLanguageData("common_name_751");
                        break;
                }

                string work = string.Format("■{0}\n$(OBJECT)unit_{1}$", typeName, unitID);
                sb.Append(work);

                continue;
            }
        }

        // Limited shops add their own name as an indented second header line.
        foreach (JewelLimitedMasterData param in nm.startUpData.m_jewel_limited_open.Values) {
            List<JewelShopListData> products = nm.GetNekobaaProductLimitedList(param.jewel_limited_id);

            if (IsExistJewelShopItem(unitID, products)) {
                string typeName = GetLanguageData("common_name_624");
                string limitName = GetGemLimitedName(param.jewel_limited_id);

                string work = string.Format("■{0}\n　{1}\n$(OBJECT)unit_{2}$", typeName, limitName, unitID);
                sb.Append(work);

                continue;
            }
        }

        return sb.ToString();
    }
    
    /// <summary>
    /// Returns true on the first package, in any product, whose chara_id list contains unitID; an
    /// empty product list gives false. Each product's get_item_package string is deserialized again
    /// on every call.
    /// </summary>
    public bool IsExistJewelShopItem(uint unitID, List<JewelShopListData> products) {

        foreach (JewelShopListData data in products) {
            ItemPackageData[] packages_organized = StringUtil.Deserialize<ItemPackageData[]>(data.get_item_package);
            for (int n = 0; n < packages_organized.Length; n++) {
                for (int i = 0; i < packages_organized[n].chara_id.Length; i++) {
                    if (packages_organized[n].chara_id[i] == unitID) {
                        return true;
                    }
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Maps a stage category to its localized header. SideStory kinds return an empty string
    /// directly, and categories without a case look up an empty language id.
    /// </summary>
    public static string GetCategoryText(GameConfig.StageCategory category) {
        string langId = string.Empty;

        switch (category) {
            case GameConfig.StageCategory.Event:
                langId = "common_name_49";
                break;
            case GameConfig.StageCategory.Trial:
                langId = "system_719";
                break;
            case GameConfig.StageCategory.StoryHard:
                langId = "common_name_376";
                break;
            case GameConfig.StageCategory.SRoad:
                langId = "common_name_561";
                break;
            case GameConfig.StageCategory.Story:
                langId = "common_name_375";
                break;
            case GameConfig.StageCategory.SideStory:
            case GameConfig.StageCategory.SideStoryHard:
                return string.Empty;
        }

        // The method is static, so it reaches the language table through the singleton instance.
        return SingleObject<ExternalData>.instance.GetLanguageData(langId);
    }

    /// <summary>
    /// 取得報酬が存在するか
    /// </summary>
    /// <param name="_itemId"></param>
    /// <returns></returns>
    public string GetLimitedCoinDropMessage(string _subTitle,uint _itemId)
    {
        // An item id below 1, that is 0, gives no message; otherwise the subtitle is followed by
        // an inline item tag on the next line.
        if (_itemId < 1)
        {
            return string.Empty;
        }

        string ret = string.Empty;

        ret = string.Format("{0}\n$(OBJECT)item_{1}$", _subTitle, _itemId);

        return ret;
    }

    /// <summary>
    /// Read-once accessor: each get returns the stored id clamped to 0 or more and resets it to 0.
    /// Example: after SetGashaTartgetId = 12 the first read gives 12 and the next gives 0, while a
    /// stored -3 reads as 0.
    /// </summary>
    public int GetGashaTartgetId
    {
        get
        {
            int work = Mathf.Clamp(_gashaTartgetId, 0, int.MaxValue);

            _gashaTartgetId = 0;

            return work;
        }
    }

    public int SetGashaTartgetId
    {
        set
        {
            _gashaTartgetId = value;
        }
    }

    /// <summary>
    /// Public read, private write: the flag changes only through SetTokkouTermDialogFlag, and the
    /// two flags below follow the same pattern.
    /// </summary>
    public bool isViewTokkouTermDialog { get; private set; }
    public void SetTokkouTermDialogFlag(bool flag) {
        isViewTokkouTermDialog = flag;
    }

    public bool isViewGashaTokkouDialog { get; private set; }
    public void SetGashaTokkouDialogFlag(bool flag) {
        isViewGashaTokkouDialog = flag;
    }

    public bool isViewConfirmPage { get; private set; }
    public void SetConfirmPageFlag(bool flag) {
        isViewConfirmPage = flag;
    }

    public void SetGashaOtherDialogFlag(bool flag) {
        isViewGashaOtherDialog = flag;
    }
    /// <summary>
    /// True while wcd reports isOpen or the gasha other-dialog flag is set, so either source counts
    /// as an open dialog.
    /// </summary>
    public bool IsOpenOtherDialog() {
        return WebviewPageManager.instance.wcd.isOpen || isViewGashaOtherDialog;
    }

    /// <summary>
    /// None, Friend, Tutorial and Ticket get a fresh empty dictionary; Rare and any other type get
    /// TokkouListRareGasha itself.
    /// </summary>
    public Dictionary<uint, GashaEmissionTokkouInfo> GetGashaTokkouList(SelectGashaData.GashaType gashaType) {
        switch (gashaType) {
            case SelectGashaData.GashaType.None:
            case SelectGashaData.GashaType.Friend:
            case SelectGashaData.GashaType.Tutorial:
            case SelectGashaData.GashaType.Ticket:

                return new Dictionary<uint, GashaEmissionTokkouInfo>();

            case SelectGashaData.GashaType.Rare:
            default:

                return TokkouListRareGasha;
        }
    }

    /// <summary>
    /// 特攻キャラ変更発生フラグ
    /// </summary>
    /// <returns></returns>
    public bool IsChangeTokkou(SelectGashaData.GashaType gashaType, uint gashaId) {
        Dictionary<uint, GashaEmissionTokkouInfo> tokkouList = new Dictionary<uint, GashaEmissionTokkouInfo>();
        switch (gashaType) {
            case SelectGashaData.GashaType.None:
            case SelectGashaData.GashaType.Friend:
            case SelectGashaData.GashaType.Tutorial:
                return false;

            // Ticket keeps the empty dictionary, so it returns false at the key check below, just
            // like None, Friend and Tutorial.
            case SelectGashaData.GashaType.Ticket:
                break;

            case SelectGashaData.GashaType.Rare:
            default:
                tokkouList = TokkouListRareGasha;
                break;
        }

        // All three checks must pass: the gasha id is listed, its entry has a tokkou, and its
        // tokkou characters changed in that gasha.
        if (!tokkouList.ContainsKey(gashaId)) {
            return false;
        }

        if (!tokkouList[gashaId].IsExistTokkou()) {
            return false;
        }

        if (!tokkouList[gashaId].IsChangeTokkouCharaInGasha()) {
            return false;
        }

        return true;
    }

    public List<uint> GetLatestValidTokkouCharaIds() {
        List<TokkouCharaWithStage> tokkouCharaaList = GetTokkouStageInChara();

        List<uint> UnitIds = new List<uint>();

        // Unit ids from GetTokkouStageInChara, in the same order and with any duplicates kept.
        foreach (TokkouCharaWithStage tokkouChara in tokkouCharaaList) {
            UnitIds.Add(tokkouChara.unit.id);
        }

        return UnitIds;
    }
}
