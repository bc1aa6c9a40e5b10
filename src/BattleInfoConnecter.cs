/*
 * Relays battle events between the battle scene and the multiplayer manager: turn input,
 * ready-for-next, give-up, continue, game over, pointer position and stamps. In Normal, PvP and
 * Tower modes each Send method calls its matching Receive handler directly. In Multi and League it
 * also sends the event through MultiplayManager, and incoming events from that manager reach the
 * same handlers through callbacks registered in Setup. The handlers forward to delegates that the
 * scene installs through SetReceiveCallBack, SetGiveUpReceiveCallBack and ThinkCall. Input and
 * next events carry a turn counter; events from past turns are dropped, and the turn advances only
 * after every counted player slot has reported next.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.MultiplayCode;
using System.Linq;
using System.Collections.Generic;

public class BattleInfoConnecter : SingleObject<BattleInfoConnecter> {
  /// <summary>
  /// For turn input, SendInfo overwrites userId and turn, so callers fill in only the position,
  /// action and change values.
  /// </summary>
  public struct ConnectInfo {
    public string userId;
    public int turn;
    public float px, py;
    public byte action;
    public bool change;

    /// <summary>
    /// Copies the stored coordinates into an existing vector passed by reference.
    /// </summary>
    public void SetVector2(ref Vector2 v) {
      v.x = px;
      v.y = py;
    }
  }

  public struct NextInfo {
    public string userId;
    public int turn;
  }

  private GameConfig.BattleMode battleMode;

  private System.Action<ConnectInfo> connectCall;

  private System.Action nextCall;

  private System.Action giveupCall;

  private System.Action sendGiveUpCall;

  private System.Action continueCall;

  private System.Action failedCall;

  private System.Action<int, Vector2> pointCall;

  private System.Action<int, int> stampCall;

  private System.Action<float> setThinkTime;

  private System.Func<float> getThinkTime;

  private int selectIndex;
  /// <summary>
  /// Index of the local user among the three multiplayer slots; it stays -1 until Setup finds a
  /// slot holding the local id.
  /// </summary>
  private int _currentIndex = -1;
  public int currentIndex { get { return _currentIndex; } }

  // ターン数.
  private int turn;

  // ターン送信済み判定.
  private bool nextSend = false;

  /// <summary>
  /// Next events for later turns that arrive early are held here and replayed one at a time from
  /// ToNext.
  /// </summary>
  private Queue<NextInfo> nextFuture = new Queue<NextInfo>();

  // 自身のユーザーID.
  private string userId = string.Empty;

  // マルチプレイヤーIDリスト.
  private string[] multiList = new string[3]{"0","0","0"};

  // 切断プレイヤーのユーザー名リスト(なければnull).
  private string[] multiUserNames = new string[3];

  // ネクスト申請済みプレイヤーリスト.
  private bool[] multiNexts = new bool[3];

  // 時刻合わせ終了判定
  public bool isSync { get; set; }

  // 中断等でポーズ状態にするためのフラグ.
  private bool pause = false;

  // 遅延対策で制限時間を延ばしたばかりか
  private bool isTimeExtend;

  private Transform _cachedTransform;
  private GameObject _cachedGameObject;

  public Transform cachedTransform {
    get {
      if(!_cachedTransform) {
        _cachedTransform = transform;
      }
      return _cachedTransform;
    }
  }

  public GameObject cachedGameObject {
    get {
      if(!_cachedGameObject) {
        _cachedGameObject = gameObject;
      }
      return _cachedGameObject;
    }
  }

  private MultiplayManager _mpm;
  private MultiplayManager mpm {
    get {
      if(!_mpm) {
        _mpm = MultiplayManager.instance;
      }
      return _mpm;
    }
  }

  /// <summary>
  /// In Multi or League, returns whether the chosen slot holds the local user id, and false for an
  /// out-of-range or null slot; in other modes any index is accepted.
  /// </summary>
  public bool SetSelectorIndex(int selectIndex) {
    this.selectIndex = selectIndex;
    if(battleMode != GameConfig.BattleMode.Multi && battleMode != GameConfig.BattleMode.League) {
      return true;
    } else {
      if(selectIndex < 0 || selectIndex >= multiList.Length || null == multiList[selectIndex]) {
        return false;
      }
      return userId == multiList[selectIndex];
    }
  }

  void Awake() {
    this.isSync = false;
    this.pause = false;
  }

  public void Setup() {
    this.battleMode = ExternalData.instance.battleMode;
    this.turn = 0;
    this.nextSend = false;
    this.isSync = false;

    // Network callbacks and slot ids are set only for Multi and League; other modes keep the
    // default slot list.
    if(battleMode == GameConfig.BattleMode.Multi || battleMode == GameConfig.BattleMode.League) {
      mpm.SetReceiveInfoCallback(ReceiveInfo, ReceiveNext, ReceiveGiveUp, ReceiveContinue, ReceiveGameOver, null, ReceivePoint, ReceiveStamp);

      userId = mpm.Client.UserId;

      MultiplayPlayer[] list = mpm.MultiPlayerList;
      // With no player list, all three slots get the local player id from ExternalData and no
      // disconnect names; currentIndex is not set in this branch.
      if(null == list || null == mpm.MultiList) {
        // フレンドバトル仕様.
        string myId = ExternalData.instance.getPlayerId.ToString();
        multiList = new string[3];
        multiUserNames = new string[3];
        for(int i = 2; 0 <= i; i--) {
          multiList[i] = myId;
          multiUserNames[i] = null;
        }
      } else {
        multiList = mpm.MultiList;
        for(int i = multiList.Length - 1; 0 <= i; i--) {
          // An unfilled slot marked "0" is taken over by the master player when one exists, and
          // gets no disconnect name.
          if(multiList[i] == "0" && mpm.MasterPlayer != null) {
            multiList[i] = mpm.MasterPlayer.UserId;
            multiUserNames[i] = null;
          } else {
            string playerName = list[i] != null ? list[i].Name : string.Empty;
            // Names of other players are kept so DisconnectUserNames can report them later; the
            // local slot stores null.
            multiUserNames[i] = (userId != multiList[i] ? playerName : null);
          }
          if(userId == multiList[i]) {
            _currentIndex = i;
          }
        }
      }

      // A room with one player needs no sync. Otherwise only the host requests it and sets isSync
      // in the completion callback, so on other clients this method leaves isSync false.
      if(mpm.PlayerCountInRoom <= 1) {
        this.isSync = true;
      } else {
        if(mpm.IsHost) {
          mpm.SendBattleReadySync(() => this.isSync = true);
        }
      }
    }
  }

  /// <summary>
  /// Lists the players whose slot is now held by a different user id. For example, if slots 1 and 2
  /// were replaced and held the stored names "A" and "B", the result is "A, B". Each name is
  /// cleared once reported, so it appears only once across calls. Reads three entries of the player
  /// list and skips null ones.
  /// </summary>
  public string DisconnectUserNames() {
    string ret = string.Empty;
    MultiplayPlayer[] list = mpm.MultiPlayerList;

    for(int i = 0; i < 3; i++) {
      if(null == list[i]) {
        continue;
      }
      if(multiList[i] == list[i].UserId || null == multiUserNames[i]) {
        continue;
      }
      ret = ret + (!string.IsNullOrEmpty(ret) ? ", " : string.Empty) + multiUserNames[i];
      multiUserNames[i] = null;
    }

    return ret;
  }

  public void SyncPause() {
    pause = true;
    isSync = false;
  }

  /// <summary>
  /// Only undoes a prior SyncPause; clearing nextSend lets the local player send next again for the
  /// current turn.
  /// </summary>
  public void SyncRestart() {
    if(!pause) {
      return;
    }
    isSync = true;
    pause = false;

    nextSend = false;
  }

  // 情報を送る.
  public void SendInfo(ConnectInfo info) {
    info.userId = userId;
    info.turn = turn;

    switch(battleMode) {
    case GameConfig.BattleMode.Normal:
    case GameConfig.BattleMode.PvP:
    case GameConfig.BattleMode.Tower:
      ReceiveInfo(info);
      return;

    case GameConfig.BattleMode.Multi:
    case GameConfig.BattleMode.League:
      // A new turn input makes the one-time think-time extension in MultiUpdate available again.
      isTimeExtend = false;
      mpm.SendInfo(info);
      // The local copy of the event is applied immediately, in addition to being sent.
      ReceiveInfo(info);
      return;
    }
  }

  // 次へ.
  public void SendNext() {
    // Allows at most one next per turn; ToNext, SyncRestart and ExitMulti clear the flag.
    if(nextSend) {
      return;
    }
    nextSend = true;

    var info = new NextInfo();
    info.userId = userId;
    info.turn = turn;

    switch(battleMode) {
    case GameConfig.BattleMode.Normal:
    case GameConfig.BattleMode.PvP:
    case GameConfig.BattleMode.Tower:
      ReceiveNext(info);
      return;

    case GameConfig.BattleMode.Multi:
    case GameConfig.BattleMode.League:
      mpm.SendNext(info);
      ReceiveNext(info);
      return;
    }
  }

  // 逃げる.
  public void SendGiveUp() {
    switch(battleMode) {
    case GameConfig.BattleMode.Normal:
    case GameConfig.BattleMode.PvP:
    case GameConfig.BattleMode.Tower:
      if (null != sendGiveUpCall)  {
        sendGiveUpCall();
      }
      return;
    case GameConfig.BattleMode.Multi:      
      mpm.SendGiveup();
      if (null != sendGiveUpCall)  {
        sendGiveUpCall();
      }
      return;
    // League skips both the send and sendGiveUpCall when league result data is already held.
    case GameConfig.BattleMode.League:
      // @note 結果データもらっててなおかつ諦めてたら送らない
      if (ExternalData.instance.isLeagueResultData) {
        return;
      } else  {
        mpm.SendGiveup();
        if (null != sendGiveUpCall)  {
          sendGiveUpCall();
        }
        // ネットワーク通信が行われてから処理が進行するのでここまで
        return;
      }
    }
  }

  // 逃げ回避.
  public void SendContinue() {
    switch(battleMode) {
    case GameConfig.BattleMode.Normal:
    case GameConfig.BattleMode.PvP:
    case GameConfig.BattleMode.Tower:
      ReceiveContinue();
      return;

    case GameConfig.BattleMode.Multi:
    case GameConfig.BattleMode.League:
      mpm.SendContinue();
      ReceiveContinue();
      return;
    }
  }

  // ゲームオーバーを叩く.
  public void SendGameOver() {
    switch(battleMode) {
    case GameConfig.BattleMode.Normal:
    case GameConfig.BattleMode.PvP:
    case GameConfig.BattleMode.Tower:
      ReceiveGameOver();
      return;

    case GameConfig.BattleMode.Multi:
    case GameConfig.BattleMode.League:
      mpm.SendGameOver();
      ReceiveGameOver();
      return;
    }
  }

  // ポイント送信.
  public void SendPoint(Vector2 point) {
    switch(battleMode) {
    case GameConfig.BattleMode.Normal:
    case GameConfig.BattleMode.PvP:
    // Outside Multi and League, SendPoint does nothing; SendStamp below behaves the same way.
    case GameConfig.BattleMode.Tower:break;

    case GameConfig.BattleMode.Multi:
    case GameConfig.BattleMode.League:
      mpm.SendPoint(point);
      ReceivePoint(userId, point);
      return;
    }
  }

  // スタンプを送る.
  public void SendStamp(int stampId) {
    switch(battleMode) {
    case GameConfig.BattleMode.Normal:
    case GameConfig.BattleMode.PvP:
    case GameConfig.BattleMode.Tower:break;

    case GameConfig.BattleMode.Multi:
    case GameConfig.BattleMode.League:
      mpm.SendStamp(stampId);
      ReceiveStamp(userId, stampId);
      return;
    }
  }

  public void SetReceiveCallBack(System.Action<ConnectInfo> connectCall, System.Action nextCall, System.Action continueCall, System.Action failedCall, System.Action<int, Vector2> pointCall, System.Action<int, int> stampCall) {
    this.connectCall = connectCall;
    this.nextCall = nextCall;
    this.continueCall = continueCall;
    this.failedCall = failedCall;
    this.pointCall = pointCall;
    this.stampCall = stampCall;
  }

  public void SetGiveUpReceiveCallBack(System.Action receiver, System.Action callback) {
    this.giveupCall = receiver;
    this.sendGiveUpCall = callback;
  }

  public void ThinkCall(System.Func<float> getter, System.Action<float> setter) {
    this.getThinkTime = getter;
    this.setThinkTime = setter;
  }

  public void ExitMulti() {
    if(battleMode != GameConfig.BattleMode.Multi && battleMode != GameConfig.BattleMode.League) {
      return;
    }
    
    // Switching to Normal routes later sends through the local handlers and makes ReceiveNext
    // advance on any single next.
    battleMode = GameConfig.BattleMode.Normal;

    nextSend = false;
  }

  // 情報受信.
  private void ReceiveInfo(ConnectInfo info) {
    // Only older turns are dropped; input tagged with a later turn is still forwarded.
    if(info.turn < turn) {
      return;
    }
    if(null != this.connectCall) {
      this.connectCall(info);
    }
  }

  // 次へ進む.
  private void ReceiveNext(NextInfo info) {
    if(info.turn < turn) {
      return;
    }

    // Early next events wait in nextFuture until the turn catches up.
    if(turn < info.turn) {
      nextFuture.Enqueue(info);
      return;
    }

    bool t = true;
    for(int i = 0; i < 3; i++) {
      // Empty slots and slots marked "0" do not count toward the all-ready check.
      if(string.IsNullOrEmpty(multiList[i]) || multiList[i] == "0") {
        continue;
      }
      if(multiList[i] == info.userId) {
        multiNexts[i] = true;
      }
      // t stays true only if every counted slot is ready; for example, with slots X, Y and Z and
      // only X reported, t is false.
      t &= multiNexts[i];
    }
    // && binds tighter than ||, so outside Multi and League the result is always true.
    t = t || battleMode != GameConfig.BattleMode.Multi && battleMode != GameConfig.BattleMode.League;

    if(t) {
      // 全員ネクスト完了.
      ToNext();
    }
  }

  // ネクスト判定処理の再確認.
  public void DisconnectNextCheck() {
    // Merges ready flags by user id, so slots sharing one id are ready if any of them is. For
    // example, slots {"X","Y","X"} with flags {true,false,false} become {true,false,true}, and the
    // turn advances only if all three flags are true. Unlike ReceiveNext, "0" slots count here.
    var judges = new Dictionary<string, bool>();

    for(int i = 0; i < 3; i++) {
      string userId = multiList[i];
      bool b = multiNexts[i];

      if(judges.ContainsKey(userId)) {
        judges[userId] |= b;
      } else {
        judges.Add(userId, b);
      }
    }

    bool t = true;
    for(int i = 0; i < 3; i++) {
      bool b = judges[multiList[i]];
      multiNexts[i] = b;
      t &= b;
    }

    if(t) {
      // 全員ネクスト完了.
      ToNext();
    }
  }

  /// <summary>
  /// Without nextCall nothing happens and the turn does not advance. Flags are cleared and the turn
  /// is incremented before nextCall, so sends made inside the callback use the new turn. Afterwards
  /// one queued early next is replayed, which may advance again through ReceiveNext.
  /// </summary>
  private void ToNext() {
    if(null != this.nextCall) {
      for(int i = 0; i < 3; i++) {
        multiNexts[i] = false;
      }

      turn++;
      nextSend = false;
      nextCall();

      if(nextFuture.Any()) {
        ReceiveNext(nextFuture.Dequeue());
      }
    }
  }

  // 逃げるを受信.
  private void ReceiveGiveUp() {
    if(null != this.giveupCall) {
      this.giveupCall();
    }
  }

  // 逃げ回避を受信.
  private void ReceiveContinue() {
    if(null != this.continueCall) {
      this.continueCall();
    }
  }

  // ゲームオーバー受信.
  private void ReceiveGameOver() {
    if(null != this.failedCall) {
      this.failedCall();
    }
  }

  // 位置情報受信.
  private void ReceivePoint(string userId, Vector2 point) {
    // Maps the sender id to the first slot holding it; ids found in no slot are ignored.
    if(null != this.pointCall) {
      for(int i = 0; i < 3; i++) {
        if(userId != multiList[i]) {
          continue;
        }

        this.pointCall(i, point);
        break;
      }
    }
  }

  // スタンプ受信.
  private void ReceiveStamp(string userId, int stampId) {
    if(null != this.stampCall) {
      // The selected slot takes priority when it holds the sender id, which matters when several
      // slots share one id; otherwise the first matching slot is used.
      if(0 <= selectIndex && selectIndex < multiList.Length && multiList[selectIndex] == userId) {
        // バトル相手.
        stampCall(selectIndex, stampId);
      } else {
        for(int i = 0; i < 3; i++) {
          if(userId != multiList[i]) {
            continue;
          }

          this.stampCall(i, stampId);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Marking the extension as used before MultiUpdate means League updates never add the 15-second
  /// bonus.
  /// </summary>
  public void LeagueUpdate(bool reflectCachedReceiveData) {
    isTimeExtend = true;
    MultiUpdate(reflectCachedReceiveData);
  }

  /// <summary>
  /// Requires ThinkCall first. suspendTime is divided by 1000 and subtracted from the think time;
  /// values of zero, or of 15000 and above, are ignored and not cleared. If the result is zero or
  /// less, 15 is added once until the next SendInfo; for example, a think time of 10 with a
  /// suspendTime of 12000 gives -2, then 13.
  /// </summary>
  public void MultiUpdate(bool reflectCachedReceiveData) {
    float thinkRate = this.getThinkTime();
    if(0 < mpm.suspendTime && mpm.suspendTime < 15000) {
      thinkRate -= mpm.suspendTime / 1000f;
      if(thinkRate <= 0f && !isTimeExtend) {
        thinkRate += 15f;
        isTimeExtend = true;
      }
      this.setThinkTime(thinkRate);
      mpm.ClearSuspendTime();
    }

    // When asked, pops the cached received data once per call.
    if(reflectCachedReceiveData) {
      mpm.PopCachedReceiveInfo();
    }
  }
}
