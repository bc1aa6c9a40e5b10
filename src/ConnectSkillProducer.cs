/*
 * Shows a notice of which team members can trigger a connect skill with a partner on the same
 * team. The static CheckNoticeCharaDatas overloads produce the list of members and skill labels.
 * GetParameta builds that list and, if it is not empty, spawns the moving title and sets
 * UpdateState. Each frame, Processing then spawns one character-list prefab at a time beside the
 * title. When all are spawned and DestroyTime_Max has passed, it enables the fade tween. The
 * object tears itself down when the transition destination changes or when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleScript;


public class ConnectSkillProducer : MonoBehaviour
{
   
    /// <summary> 横に流れる速度 </summary>
    public float LeftSpeed_Value;
    /// <summary> 上に流れる速度 </summary>
    public float UpSpeed_Value;
    /// <summary> キャラクターenemyリストプレハブの生成間隔の限界 </summary>
    public float FastCreateIntervalTime;
    /// <summary>
    /// Wait between character-list spawns after the first; FastCreateIntervalTime applies to the
    /// first spawn only.
    /// </summary>
    public float AfterCreateIntervalTime;

    /// <summary> 次のリストに上がっていくまでの時間 </summary>
    public float UpMoveIntervalTime;

    /// <summary> Vサイズの差異 </summary>
    public float TweenAlphaActive_RangeError;
    
    /// <summary> キャラクターリストの生成座標調整値 </summary>
    public float ListCreatePositionX_Adjustment;
    /// <summary> タイトルの画面側Width座標調整値 </summary>
    public float TitleGoalPositionX_Adjustment;
    /// <summary> キャラリストの画面側Width座標調整値 </summary>
    public float ListGoalPositionX_Adjustment;
    /// <summary> 生成位置Yの座標調整値 </summary>
    public float CreateNoticeCharaListPositionY_Adjustment;
    /// <summary> 生成位置Yの座標調整値 </summary>
    public float GoalNoticeCharaListPositionY_Adjustment;
    /// <summary> タイトルプレハブのToMissionScene移行チェック消去待機時間 </summary>
    public float DestroyTime_Max;
    /// <summary> CharacterTextureのサイズ設定値 </summary>
    public int CharaTextureScale;

    /// <summary>
    /// Fade tween on this object, kept disabled from Awake until TitleObjectDestroy enables it
    /// after the last spawn.
    /// </summary>
    public TweenAlpha Producer_Alpha;
    /// <summary> ConnectSkill表示プレハブ </summary>
    public GameObject ConnectSkillNoticeTitle;
    /// <summary> キャラクター画像プレハブ </summary>
    public GameObject ConnectSkillNoticeCharaList;
    /// <summary> キャラクター画像へのエフェクトプレハブ </summary>
    public GameObject ConnectSkillNoticeCharaListEffect;

    /// <summary> Vサイズ </summary>
    private float VirtualWidth;
    private float UniversalResolutionScale;

    /// <summary> プレハブ作成時のカウント変数 </summary>
    private int CreateCount = 0;
    /// <summary> ミッションシーンに遷移するための変数 </summary>
    private uint TransitParamTo;

    /// <summary> プレハブ作成に使う時間計算用 </summary>
    private float CreateTime;
    /// <summary> DestroyTime計測に使われる変数 </summary>
    private float DestroyTime;
    /// <summary> タイトル到着地座標 </summary>
    private float TitleGoalPosition_X;
    /// <summary>
    /// Gates Processing; it becomes true only when GetParameta finds at least one entry, and
    /// Initialize sets it back to false.
    /// </summary>
    private bool UpdateState;
    /// <summary> 差異確認用 </summary>
    private bool AfterCreateState;
    private float CreateNoticeCharaListPosition_Y;
    private float GoalNoticeCharaListPosition_Y;
    
    /// <summary> CharaListプレハブに送る画像情報 </summary>
    [System.Serializable]
    public class NoticeCharaSetData : Net.CharaData
    {
        public string cSkillDetailText;

        public NoticeCharaSetData()
        {
            cSkillDetailText = string.Empty;
        }

        public NoticeCharaSetData(Net.CharaData _chara, string _text) : base(_chara)
        {
            cSkillDetailText = _text;
        }
    }
    private List<NoticeCharaSetData> NoticeCharaDatas = new List<NoticeCharaSetData>();

    private ConnectSkillNoticeMove Copy_ConnectSkillNoticeTitle; // ミッション画面に移動させるタイトルプレハブ保存用変数
    private Unit[] TeamUnits; // ユニットデータが存在しているチーム情報の格納用変数


    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    // 終了時の通知用変数のリセット
    public void Initialize()
    {
        CreateCount = 0;
        CreateTime = 0.0f;
        DestroyTime = 0.0f;
        UpdateState = false;
    }

    // 使用開始
    void Awake()
    {
        TweenAlphaState(false);
        AfterCreateState = false;
        Initialize();
    }

    void Start()
    {

    }


    void Update()
    {
        Processing();

        
    }

    // 処理本体
    public void Processing()
    {
        // The title transform is read each frame, so Copy_ConnectSkillNoticeTitle must exist
        // whenever UpdateState is true.
        if (UpdateState)
        {
            // 通知タイトルを移動して、移動が終わったらタイトル部分のプレハブを消去
            TitleObjectDestroy(TransitParamTo, ed.transitParam.to, NoticeCharaDatas.Count, CreateCount, DestroyTime_Max);
            // キャラクターリストプレハブを生成
            CreateConnectSkillCharaList(Copy_ConnectSkillNoticeTitle.transform);
        }
    }
    
    /// <summary>
    /// connectSkillが起動する可能性のあるキャラ情報の取得
    /// </summary>
    /// <param int[] _TeamUnits変数></param>
    /// <returns>ConnectSkill発動予定パートナーが存在しているキャラデータリスト</returns>
    public static List<NoticeCharaSetData> CheckNoticeCharaDatas(params Unit[] _TeamUnits)
    {
        ExternalData ed = SingleObject<ExternalData>.instance;

        List<NoticeCharaSetData> NoticeCharaDatas = new List<NoticeCharaSetData>();

        List<Unit> erase_TeamUnits = new List<Unit>();

        // ここからFindSkillのコピー
        for (int i = 0; i < _TeamUnits.Length; ++i)
        {
            erase_TeamUnits.Clear();
            erase_TeamUnits.AddRange(_TeamUnits);

            // RemoveAt runs before the null check, so the partner list always has Length − 1
            // entries, and any null members stay in it.
            erase_TeamUnits.RemoveAt(i);

            Unit unit = _TeamUnits[i];
            if (unit == null)
                continue;

            foreach (var connect_skill_id in unit.connectSkills)
            {
                if (connect_skill_id == 0)
                    continue;

                Unit[] NoticeCharaData = ed.ConnectSkillMatch(connect_skill_id, erase_TeamUnits.ToArray());
                if (NoticeCharaData.Length == 0)
                    continue;

                NoticeCharaSetData charadatatemp = new NoticeCharaSetData();
                // This overload has only a Unit, so it fills chara_id alone; the other CharaData
                // fields keep their defaults.
                charadatatemp.chara_id = unit.id;
                charadatatemp.cSkillDetailText = new ConnectBuff(null, ed.GetConnectSkillData(connect_skill_id)).getLabel;
                NoticeCharaDatas.Add(charadatatemp);

            }
        }


        return NoticeCharaDatas;
    }

    /// <summary>
    /// connectSkillが起動する可能性のあるキャラ情報の取得
    /// </summary>
    /// <param int[] teamCharas変数></param>
    /// <returns>ConnectSkill発動予定パートナーが存在しているキャラデータリスト</returns>
    public static List<NoticeCharaSetData> CheckNoticeCharaDatas(Net.CharaData[] teamCharas)
    {
        ExternalData ed = SingleObject<ExternalData>.instance;

        List<NoticeCharaSetData> NoticeCharaDatas = new List<NoticeCharaSetData>();

        List<Net.CharaData> erase_TeamCharas = new List<Net.CharaData>();

        // Units are looked up for the category of the currently selected mission, so the same
        // characters can give different results in another category.
        GameConfig.StageCategory category = (GameConfig.StageCategory)ed.userInfo.selectMissionData.category;

        // ここからFindSkillのコピー
        for (int i = 0; i < teamCharas.Length; ++i)
        {
            erase_TeamCharas.Clear();
            erase_TeamCharas.AddRange(teamCharas);

            erase_TeamCharas.RemoveAt(i);

            Net.CharaData teamChara = teamCharas[i];
            if (teamChara == null)
                continue;

            // Characters with no unit for this category are skipped, and they also stay in the
            // other members' partner lists.
            Unit unit = ed.GetUnit(teamChara.chara_id, category);
            if (unit == null)
                continue;

            foreach (var connect_skill_id in unit.connectSkills)
            {
                if (connect_skill_id == 0)
                    continue;

                Unit[] NoticeCharaData = ed.ConnectSkillMatch(connect_skill_id, erase_TeamCharas.ToArray());
                if (NoticeCharaData.Length == 0)
                    continue;

                NoticeCharaSetData charadatatemp = new NoticeCharaSetData(teamChara, new ConnectBuff(null, ed.GetConnectSkillData(connect_skill_id)).getLabel);
                NoticeCharaDatas.Add(charadatatemp);
            }
        }


        return NoticeCharaDatas;
    }

    /// <summary>
    /// connectSkillが起動する可能性のあるキャラ情報の取得
    /// </summary>
    /// <param List<Net.CharaData> _charasd変数></param>
    /// <returns>ConnectSkill発動予定パートナーが存在しているキャラデータリスト</returns>
    public static List<NoticeCharaSetData> CheckNoticeCharaDatas(List<Net.CharaData> _charas)
    {
        return CheckNoticeCharaDatas(_charas.ToArray());
    }

    /// <summary>
    /// 作成に必要なパラメータを受け取る
    /// </summary>
    /// <param Vector3 _titleposition変数></param>
    /// <param float _VirtualWidth変数></param>
    /// <param float _UniversalResolutionScale変数></param>
    public void GetParameta(Vector3 _titleposition, float _VirtualWidth, float _UniversalResolutionScale ,List<Net.CharaData> _charaDataList)
    {
        // Vサイズの取得
        VirtualWidth = _VirtualWidth;

        // UniversalResolutionScaleを取得
        UniversalResolutionScale = _UniversalResolutionScale;

        NoticeCharaDatas = CheckNoticeCharaDatas(_charaDataList);

        if(NoticeCharaDatas.Count != 0)
        {
            // プレハブの最終的な座標調整
            CreateNoticeCharaListPosition_Y = _titleposition.y + (CreateNoticeCharaListPositionY_Adjustment * UniversalResolutionScale);
            GoalNoticeCharaListPosition_Y = _titleposition.y + (GoalNoticeCharaListPositionY_Adjustment * UniversalResolutionScale);
            // Title stop point measured from the left screen edge. For example, with VirtualWidth
            // 640, adjustment 20 and scale 1.5, the result is (−320 + 20) × 1.5 = −450.
            TitleGoalPosition_X = ((-(VirtualWidth * 0.5f) + TitleGoalPositionX_Adjustment) * UniversalResolutionScale);

            // プレハブ作成
            Copy_ConnectSkillNoticeTitle = CreateTitle(_titleposition);

            // SE再生
            SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CONNECTSKILL_NOTICE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);

            // TransitionManagerのTo変数の取得
            TransitParamTo = ed.transitParam.to;
            // プレハブ作成処理開始
            UpdateState = true;
            return;
        }
        // With no matching members, nothing is shown and this object destroys itself.
        ObjDestroy();

    }


    /// <summary>
    /// 通知タイトルの描画処理
    /// </summary>
    /// <returns>生成したタイトルプレハブ</returns>
    private ConnectSkillNoticeMove CreateTitle(Vector3 _titlePosition)
    {
        // プレハブ作成
        ConnectSkillNoticeMove copy_Title = ResourceManager.CreateObject<ConnectSkillNoticeMove>(ConnectSkillNoticeTitle,transform,_titlePosition);

        copy_Title.GoalPosition_X = TitleGoalPosition_X;
        copy_Title.LeftSpeed_Value = LeftSpeed_Value;
        copy_Title.UpSpeed_Value = UpSpeed_Value;
        copy_Title.LeftMoveStopTime = UpMoveIntervalTime;
        copy_Title.TweenAlphaActive_RangeError = TweenAlphaActive_RangeError;

        return copy_Title;
    }

    /// <summary>
    /// connectSkillが可能なキャラ情報単体の描画処理
    /// </summary>
    /// <param Transform _Title_Trans変数></param>
    public void CreateConnectSkillCharaList(Transform _Title_Trans)
    {
        // 固定値で使用しているのはiPhone5s基準の画像サイズと座標のサイズ
        // それを差を埋めるために使用したのが「UniversalResolutionScale」

        float double_temp;
        // Absolute horizontal distance between the title and its stop point.
        if (0.0f > _Title_Trans.position.x - TitleGoalPosition_X)
        {
            Vector3 TitlePos_temp = _Title_Trans.position;
            double_temp = -(TitlePos_temp.x - TitleGoalPosition_X);
        }
        else
        {
            double_temp = _Title_Trans.position.x - TitleGoalPosition_X;
        }


        // ここをゼロ固定しているのは、TitlePosがゴールポジションに到着する前にキャラリストを生成させていたから。
        double_temp = 0.0f;

        // This is always 0 here, so the spawn branch below runs every frame whatever the title's
        // position.
        float now_title_position = double_temp;

        float Zero_Equalizing_Buffer = 0.001f;
        if (now_title_position < Zero_Equalizing_Buffer)
        {
            // X座標(キャラクターのスタート地点対応版)
            float charalist_goal_position_x = ((-(VirtualWidth * 0.5f) + ListGoalPositionX_Adjustment) * UniversalResolutionScale);

            // Y座標
            float charalist_position_y = GoalNoticeCharaListPosition_Y;


            // ここから生成処理
            if (CreateCount < NoticeCharaDatas.Count)
            {
                // At most one prefab spawns per frame, and CreateTime restarts at 0 after each
                // spawn. For example, with FastCreateIntervalTime 0.3, AfterCreateIntervalTime 0.5
                // and three entries, spawns come at about 0.3, 0.8 and 1.3 seconds.
                CreateTime = CreateTime + Time.deltaTime;

                // 2回目以後の処理
                if (AfterCreateState)
                {
                    if (CreateTime >= AfterCreateIntervalTime)
                    {
                        // Spawned at the title's stop X plus ListCreatePositionX_Adjustment, at
                        // the creation Y, and then moved toward GoalPosition by its own mover.
                        GameObject CreatePrefub = Instantiate(ConnectSkillNoticeCharaList, new Vector3((TitleGoalPosition_X + ListCreatePositionX_Adjustment), CreateNoticeCharaListPosition_Y, 0.0f), Quaternion.identity) as GameObject;
                        ConnectSkillNoticeMove PrefubScript = CreatePrefub.GetComponent<ConnectSkillNoticeMove>();
                        PrefubScript.CharaListDataSet(NoticeCharaDatas[CreateCount],CharaTextureScale);
                        Vector3 GoalPosition = new Vector3(charalist_goal_position_x, charalist_position_y, 0.0f);
                        PrefubScript.GetParameta(GoalPosition, LeftSpeed_Value, UpSpeed_Value, UpMoveIntervalTime, TweenAlphaActive_RangeError);
                        // Assigning parent keeps the world position set by Instantiate; the scale
                        // is then reset to one.
                        CreatePrefub.transform.parent = transform;
                        CreatePrefub.transform.localScale = Vector3.one;

                        CreateTime = 0.0f;
                        ++CreateCount;
                    }
                }
                // 最初の処理
                else
                {
                   
                    if (CreateTime >= FastCreateIntervalTime)
                    {
                        GameObject CreatePrefub = Instantiate(ConnectSkillNoticeCharaList, new Vector3((TitleGoalPosition_X + ListCreatePositionX_Adjustment), CreateNoticeCharaListPosition_Y, 0.0f), Quaternion.identity) as GameObject;
                        ConnectSkillNoticeMove PrefubScript = CreatePrefub.GetComponent<ConnectSkillNoticeMove>();
                        PrefubScript.CharaListDataSet(NoticeCharaDatas[CreateCount], CharaTextureScale);
                        Vector3 GoalPosition = new Vector3(charalist_goal_position_x, charalist_position_y, 0.0f);
                        CreatePrefub.transform.parent = transform;
                        CreatePrefub.transform.localScale = Vector3.one;
                        PrefubScript.GetParameta(GoalPosition, LeftSpeed_Value, UpSpeed_Value, UpMoveIntervalTime, TweenAlphaActive_RangeError);

                        CreateTime = 0.0f;
                        ++CreateCount;
                        // From now on the After interval is used for the remaining entries.
                        AfterCreateState = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// マエストロシーンに移行するための処理と、移行が完了した時にプレハブの削除を行う処理
    /// </summary>
    /// <param uint TransitParamTo変数></param>
    /// <param uint BaseTransitParamTo変数></param>
    /// <param int UnitsCount変数></param>
    /// <param int _CreateCount変数></param>
    /// <param float _DestroyTime_Max変数></param>
    public void TitleObjectDestroy(uint TransitParamTo, uint BaseTransitParamTo, int UnitsCount, int _CreateCount, float _DestroyTime_Max)
    {
        // BaseTransitParamTo != TransitParamToはマエストロシーンに戻ったらFalseになる
        if (TransitParamTo != BaseTransitParamTo)
        {
            ObjDestroy();
        }

        // キャラリストの生成数が上限に達したら、通知タイトルを消す
        if (UnitsCount == _CreateCount)
        {
            // タイトルで生成したプレハブの消去タイミングの調節
            DestroyTime = DestroyTime + Time.deltaTime;

            if (DestroyTime >= _DestroyTime_Max)
            {
                // ここでタイトルのプレハブを消去
                TweenAlphaState(true);
            }
        }
    }
    
    /// <summary>
    /// CSMのプレハブを全て破棄
    /// </summary>
    public void ObjDestroy()
    {
        // 子オブジェクトのGameObject情報を取得
        ConnectSkillNoticeMove[] prefubTemp = this.GetComponentsInChildren<ConnectSkillNoticeMove>();

        // 取得した子オブジェクトを全消し
        for (int i = 0; i < prefubTemp.Length; ++i)
        {
            if (prefubTemp[i])
            {
                DestroyObject(prefubTemp[i]);
            }
        }
        // 親オブジェクトを消去
        Destroy(this.gameObject);
    }

    /// <summary>
    /// TweenAlphaの起動確認
    /// </summary>
    public void TweenAlphaState(bool State)
    {
        // The Unity null check allows Producer_Alpha to be left unassigned; in that case this does
        // nothing.
        if (Producer_Alpha)
        {
            Producer_Alpha.enabled = State;
        }
    }
}
