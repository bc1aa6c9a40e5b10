/*
 * Shows a one-line battle hint that opens by growing vertically, holds, and then shrinks away,
 * using a three-stage timer in Update. Callers choose the text in one of three ways: a preset
 * MessageType, a localized LngString, or raw text through FreeWord. Each of these restarts the
 * opening stage and activates the object. While an LngString message is set, preset messages are
 * ignored until ViewMessage(null) clears it; FreeWord clears it directly. Non-looping hints close
 * by themselves after the hold time, and looping ones stay until a None or null request starts the
 * closing stage.
 */
using UnityEngine;

public class BattleHelpMessage : MonoBehaviour {
  private  enum HelpPhase {
    In,
    Loop,
    End,
    Exit,
  }

  public enum MessageType {
    None = 0,
    Bind,
    SkillLack,
    SkillBind,
    ChangeBind,
    SingleTarget,
    MultiPlayer,
    ConnectWait,
    NextTap,
    ExCounter,
    BindOperator,
    SkillBindPoint,
    RestrictAttack,
  }

  private const float cHelpViewInTime = 0.3f;

  private const float cHelpViewLoopTime = 1.5f;

  private const float cHelpViewEndTime = 0.3f;

  /// <summary>
  /// The reciprocal lets Update turn the remaining time into a 0–1 ease argument with one multiply;
  /// for example, 0.15 s left in the opening stage gives 0.5.
  /// </summary>
  private const float cHelpViewInTimeInv = 1f / cHelpViewInTime;

  private const float cHelpViewEndTimeInv = 1f / cHelpViewEndTime;

  [SerializeField]
  private UISprite ui;

  [SerializeField]
  private UILabel text;

  /// <summary>
  /// Exit means hidden and idle; isOpen, isClose and the early returns in Update all depend on it.
  /// </summary>
  private HelpPhase phase = HelpPhase.Exit;

  private MessageType type = MessageType.None;

  private GameBattle.GameUtility.LngString tMsg = null;

  private float viewTime;

  private float lerpT;

  private bool loop;

  private GameObject _cachedGameObject;

  private Transform _cachedTransform;

  public GameObject cachedGameObject {
    get {
      if(!_cachedGameObject) {
        _cachedGameObject = gameObject;
      }
      return _cachedGameObject;
    }
  }

  public Transform cachedTransform {
    get {
      if(!_cachedTransform) {
        _cachedTransform = transform;
      }
      return _cachedTransform;
    }
  }

  public bool isOpen {
    get { return phase != HelpPhase.Exit; }
  }

  public bool isClose {
    get { return phase == HelpPhase.Exit; }
  }

  public MessageType messageType {
    get { return type; }
  }

  /// <summary>
  /// Clears the type only once closing has finished, so messageType keeps reporting the last hint
  /// while it is still visible.
  /// </summary>
  public void CloseTypeReset() {
    if(isClose) {
      type = MessageType.None;
    }
  }

  /// <summary>
  /// Starts hidden; Update only runs on an active object, so the timer advances only after a View
  /// call or FreeWord activates it.
  /// </summary>
  void Start() {
    cachedGameObject.SetActive(false);
  }

  void Update() {
    // viewTime counts down to zero and never goes negative, which keeps the ease arguments below
    // within 0–1.
    viewTime = Mathf.Max(0f, viewTime - Time.deltaTime);

    switch(phase) {
    case HelpPhase.In:
      if(0f < viewTime) {
        // During opening the argument runs from 1 down to 0, so lerpT rises from 0 to 1.
        lerpT = 1f - GameBattle.GameUtility.EaseInQuart(viewTime * cHelpViewInTimeInv);
      }
      else {
        lerpT = 1f;
        phase = HelpPhase.Loop;
        viewTime = cHelpViewLoopTime;
      }
      break;

    case HelpPhase.Loop:
      // Looping hints hold here until closed from outside; others move to closing after 1.5 s.
      if(0f < viewTime || loop) {
        break;
      }
      lerpT = 1f;
      phase = HelpPhase.End;
      viewTime = cHelpViewEndTime;
      break;

    case HelpPhase.End:
      if(0f < viewTime) {
        lerpT = GameBattle.GameUtility.EaseInQuart(viewTime * cHelpViewEndTimeInv);
      }
      else {
        // Returns before the scale write below, since the object is now inactive.
        cachedGameObject.SetActive(false);
        phase = HelpPhase.Exit;
        return;
      }
      break;
        
    case HelpPhase.Exit:
      return;
    }

    // Lerping from (1,0,0) to (1,1,1) keeps the width fixed and grows height and depth; lerpT 0.5
    // gives a scale of (1, 0.5, 0.5).
    cachedTransform.localScale = Vector3.Lerp(Vector3.right, Vector3.one, lerpT);
  }

  public void ViewMessage(MessageType type) {
    if(tMsg != null) {
      return;
    }
    // Asking again for the type already shown while open is ignored, so its animation does not
    // restart.
    if(this.type == type && phase != HelpPhase.Exit) {
      return;
    }

    // None closes the hint only from In or Loop, snapping lerpT to 1 so closing starts from full
    // size; in End or Exit nothing changes.
    if(type == MessageType.None) {
      switch(phase) {
      case HelpPhase.In:
      case HelpPhase.Loop:
        lerpT = 1f;
        phase = HelpPhase.End;
        viewTime = cHelpViewEndTime;
        this.type = type;
        break;
      }
      return;
    }

    phase = HelpPhase.In;
    viewTime = cHelpViewInTime;
    lerpT = 0f;

    this.type = type;
    // The first four types close by themselves; the rest set loop and stay until closed.
    switch(type) {
    case MessageType.None:                            break;
    case MessageType.Bind:            text.text = (string)GameBattle.GameUtility.HelpBind; loop = false; break;
    case MessageType.SkillBind:       text.text = (string)GameBattle.GameUtility.HelpSkillBind; loop = false; break;
    case MessageType.SkillLack:       text.text = (string)GameBattle.GameUtility.HelpSkillLack; loop = false; break;
    case MessageType.ChangeBind:      text.text = (string)GameBattle.GameUtility.HelpChangeBind; loop = false; break;
    case MessageType.SingleTarget:    text.text = (string)GameBattle.GameUtility.HelpSingleTarget; loop = true; break;
    case MessageType.MultiPlayer:     text.text = (string)GameBattle.GameUtility.HelpMultiPlayer; loop = true; break;
    case MessageType.ConnectWait:     text.text = (string)GameBattle.GameUtility.HelpConnectWait; loop = true; break;
    case MessageType.NextTap:         text.text = (string)GameBattle.GameUtility.HelpNextTap; loop = true; break;
    case MessageType.ExCounter:       text.text = (string)GameBattle.GameUtility.HelpExCounter; loop = true; break;
    case MessageType.BindOperator:    text.text = (string)GameBattle.GameUtility.HelpBindOperator; loop = true; break;
    case MessageType.SkillBindPoint:  text.text = (string)GameBattle.GameUtility.HelpSkillBind; loop = true; break;
    case MessageType.RestrictAttack:  text.text = (string)GameBattle.GameUtility.HelpRestrictAttack; loop = true; break;
    }

    cachedGameObject.SetActive(true);
    // Starts at zero height, so the first frame does not show the previous scale before Update
    // applies lerpT.
    cachedTransform.localScale = Vector3.right;
  }

  public void ViewMessage(GameBattle.GameUtility.LngString msg) {
    if(msg == null) {
      // A null message starts closing and clears tMsg only while In or Loop; in End or Exit the
      // call changes nothing.
      switch(phase) {
      case HelpPhase.In:
      case HelpPhase.Loop:
        lerpT = 1f;
        phase = HelpPhase.End;
        viewTime = cHelpViewEndTime;
        tMsg = null;
        break;
      }
      return;
    }

    phase = HelpPhase.In;
    viewTime = cHelpViewInTime;
    lerpT = 0f;

    tMsg = msg;
    text.text = (string)tMsg;

    // Localized messages always loop.
    loop = true;

    cachedGameObject.SetActive(true);
    cachedTransform.localScale = Vector3.right;
  }

  public void FreeWord(string text, bool loop) {
    phase = HelpPhase.In;
    viewTime = cHelpViewInTime;
    lerpT = 0f;

    // Clearing tMsg lets preset messages show again after free text; the type field is kept as it
    // was.
    tMsg = null;
    this.text.text = text;

    this.loop = loop;

    cachedGameObject.SetActive(true);
    cachedTransform.localScale = Vector3.right;
  }
}
