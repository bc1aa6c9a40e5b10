/*
 * Shared sprite layout for tab panels: Awake stacks the side frames above the center sprite, and
 * ResetTabItem hides each tab's frame and tab background and sinks the backgrounds below the
 * center, giving subclasses a neutral state before they raise the selected tab.
 */
using UnityEngine;

public class TabItemBase : MonoBehaviour {

    //パラメータ
    public UISprite ParameterBg;//背景
    public UISprite ParameterFrame;//枠
    public UISprite ParameterTabBg;
    //フィールドスキル
    public UISprite FieldSkillBg;//背景
    public UISprite FieldSkillFrame;//枠
    public UISprite FieldSkillTabBg;
	//外枠
	public UISprite CenterSprite;
	//左右枠
	public UISprite LeftFrameSprite;
	public UISprite RightFrameSprite;
	//ベースの深度
	private int BaseDepth;
	
	/// ===============================================================
	/// <summary>
	/// 初期化
	/// </summary>
	void Awake(){
		// With a center depth of 10 both side frames get 15, so they draw over the center.
		BaseDepth = CenterSprite.depth;
		LeftFrameSprite.depth = BaseDepth + 5;
		RightFrameSprite.depth = BaseDepth + 5;
	}

    /// ===============================================================
    /// <summary>
    /// Tabアイテム全体のスプライトを初期の状態に戻す
    /// </summary>
    public virtual void ResetTabItem()
    {
        //パラメータ
        ParameterFrame.enabled = false;
        ParameterTabBg.enabled = false;
        //フィールドスキル
        FieldSkillFrame.enabled = false;
        FieldSkillTabBg.enabled = false;
        //深度
        ParameterBg.depth = CenterSprite.depth - 5;
        FieldSkillTabBg.depth = CenterSprite.depth - 5;
        //背景の深度
        ParameterBg.depth = CenterSprite.depth - 5;
        FieldSkillBg.depth = CenterSprite.depth - 5;
    }

}
