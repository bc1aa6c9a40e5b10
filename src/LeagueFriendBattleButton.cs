/*
 * Sets up the friend battle button. Initialize stores the click callback and enables the button
 * only if ExternalData reports the league tutorial battle as complete; otherwise the sprite and
 * text are tinted grey and the collider and tween are turned off. Clicks forward to the stored
 * callback when there is one.
 */
using UnityEngine;

public class LeagueFriendBattleButton : MonoBehaviour
{
    public UISprite friendBattleButton;
    public UITexture friendBattleStringTexture;

    public BoxCollider friendBattleButtonCollider;
    public TweenColor friendBattleButtonTween;

    private System.Action onClickHandler = null;

    private ExternalData ed
    {
        get { return SingleObject<ExternalData>.instance; }
    }


    // 初期化
    public void Initialize(System.Action clickHandler)
    {
        onClickHandler = clickHandler;
        // The tutorial state is checked only here, so the button does not update if that state
        // changes later.
        SetActive(ed.isCompleteLeagueTutorialBattle);
    }

    private void SetActive(bool isEnabled)
    {
        friendBattleButton.color = !isEnabled ? Color.gray : Color.white;
        friendBattleStringTexture.color = !isEnabled ? Color.gray : Color.white;
        friendBattleButtonCollider.enabled = isEnabled;
        friendBattleButtonTween.enabled = isEnabled;
    }

    public void OnClickFriendBattleButton()
    {
        if (onClickHandler != null)
        {
            onClickHandler();
        }
    }
}
