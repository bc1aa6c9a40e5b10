/*
 * Holds the nested data types that ExternalData uses for characters that boost certain stages, for
 * tracking those characters during a gacha, for luck-up item settings, for drop results, and for
 * real-time league battle results, rewards, matching ranges and records. TokkouStageInChara turns
 * a stage's top-level category, plus the stage's sub-category where needed (looked up through the
 * ExternalData singleton), into list and gacha display categories, and its comparers order entries
 * by those categories. TokkouCharaWithStage pairs a Unit with its boosted stages and answers
 * questions about their end dates. GashaEmissionTokkouInfo keeps the registered character ids,
 * splits them into valid entries (found in ExternalData.GetTokkouStageInChara(null)) and invalid
 * ids, and re-checks them to detect ended stages or an end time that is close. LuckUpItem keeps
 * its entries in step with ExternalData.units, and the league classes are value holders that
 * callers fill in stages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static GameConfig;
using Net;

public partial class ExternalData : SingleObject<ExternalData>
{
    // 協力ステージ保存用。
    public partial class TokkouStageInChara
    {
        /// <summary>
        /// Maps stageCategory to the stage-list display category. Story, StoryHard, SRoad,
        /// RTPvPChamp, Arena, SideStory and SideStoryHard map directly. Event and Trial need the
        /// stage's sub-category, so they fetch the StageData for tokkouStageData.id. Any category
        /// not listed here ends at the final return and yields None.
        /// </summary>
        public TCharaStageListItem.TokkouStageCategory GetTokkouStageCategory()
        {
            switch (stageCategory)
            {
                case StageCategory.Story:
                    return TCharaStageListItem.TokkouStageCategory.StoryNormal;

                case StageCategory.Event:
                    {
                        // The top-level Event category does not decide the display category. The
                        // sub-category stored on this stage's own data picks it, so the same Event
                        // stage can show as Growth, Awake, Coin, Boss or Event.
                        StageData eventStageData = SingleObject<ExternalData>.instance.GetStageData(StageCategory.Event, this.tokkouStageData.id);
                        StageInfo.SubCategory eventSub = (StageInfo.SubCategory)eventStageData.subCategory;
                        switch (eventSub)
                        {
                            case StageInfo.SubCategory.Growth:
                                return TCharaStageListItem.TokkouStageCategory.Growth;

                            case StageInfo.SubCategory.Awake:
                                return TCharaStageListItem.TokkouStageCategory.Awake;

                            case StageInfo.SubCategory.GetCoin:
                                return TCharaStageListItem.TokkouStageCategory.GetCoin;

                            case StageInfo.SubCategory.Boos:
                                return TCharaStageListItem.TokkouStageCategory.Boos;

                            case StageInfo.SubCategory.Event:
                                return TCharaStageListItem.TokkouStageCategory.Event;

                            case StageInfo.SubCategory.LimitedTimes:
                                return TCharaStageListItem.TokkouStageCategory.LimitedTimes;

                            case StageInfo.SubCategory.Extras:
                                return TCharaStageListItem.TokkouStageCategory.Extras;

                            // Any Event sub-category not listed above, such as ExLimit, gives None
                            // here and not Trial.
                            default:
                                return TCharaStageListItem.TokkouStageCategory.None;
                        }
                    }

                case StageCategory.StoryHard:
                    return TCharaStageListItem.TokkouStageCategory.StoryHard;

                case StageCategory.SRoad:
                    return TCharaStageListItem.TokkouStageCategory.SRoad;

                case StageCategory.Trial:
                    {
                        // Trial stages are looked up in the Trial table by the same id. Only two
                        // sub-categories have a mapping. A LimitedTimes trial shares the
                        // LimitedTimes display category with LimitedTimes event stages.
                        StageData trialStageData = SingleObject<ExternalData>.instance.GetStageData(StageCategory.Trial, this.tokkouStageData.id);
                        StageInfo.SubCategory trialsub = (StageInfo.SubCategory)trialStageData.subCategory;
                        switch (trialsub)
                        {
                            case StageInfo.SubCategory.LimitedTimes:
                                return TCharaStageListItem.TokkouStageCategory.LimitedTimes;
                            case StageInfo.SubCategory.ExLimit:
                                return TCharaStageListItem.TokkouStageCategory.Trial;
                        }
                    }
                    // Reached when the Trial stage's sub-category is neither LimitedTimes nor
                    // ExLimit. Control then leaves the switch and the method returns None.
                    break;

                case StageCategory.RTPvPChamp:
                    return TCharaStageListItem.TokkouStageCategory.RTPvPChamp;

                case StageCategory.Arena:
                    return TCharaStageListItem.TokkouStageCategory.Arena;

                case StageCategory.SideStory:
                    return TCharaStageListItem.TokkouStageCategory.SideStoryNormal;

                case StageCategory.SideStoryHard:
                    return TCharaStageListItem.TokkouStageCategory.SideStoryHard;

            }

            // Fallback for unmatched Trial sub-categories and for any stage category that has no
            // case above.
            return TCharaStageListItem.TokkouStageCategory.None;
        }

        /// <summary>
        /// Same mapping as GetTokkouStageCategory, but into the gacha enum. Story, StoryHard,
        /// SideStory and SideStoryHard additionally split into an "All" variant when
        /// tokkouStageData marks every stage (id 0). Event and Trial still use the looked-up
        /// sub-category, with the same None fallbacks.
        /// </summary>
        public GashaTCharaListItem.GashaTokkouStageCategory GetGashaTokkouStageCategory()
        {
            switch (stageCategory)
            {
                case StageCategory.Story:
                    // IsSelectAllStage is true only for stage id 0. A TokkouStageData made with
                    // the parameterless constructor therefore counts as all-stage.
                    if (tokkouStageData.IsSelectAllStage())
                    {
                        //全ステージ協力
                        return GashaTCharaListItem.GashaTokkouStageCategory.StoryNormalAll;
                    }
                    else
                    {
                        return GashaTCharaListItem.GashaTokkouStageCategory.StoryNormal;
                    }

                case StageCategory.Event:
                    {
                        // Identical lookup to the list-category method, so an Event entry gets
                        // matching sub-category results in both enums. The gacha enum uses its own
                        // numeric values for ordering.
                        StageData eventStageData = SingleObject<ExternalData>.instance.GetStageData(StageCategory.Event, this.tokkouStageData.id);
                        StageInfo.SubCategory eventSub = (StageInfo.SubCategory)eventStageData.subCategory;
                        switch (eventSub)
                        {
                            case StageInfo.SubCategory.Growth:
                                return GashaTCharaListItem.GashaTokkouStageCategory.Growth;

                            case StageInfo.SubCategory.Awake:
                                return GashaTCharaListItem.GashaTokkouStageCategory.Awake;

                            case StageInfo.SubCategory.GetCoin:
                                return GashaTCharaListItem.GashaTokkouStageCategory.GetCoin;

                            case StageInfo.SubCategory.Boos:
                                return GashaTCharaListItem.GashaTokkouStageCategory.Boos;

                            case StageInfo.SubCategory.Event:
                                return GashaTCharaListItem.GashaTokkouStageCategory.Event;

                            case StageInfo.SubCategory.LimitedTimes:
                                return GashaTCharaListItem.GashaTokkouStageCategory.LimitedTimes;

                            case StageInfo.SubCategory.Extras:
                                return GashaTCharaListItem.GashaTokkouStageCategory.Extras;

                            default:
                                return GashaTCharaListItem.GashaTokkouStageCategory.None;
                        }
                    }

                case StageCategory.StoryHard:
                    if (tokkouStageData.IsSelectAllStage())
                    {
                        //全ステージ協力
                        return GashaTCharaListItem.GashaTokkouStageCategory.StoryHardAll;
                    }
                    else
                    {
                        return GashaTCharaListItem.GashaTokkouStageCategory.StoryHard;
                    }

                case StageCategory.SRoad:
                    return GashaTCharaListItem.GashaTokkouStageCategory.SRoad;

                case StageCategory.Trial:
                    {
                        // Trial lookup as in GetTokkouStageCategory. Only LimitedTimes and ExLimit
                        // produce a gacha category.
                        StageData trialStageData = SingleObject<ExternalData>.instance.GetStageData(StageCategory.Trial, this.tokkouStageData.id);
                        StageInfo.SubCategory trialsub = (StageInfo.SubCategory)trialStageData.subCategory;
                        switch (trialsub)
                        {
                            case StageInfo.SubCategory.LimitedTimes:
                                return GashaTCharaListItem.GashaTokkouStageCategory.LimitedTimes;
                            case StageInfo.SubCategory.ExLimit:
                                return GashaTCharaListItem.GashaTokkouStageCategory.Trial;
                        }
                    }
                    // An unmatched Trial sub-category falls out of the switch to the None return
                    // below.
                    break;

                case StageCategory.RTPvPChamp:
                    return GashaTCharaListItem.GashaTokkouStageCategory.RTPvPChamp;

                case StageCategory.Arena:
                    return GashaTCharaListItem.GashaTokkouStageCategory.Arena;

                case StageCategory.SideStory:
                    if (tokkouStageData.IsSelectAllStage())
                    {
                        //全ステージ協力
                        return GashaTCharaListItem.GashaTokkouStageCategory.SideStoryNormalAll;
                    }
                    else
                    {
                        return GashaTCharaListItem.GashaTokkouStageCategory.SideStoryNormal;
                    }

                case StageCategory.SideStoryHard:
                    if (tokkouStageData.IsSelectAllStage())
                    {
                        //全ステージ協力
                        return GashaTCharaListItem.GashaTokkouStageCategory.SideStoryHardAll;
                    }
                    else
                    {
                        return GashaTCharaListItem.GashaTokkouStageCategory.SideStoryHard;
                    }
            }

            return GashaTCharaListItem.GashaTokkouStageCategory.None;
        }

        /// <summary>
        /// ミッションのソートクラス
        /// </summary>
        public class MissionSorter : IComparer<TokkouStageInChara>
        {
            /// <summary>
            /// Orders by endDate ascending first, then by gacha category value ascending, then by
            /// stage id descending. For example, two Event entries ending at the same time with ids
            /// 5 and 9 compare as 1 at the id step, so id 9 sorts before id 5. If both are SRoad,
            /// the result stays 0 and their relative order is left to the sort.
            /// </summary>
            public int Compare(TokkouStageInChara a, TokkouStageInChara b)
            {
                // 終了時間を比較する。
                int result = Compare(a.endDate, b.endDate);
                if (result != 0)
                {
                    return result;
                }

                // ステージカテゴリを比較する。
                result = Compare(a.GetGashaTokkouStageCategory(), b.GetGashaTokkouStageCategory());

                // ステージidを比較する(除外カテゴリは除く)。
                if (result != 0 || IsExclusionStageSort(a.GetTokkouStageCategory()))
                {
                    // Returned either when the gacha categories already differ, or when a's list
                    // category is RTPvPChamp, SRoad or Arena. In the second case result is 0, so
                    // stage ids are never consulted. Only a's category is checked.
                    return result;
                }

                // Both entries ended at the same time and have the same gacha category, so the tie
                // is broken by stage id in descending order.
                return Compare(a.tokkouStageData, b.tokkouStageData);
            }

            /// <summary>
            /// 日付を比較する
            /// </summary>
            private int Compare( DateTime a, DateTime b)
            {
                return a.CompareTo(b);
            }

            /// <summary>
            /// ギャチャ協力カテゴリを比較する
            /// </summary>
            private int Compare(GashaTCharaListItem.GashaTokkouStageCategory a, GashaTCharaListItem.GashaTokkouStageCategory b)
            {
                // Reduces the enum difference to -1, 0 or 1. Entries whose gacha category has the
                // smaller numeric value sort first.
                int diff = (int)a - (int)b;
                if (0 < diff)
                {
                    return 1;
                }
                else if (0 > diff)
                {
                    return -1;
                }

                return 0;
            }

            /// <summary>
            /// ステージidを比較する
            /// </summary>
            private int Compare(TokkouStageData a,TokkouStageData b)
            {
                // The signs are inverted relative to the difference, which gives descending order.
                // For ids 12 and 7, diff is 5, so the method returns -1 and id 12 comes first.
                int diff = a.id - b.id;
                if (0 < diff)
                {
                    return -1;
                }
                else if (0 > diff)
                {
                    return 1;
                }

                return 0;
            }

            /// <summary>
            /// 除外カテゴリ
            /// </summary>
            private bool IsExclusionStageSort(TCharaStageListItem.TokkouStageCategory category)
            {
                // These three list categories are grouped as one kind of stage, and MissionSorter
                // does not order them by id.
                if (   category == TCharaStageListItem.TokkouStageCategory.RTPvPChamp
                    || category == TCharaStageListItem.TokkouStageCategory.SRoad
                    || category == TCharaStageListItem.TokkouStageCategory.Arena)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// ギャチャ情報のカテゴリソートクラス
        /// </summary>
        public class CategorySorter : IComparer<TokkouStageInChara>
        {
            public int Compare(TokkouStageInChara a, TokkouStageInChara b)
            {
                // Ascending by the numeric value of the list category from GetTokkouStageCategory.
                // Entries with equal categories compare as 0. Each call recomputes the category,
                // which for Event and Trial means a stage data lookup per comparison.
                return (int)a.GetTokkouStageCategory() - (int)b.GetTokkouStageCategory();
            }
        }

        /// <summary>
        /// ギャチャ情報のステージIDを降順でソートするクラス
        /// </summary>
        public class StageIdSorter : IComparer<TokkouStageInChara>
        {
            public int Compare(TokkouStageInChara a, TokkouStageInChara b)
            {
                // Returns 0 whenever a's list category is RTPvPChamp, SRoad or Arena, whatever b
                // is. Only a's category is checked before comparing ids.
                if (a.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.RTPvPChamp
                    || a.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.SRoad
                    || a.GetTokkouStageCategory() == TCharaStageListItem.TokkouStageCategory.Arena)
                {
                    return 0;
                }

                // Descending by stage id. For a.id 3 and b.id 8 the result is 5, so b (id 8) sorts
                // ahead of a.
                return b.tokkouStageData.id - a.tokkouStageData.id;
            }
        }
    }

    /// <summary>
    /// 協力対称のキャラ/ステージカテゴリ
    /// </summary>
    public class TokkouCharaWithStage
    {
        public Unit unit;
        /// <summary> キャラが出現するステージ </summary>
        public List<TokkouStageInChara> stages = new List<TokkouStageInChara>();
        /// <summary>
        /// 指定の協力無双石に合致するか(0:メイン協力のみ, 1:すり抜け協力のみ, 2:すべて)
        /// </summary>
        public bool[] validTokkou = new bool[3] ;

        /// <summary>
        /// Stores the unit and the caller's stage list as given; the list is not copied. The
        /// validTokkou array must have exactly three elements. An array of any other length is
        /// replaced by a new all-false array, so every index reads false.
        /// </summary>
        public TokkouCharaWithStage(Unit _unit, List<TokkouStageInChara> _stages, bool[] _validTokkou)
        {
            unit = _unit;
            stages = _stages;

            // Reading Length means a null _validTokkou throws a NullReferenceException here and is
            // not replaced.
            if (_validTokkou.Length != 3)
            {
                validTokkou = new bool[3];
            }
            else
            {
                validTokkou = _validTokkou;
            }
        }

        /// <summary>
        /// すかし当てステージが新たに協力対象に当てはまっていないか調べる
        /// </summary>
        public bool IsExistEndTokkouStageId(List<TokkouStageInChara> newStages)
        {
            // Returns true if any stage id this object already holds is missing from newStages,
            // which means a previously boosted stage has dropped out. If the held stages are
            // non-empty and newStages is empty, the result is true. If both are empty, or only the
            // held stages are empty, the result is false.
            bool newStagesIsExist = newStages.Any();
            if (stages.Any() && !newStagesIsExist)
            {
                return true;
            }

            if (!newStagesIsExist)
            {
                return false;
            }

            // Worked example: held ids {10, 20} and new ids {20, 30} return true, because 10 is
            // gone. Held {10} and new {10, 40} return false, since additions alone do not count.
            var oldStageIds = stages.Select(stage => stage.tokkouStageData.id);
            var newStageIds = newStages.Select(stage => stage.tokkouStageData.id);

            // 前のすかしステージが新ステージに無い場合はtrue
            foreach (var stageId in oldStageIds)
            {
                // For each held id, this step scans the new ids, so the cost is held × new
                // comparisons.
                if (!newStageIds.Any(stageId2 => stageId2 == stageId))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 一番遅くお助けが終了する時間を取得
        /// </summary>
        public DateTime GetLatestLimitTokkokuTime()
        {
            // Picks the stage with the largest endDate through FindMax and returns that date,
            // which is the last moment any of this character's stages is still boosted.
            var latestLimitTime = stages.FindMax(a=>a.endDate).endDate;

            return latestLimitTime;
        }

        /// <summary>
        /// 一番早くお助けが終了する時間を取得
        /// </summary>
        public DateTime GetPreviousLimitTokkokuTime()
        {
            // Picks the stage with the smallest endDate through FindMin. This is the first boost
            // to end and is the time that IsExistEndTokkouNotice checks.
            var previousLimitTime = stages.FindMin(a => a.endDate).endDate;

            return previousLimitTime;
        }

        public class LatestLimitSorter : IComparer<TokkouCharaWithStage>
        {
            /// <summary>
            /// Ascending by each character's latest end time, so the character whose last boost
            /// ends soonest comes first.
            /// </summary>
            public int Compare(TokkouCharaWithStage a, TokkouCharaWithStage b)
            {
                return a.GetLatestLimitTokkokuTime().CompareTo(b.GetLatestLimitTokkokuTime());
            }
        }

        public class PreviousLimitSorter : IComparer<TokkouCharaWithStage>
        {
            public int Compare(TokkouCharaWithStage a, TokkouCharaWithStage b)
            {
                // Ascending by each character's earliest end time. IsExistEndTokkouNotice sorts
                // with this and reads element 0.
                return a.GetPreviousLimitTokkokuTime().CompareTo(b.GetPreviousLimitTokkokuTime());
            }
        }


        /// <summary>
        /// ユニットのIDでソートする
        /// </summary>
        public class CharaIDSorter : IComparer<TokkouCharaWithStage>
        {
            public int Compare(TokkouCharaWithStage a, TokkouCharaWithStage b)
            {
                // Arguments are compared as b then a, which gives descending unit id. For ids 100
                // and 250, the character with 250 comes first.
                return b.unit.id.CompareTo(a.unit.id);
            }
        }
    }

    public class TokkouStageData
    {
        /// <summary> ステージid </summary>
        public int id;
        /// <summary> 公開id </summary>
        public int publicId;
        /// <summary> ステージ名 </summary>
        public string stageName;
        /// <summary> 画像id </summary>
        public int imageId;

        public TokkouStageData()
        {
        }

        public TokkouStageData(int _id, int _publicId, string _stageName, int _imageId)
        {
            id = _id;
            publicId = _publicId;
            stageName = _stageName;
            imageId = _imageId;
        }

        /// <summary>
        /// 全ステージ指定か
        /// </summary>
        public bool IsSelectAllStage()
        {
            // Id 0 is the marker for "all stages", which the gacha category mapping turns into the
            // *All variants.
            return id == 0;
        }
    }

    [Serializable]
    public class TokkouStartTime
    {
        public DateTime startTime;

        public TokkouStartTime()
        {
        }

        public TokkouStartTime(DateTime time)
        {
            this.startTime = time;
        }
    }

    [Serializable]
    public class LuckUpItem
    {
        public List<LuckUpItemParam> itemList = new List<LuckUpItemParam>();

        public LuckUpItem()
        {
            this.itemList = new List<LuckUpItemParam>();
        }

        /// <summary>
        /// Builds a new list and clones each LuckUpItemParam, so changing an item's value on the
        /// copy does not affect this instance.
        /// </summary>
        public LuckUpItem Clone()
        {
            LuckUpItem cloneData = new LuckUpItem();

            cloneData.itemList = new List<LuckUpItemParam>();
            foreach (var oldParam in itemList)
            {
                cloneData.itemList.Add(oldParam.Clone());
            }

            return cloneData;
        }

        /// <summary>
        /// Syncs the list with ExternalData.units. Every unit whose type3 is 97 gets an entry with
        /// value 1 unless one already exists, so a stored value for that id is kept. Afterwards,
        /// any entry whose itemId is not the id of some unit is removed.
        /// </summary>
        public void Initialize()
        {
            if (  itemList == null )
            {
                this.itemList = new List<LuckUpItemParam>();
            }

            List<Unit> units = new List<Unit>();
            List<uint> allItemIds = new List<uint>();

            // allItemIds gathers every unit id in the same pass, so the removal step below checks
            // against all units and not only those with type3 97.
            units = SingleObject<ExternalData>.instance.units.Values.ToList();

            foreach( var unit in units )
            {
                if( unit.type3 == 97 )
                {
                    // 無双石の場合は追加しておく
                    Add( unit.id, 1 );
                }
                allItemIds.Add( unit.id );
            }

            // Iterates from the end so that RemoveAt does not shift entries that are yet to be
            // checked. A forward loop with removal would skip the element after each removed one.
            for( int i = itemList.Count - 1; i >= 0; i-- )
            {
                // 取得したパラメーターに存在しない物は削除する
                if (!allItemIds.Contains(itemList[i].itemId))
                {
                    itemList.RemoveAt( i );
                }
            }
        }

        /// <summary>
        /// Duplicate ids are ignored, so the first value added for an id stays until
        /// SetLuckUpItemValues changes it.
        /// </summary>
        public void Add(uint id, uint value)
        {
            if (ContainId(id))
            {
                return;
            }

            LuckUpItemParam item = new LuckUpItemParam(id, value);
            itemList.Add(item);
        }

        /// <summary>
        /// Linear scan over itemList. Add, GetLuckUpItemValue and similar callers each pay this
        /// cost per call.
        /// </summary>
        public bool ContainId(uint id)
        {
            foreach (var item in itemList)
            {
                if (item.itemId == id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ラッキーアップしているアイテムのIDのリストを返す
        /// </summary>
        /// <returns>ラッキーアップしているアイテムのIDのリスト</returns>
        public List<uint> GetLuckUpItemIds()
        {
            // Returns a new list of ids in itemList order. Changing the returned list does not
            // change itemList.
            List<uint> idList = new List<uint>();

            foreach( var param in itemList )
            {
                idList.Add(param.itemId);
            }

            return idList;
        }

        /// <summary>
        /// Returns the stored value for id, or 0 when the list is null or empty or the id is
        /// absent. A stored value of 0 is therefore indistinguishable from a missing entry.
        /// </summary>
        public uint GetLuckUpItemValue(uint id)
        {
            if( itemList == null || itemList.Count == 0 || ContainId(id) == false )
            {
                return 0;
            }

            foreach (var item in itemList)
            {
                if (item.itemId == id)
                {
                    if( item.luckUpValue < 0 )
                    {
                        return 0;
                    }

                    return item.luckUpValue;
                }
            }

            return 0;
        }

        /// <summary>
        /// Updates every entry with a matching id. An id that is not present is not added, so the
        /// call does nothing for an unknown id.
        /// </summary>
        public void SetLuckUpItemValues( uint id, uint value )
        {
            foreach (var item in itemList)
            {
                if (item.itemId == id)
                {
                    item.luckUpValue = value;
                }
            }
        }

        [Serializable]
        public class LuckUpItemParam
        {
            public uint itemId;
            public uint luckUpValue;

            /// <summary>
            /// A default-constructed param has id 0 and value 1, matching the value Initialize uses
            /// for newly added entries.
            /// </summary>
            public LuckUpItemParam()
            {
                itemId = 0;
                luckUpValue = 1;
            }

            public LuckUpItemParam(uint id, uint value)
            {
                itemId = id;
                luckUpValue = value;
            }

            /// <summary>
            /// Copies both fields into a new param; Clone on LuckUpItem depends on this to make a
            /// deep copy.
            /// </summary>
            public LuckUpItemParam Clone()
            {
                LuckUpItemParam cloneData = new LuckUpItemParam();

                cloneData.itemId = itemId;
                cloneData.luckUpValue = luckUpValue;

                return cloneData;
            }
        }
    }

    /// <summary>
    /// ガチャで排出にすり抜け協力無双石の情報を取り付ける~
    /// </summary>
    public class GashaEmissionTokkouInfo
    {
        List<uint> emissionCharaIds = new List<uint>();             // 登録した初期協力無双石のキャラID(ガチャ中みるのは無効キャラも含む)
        List<uint> invalidTokkouCharaIds = new List<uint>();        // 無効な初期協力無双石のキャラID
        /// <summary>
        /// Characters whose ids were found in the current stage data. IsChangeTokkouCharaInGasha
        /// replaces these entries with fresh objects, and IsExistEndTokkouNotice reads their end
        /// times.
        /// </summary>
        List<TokkouCharaWithStage> validTokkouCharas = new List<TokkouCharaWithStage>();

        /// <summary>
        /// ガチャ情報
        /// </summary>
        public GashaEmissionTokkouInfo(){}

        /// <summary>
        /// ガチャ情報
        /// </summary>
        /// <param name="tokkouCharaIds">協力無双石のキャラID</param>
        public GashaEmissionTokkouInfo(List<uint> tokkouCharaIds)
        {
            // The lists are already empty from their initializers, so the clears have no effect
            // here. All the work is done by SetCharaIdList.
            emissionCharaIds.Clear();
            validTokkouCharas.Clear();
            invalidTokkouCharaIds.Clear();

            SetCharaIdList(tokkouCharaIds);
        }

        /// <summary>
        /// Reads the singleton on every access, so each lookup uses whatever ExternalData currently
        /// holds.
        /// </summary>
        ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

        /// <summary> すり抜け協力無双石が存在するか </summary>
        public bool IsExistTokkou()
        {
            // Counts every registered id, including ids that were not found in the stage data, so
            // this is true even when every registered character is currently invalid.
            return emissionCharaIds.Count > 0;
        }

        /// <summary> IDの協力がエントリーされているか </summary>
        public bool IsContainIdTokkouChara(uint charaId)
        {
            return emissionCharaIds.Contains(charaId);
        }

        /// <summary>
        /// 協力無双石キャラの最新情報に更新する
        /// </summary>
        public void UpdateTokkouInfo()
        {
            // Rebuilds the valid and invalid lists from the registered ids against fresh stage
            // data. emissionCharaIds is kept as it is, so the set of registered ids does not
            // change.
            validTokkouCharas.Clear();
            invalidTokkouCharaIds.Clear();
            // Passing emissionCharaIds while SetCharaIdList loops over it is fine, because every
            // id is already in the list. The Contains check therefore never adds to it, and the
            // collection is not modified during enumeration.
            SetCharaIdList(emissionCharaIds);
        }

        /// <summary>
        /// ガチャ中に協力無双石の初期化が取り下げ、あるいは追加しているか
        /// </summary>
        public bool IsChangeTokkouCharaInGasha()
        {   
            // Fetches the current character-with-stage list once. It then promotes invalid ids
            // that have since appeared, and checks every valid character for removal or for lost
            // stages. Only removal or lost stages make the result true. Promotion alone returns
            // false, because a promoted entry is then compared with itself and
            // IsExistEndTokkouStageId finds nothing missing.
            var tokkouStagesInChara = ed.GetTokkouStageInChara(null);

            bool reUpdateEntry = false;
            bool isChange = false;

            // 無効な協力ステージのキャラ
            for (int i = 0; i < invalidTokkouCharaIds.Count; i++)
            {
                var charaId = invalidTokkouCharaIds[i];
                var tokkouChara = tokkouStagesInChara.Find(sChara => sChara.unit.id == charaId);
                if (tokkouChara == null)
                {
                    continue;
                }

                bool exist = validTokkouCharas.Any(tChara => tChara.unit.id == charaId);
                if (!exist)
                {
                    validTokkouCharas.Add(tokkouChara);
                }

                reUpdateEntry = true;

                // The id is set to 0 instead of being removed inside the loop, so indexes stay
                // stable while iterating. The 0 entries are then removed in one pass. A registered
                // id of 0 would also be dropped by that pass.
                invalidTokkouCharaIds[i] = 0;
            }

            if (reUpdateEntry)
            {
                // RemoveAll only runs when at least one id was promoted, so the list is untouched
                // otherwise.
                invalidTokkouCharaIds.RemoveAll(x => x == 0);
            }

            //（有効な協力無双石のキャラリスト）
            for (int i = 0; i < validTokkouCharas.Count; i++)
            {
                // Each valid character must still appear in the current list and keep all of its
                // earlier stage ids. Otherwise the method reports a change at once. Because of the
                // break, entries after the failing one are not refreshed on this call.
                var charaId = validTokkouCharas[i].unit.id;
                var tokkouChara = tokkouStagesInChara.Find(sChara => sChara.unit.id == charaId);
                if (tokkouChara == null)
                {
                    //タイムアウト
                    isChange = true;
                    break;
                }


                // When no stage is missing, the stored entry is replaced by the current object.
                // Later checks and end-time notices then use the latest stages and end dates.
                if (validTokkouCharas[i].IsExistEndTokkouStageId(tokkouChara.stages))
                {
                    //タイムアウト
                    isChange = true;
                    break;
                }
                else
                {
                    //最新情報に更新
                    validTokkouCharas[i] = tokkouChara;
                }
            }

            return isChange;
        }

        /// <summary>
        /// 協力無双石のキャラIDリストを登録する
        /// </summary>
        public void SetCharaIdList(List<uint> tokkouCharaIds)
        {
            // Each id is looked up by unit id in the current list. Found characters go to
            // validTokkouCharas once, missing ones go to invalidTokkouCharaIds once, and every id
            // is recorded in emissionCharaIds whichever list it lands in. Calling this again with
            // overlapping ids adds no duplicates.
            var tokkouStagesInChara = ed.GetTokkouStageInChara(null);

            foreach (var tokkouCharaId in tokkouCharaIds)
            {
                var tokkouChara = tokkouStagesInChara.Find(sChara => sChara.unit.id == tokkouCharaId);
                if (tokkouChara != null)
                {
                    bool exist = validTokkouCharas.Any(tChara => tChara.unit.id == tokkouCharaId);
                    if (!exist)
                    {
                        validTokkouCharas.Add(tokkouChara);
                    }
                }
                else
                {
                    if (!invalidTokkouCharaIds.Contains(tokkouCharaId))
                    {
                        invalidTokkouCharaIds.Add(tokkouCharaId);
                    }
                }

                // Registration happens whether the id was valid or invalid. This lets later
                // updates retry invalid ids.
                if (!emissionCharaIds.Contains(tokkouCharaId))
                {
                    emissionCharaIds.Add(tokkouCharaId);
                }
            }
        }

    
        /// <summary>
        /// すかし当てが特定時間以内にお助け終了しないかチェック
        /// </summary>
        /// <returns></returns>
        public bool IsExistEndTokkouNotice()
        {
            // With no valid characters there is no end time to check, so false is returned before
            // any sort or time lookup.
            if (validTokkouCharas.Count == 0)
            {
                return false;
            }

            // タイムが近い順に並び替え
            var nearestEndTimeCharas = new List<TokkouCharaWithStage>(validTokkouCharas);
            // The sort works on a copy, so the order of validTokkouCharas is unchanged. After
            // sorting, element 0 holds the character whose first boost ends soonest.
            nearestEndTimeCharas.Sort(new TokkouCharaWithStage.PreviousLimitSorter());

            DateTime now = TimeUtility.GetNow();
            DateTime limitTime = nearestEndTimeCharas[0].GetPreviousLimitTokkokuTime();
            // Seconds from now until that earliest end. The result is true only when this is
            // strictly between 0 and gashaEndTokkouNotice. For example, with a notice window of
            // 3600, an end 1800 seconds away gives true, 5000 seconds gives false, and an end
            // already passed (negative) gives false.
            double nextLimitTime = (limitTime - now).TotalSeconds;

            // 終了直前お知らせ時間内か     正の値=お知らせ終了まで, 負の値=お助け時間終了
            return nextLimitTime > 0 && nextLimitTime < ed.playerParamInfo.gashaEndTokkouNotice;
        }
    }

    /// <summary>
    /// ドロップ抽選結果データ.
    /// </summary>
    [Serializable]
    public class DropResultData
    {
    	/// <summary> キャラデータ. </summary>
    	public Net.CharaData charaData = null;

    	/// <summary> キャラEXデータ. </summary>
    	public Unit unit = null;

    	/// <summary> 新規獲得フラグ. </summary>
    	public bool isNew = false;

    	/// <summary> 処理中にONにし演出上の新規で使用するフラグ. </summary>
    	public bool isFirst = false;

    	/// <summary> 一部演出用の経験値リングのフラグ. </summary>
    	public bool isExpress = false;
    } // class DropResultData

    /// <summary>
    /// リーグバトルの1試合毎のデータ
    /// </summary>
    [Serializable]
    public class LeagueBattleReport
    {
    	public UnitReport mostHost = new UnitReport();
    	public UnitReport mostGuest = new UnitReport();
    	public int deadUnit_Player = 0;
    	public int deadUnit_Opponent = 0;
    	public uint[] tmt = new uint[0];
    	public uint exUseDamageCount = 0;
    	public bool isHost = true;

    	/// <summary>
    	/// サーバー通知用データ切り出し
    	/// </summary>
    	public void MostPlayer( List<string> info )
    	{
    		// A damage tie makes isHostMost false, so the guest report is treated as the top one.
    		bool isHostMost = mostHost.damage > mostGuest.damage;
    		UnitReport mostPlayer = isHostMost ? mostHost : mostGuest;

    		// Appends seven strings: the top damage, "1" if the top unit is on the opponent's side
    		// from this player's view (otherwise "0"), the top unit id, this player's own damage
    		// and id, then the other side's damage and id. Example: isHost true, host 500, guest
    		// 700 gives "700", "1", guestId, "500", hostId, "700", guestId.
    		info.Add( mostPlayer.damage.ToString() );
    		info.Add( (isHost != isHostMost) ? "1" : "0" );
    		info.Add( mostPlayer.id.ToString() );
    		// Own side first: the host writes mostHost before mostGuest, and the guest writes the
    		// reverse. The receiver can therefore read the fourth and fifth entries as its own
    		// unit.
    		if (isHost)
    		{
    			mostHost.Write(info);
                mostGuest.Write(info);
    		}
    		else
    		{
    			mostGuest.Write(info);
                mostHost.Write(info);
    		}
    	}

    	/// <summary>
    	/// バトルレポート
    	/// </summary>
    	public class UnitReport
    	{
    		/// <summary>
    		/// ダメージ
    		/// </summary>
    		public int damage = 0;

    		/// <summary>
    		/// 武器のＩＤ
    		/// </summary>
    		public uint id = 0;

    		/// <summary>
    		/// 値を書き出し
    		/// </summary>
    		/// <param name="info"></param>
    		public void Write( List<string> info )
    		{
    			// Writes damage before id, and MostPlayer depends on that pair order for each
    			// side.
    			info.Add( damage.ToString() );
    			info.Add( id.ToString() );
    		}

        }
    }

    /// <summary>
    /// リーグ戦の結果を保持するクラス.
    /// </summary>
    public class LeagueResultData
    {
        /// <summary> リザルトタイプ </summary>
        public LeagueResultType result;

        /// <summary> バトルの種類 </summary>
        public ExternalData.LeagueBattleKind battleKind;

        /// <summary> プレイしていたシーズン </summary>
        public RTPvPChampSeasonData.SeasonType seasonType;

        /// <summary> 切断終了 </summary>
        public bool isDisconect;

        /// <summary> 試合開始時点のランクポイント </summary>
        public uint preRankPoint;

        /// <summary> 試合開始時点のリーグコイン </summary>
        public uint preLeagueCoin;

        /// <summary> 試合開始時点のタイトルポイント </summary>
        public uint preTitlePoint;

        /// <summary> 試合開始時点の順位 </summary>
        public uint preRanking;

        /// <summary> 試合開始時点の称号 </summary>
        public uint preTitleId;

        /// <summary> 試合開始時点のレベル </summary>
        public uint preRank;


        /// <summary> 試合終了時点のレベル </summary>
        public uint nowRank;

        /// <summary> 試合で得た経験値 </summary>
        public uint getExp;

        /// <summary> 試合前に持っていた経験値 </summary>
        public uint preTotalExp;

        /// <summary> 特攻によるタイトルポイント修正値 </summary>
        public uint titlePointCorrection;

        /// <summary> 特攻によるランキングポイント修正値 </summary>
        public uint rankingPointCorrection;

        /// <summary> 特攻によるリーグコイン修正値 </summary>
        public uint leagueCoinCorrection;

        /// <summary>
        /// バトル終了時のデータを格納します
        /// </summary>
        public LeagueResultData(
            LeagueResultType _result
            , ExternalData.LeagueBattleKind _openKind
            , RTPvPChampSeasonData.SeasonType _seasonType
            , bool _isDisconect
            , uint _preRankPoint
            , uint _preLeagueCoin
            , uint _preTitlePoint
            , uint _preRanking
            , uint _preTitleId)
        {
            // Stores the values known at the end of the battle and zeros the level, experience and
            // correction fields. SetUserData and SetTokkouData fill those in later, and until they
            // are called the fields read 0.
            this.result = _result;
            this.battleKind = _openKind;
            this.seasonType = _seasonType;
            this.isDisconect = _isDisconect;
            this.preRankPoint = _preRankPoint;
            this.preLeagueCoin = _preLeagueCoin;
            this.preTitlePoint = _preTitlePoint;
            this.preRanking = _preRanking;
            this.preTitleId = _preTitleId;
            this.preRank = 0;
            this.nowRank = 0;
            this.getExp = 0;
            this.preTotalExp = 0;
            this.titlePointCorrection = 0;
            this.rankingPointCorrection = 0;
            this.leagueCoinCorrection = 0;
        }

        /// <summary>
        /// Records level before and after, experience gained, and total experience before the
        /// match, overwriting the zeros set by the constructor.
        /// </summary>
        public void SetUserData(uint _preRank, uint _nowRank, uint _getExp, uint _preTotalExp)
        {
            this.preRank        = _preRank;
            this.nowRank        = _nowRank;
            this.getExp         = _getExp;
            this.preTotalExp    = _preTotalExp;
        }

        /// <summary>
        /// Stores the three correction amounts. Calling it again replaces earlier values rather
        /// than adding to them.
        /// </summary>
        public void SetTokkouData(uint _titlePointCorrection, uint _rankingPointCorrenction, uint _leagueCoinCorrection)
        {
            this.titlePointCorrection       = _titlePointCorrection;
            this.rankingPointCorrection     = _rankingPointCorrenction;
            this.leagueCoinCorrection       = _leagueCoinCorrection;
        }
    }

    /// <summary>
    /// RtPvPChamp
    /// マッチングする対戦相手の範囲を段階ごとに保持するClass
    /// </summary>
    [Serializable]
    public class RtPvPChampMatchingRangeList
    {
        public enum RangeDataName
        {
            // 制限をかけないマッチング待機
            BeforeDialog = 0,
            // 制限をかけるマッチング待機
            AfterDialog = 1,
            // リトライ開始時の逃げ道用マッチング範囲
            ReliefRange = 2
        }

        /// <summary>
        /// Both flags start false and are only reset by the constructor here; other code sets them.
        /// </summary>
        public bool isCpuBattle = false;
        public Boolean isTimeOut = false;

        /// <summary>
        /// One list per RangeDataName, in enum order: _1 for BeforeDialog, _2 for AfterDialog, _3
        /// for ReliefRange.
        /// </summary>
        public List<PlayerParamInfo.LeagueMatchingRange> matchingRangeList_1 = new List<PlayerParamInfo.LeagueMatchingRange>();
        public List<PlayerParamInfo.LeagueMatchingRange> matchingRangeList_2 = new List<PlayerParamInfo.LeagueMatchingRange>();
        public List<PlayerParamInfo.LeagueMatchingRange> matchingRangeList_3 = new List<PlayerParamInfo.LeagueMatchingRange>();

        public RtPvPChampMatchingRangeList()
        {
            this.matchingRangeList_1 = new List<PlayerParamInfo.LeagueMatchingRange>();
            this.matchingRangeList_2 = new List<PlayerParamInfo.LeagueMatchingRange>();
            this.matchingRangeList_3 = new List<PlayerParamInfo.LeagueMatchingRange>();
            this.isCpuBattle = false;
            this.isTimeOut = false;
        }

        /// <summary>
        /// 各範囲を追加する
        /// </summary>
        /// <param name="rangeNumber"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public void AddMatchingRangeData(RangeDataName rangeNumber, int min, int max)
        {
            // Each call appends one min–max range to the list for the given stage. Ranges keep
            // their call order, and duplicates are allowed.
            var range = new PlayerParamInfo.LeagueMatchingRange(min, max);
            // There is no default case, so a RangeDataName value outside the three named ones
            // builds a range and then discards it without error.
            switch (rangeNumber)
            {
                case RangeDataName.BeforeDialog:
                    this.matchingRangeList_1.Add(range);
                    break;
                case RangeDataName.AfterDialog:
                    this.matchingRangeList_2.Add(range);
                    break;
                case RangeDataName.ReliefRange:
                    this.matchingRangeList_3.Add(range);
                    break;
            }
        }

    }


    /// <summary>
    /// リーグでの報酬情報
    /// </summary>
    public class LeagueRewardInfo
    {
        /// <summary>
        /// カテゴリタイプ
        /// </summary>
        public enum RewardType
        {
            League,     // リーグカテゴリ
            Title,      // 称号カテゴリ
            Ranking,    // ランキングカテゴリ
        }

        public RewardType rewardType;           // カテゴリタイプ
        public string rewardName;               // カテゴリ名
        public RTPvPChampReward reward;         // 報酬
        public uint titlePoint;                 // 称号ポイント
        public uint frameId;                    // 称号で変化するフレームID


        public LeagueRewardInfo(RewardType rewardType, string rewardName, RTPvPChampReward reward, uint titlePoint, uint _frameId)
        {
            this.rewardType = rewardType;
            this.rewardName = rewardName;
            this.reward = reward;
            this.titlePoint = titlePoint;
            this.frameId = _frameId;
        }

        public bool IsEmpty()
        {
            // Empty means the reward reports no parameters set through isSetParam. The name, title
            // point and frame id are not considered.
            return !reward.isSetParam();
        }
    }


    /// <summary>
    /// リーグで使用したキャラ情報
    /// </summary>
    public class LeagueRecordCharaInfo
    {
        public uint charaId;        // キャラID
        public uint charaLevel;     // キャラレベル

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LeagueRecordCharaInfo()
        {
            // Starts from the same state Initialize resets to: id 0 and level 1.
            this.Initialize();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            this.charaId = 0;
            this.charaLevel = 1;
        }

        /// <summary>
        /// クローン作成
        /// </summary>
        public LeagueRecordCharaInfo Clone()
        {
            // MemberwiseClone copies both fields. Since they are value types, the copy is fully
            // independent of the original.
            LeagueRecordCharaInfo cloneData = (LeagueRecordCharaInfo)this.MemberwiseClone();

            return cloneData;
        }
    }


    /// <summary>
    /// リーグの対戦相手情報
    /// </summary>
    public partial class LeagueRecordMatchingInfo
    {
        public ulong playerId;
        public uint playerRank;
        public string playerName;
        public ulong public_id;

        public uint seasonId;

        public uint leagueId;
        public uint titleId;
        public uint titlePoint;
        public uint rank;
        public uint rankPoint;
        public uint rankFrame;

        public Result result;
        public DateTime lastAccessDate;

        /// <summary> 使用キャラの情報 </summary>
        public Net.CharaData[] charas;

        /// <summary> ラストタイトル</summary>
        public bool finalTitleFlag;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LeagueRecordMatchingInfo()
        {
            // All field setup is delegated to Initialize.
            this.Initialize();
        }
    }
}
