/*
 * Shows a unit's skill name and description in a frame that toggles between a default and an
 * expanded height. Initialize fills the labels, then CommonInit enables the click collider and
 * state sprite only when the description overflows, and snaps back to Default. A click advances
 * the state and sets isAreaTransform. That flag makes Update ease the frame, clip panel, position
 * and collider toward that state's targets each frame until they are within SkillDetailErrorRange.
 */
using UnityEngine;

public class GashaCharaDetailSkillInfo : MonoBehaviour
{						
	public UISprite frame;
	public UIPanel panel;
	public BoxCollider boxCollider;
	public UILabel skillName;
	public UILabel skillInfo;
	public UISprite transformStateSprite;	// 展開状態表示用スプライト
	
	/// <summary>
	/// Both arrays are indexed by (int)transType, so each needs one entry per state before MAX.
	/// </summary>
	[SerializeField] int[]	targetFrameHeight = new int[2];	// 目標のフレームの高さ 0:通常(Default) 1:詳細(Expand)
	[SerializeField] float[]	targetInfoPos = new float[2];	// 目標のスキル情報エリアの座標 0:通常(Default) 1:詳細(Expand)

	/// <summary>
	/// Added to the panel clip height, with half of it lowering the clip centre.
	/// </summary>
	[SerializeField, Range(-20, 20)] float adjustPanelSize = 10;	// パネル調整サイズ

	// 展開状態
	public enum TransformType
	{
		Default,	// 標準状態
		Expand,		// 拡張
		
		MAX,
	}
	
	TransformType transType = TransformType.Default;	// 展開状態

	// 展開状態表示用スプライト名
	static readonly string[] stateSpriteName = {
											"common_accordion_btn_open",
											"common_accordion_btn_close",
											};
	
	// 詳細ボタン展開時の展開・格納スピードの調整　この数値が高いほど１フレーム当たりのアニメーションが大きくなる
	public static readonly float SkillDetailAnimSpeed = 0.5f;

	// 詳細ボタン展開時の誤差の受け入れ値
	public static readonly int SkillDetailErrorRange = 1;
	
	/// <summary>
	/// Set by AdvanceTransformType and cleared by CommonInit or when the animation lands; Update
	/// does nothing while it is false.
	/// </summary>
	bool isAreaTransform = false;	// エリア調整中か
	
	public ExternalData ed{ get { return SingleObject<ExternalData>.instance; } }
	
	public void Initialize(Unit unit)
	{
		var skill = ed.GetSkill(unit.skillId);	// スキルデータの取得
		
		// スキルデータの存在確認
		if(skill != null && 0 < skill.id)
		{
			skillName.text = ed.GetLanguageData(skill.langNameID);
			skillInfo.text = ed.GetSkillInfoText(skill.id);
			
		}
		else
		{
			skillName.text = string.Empty;
			skillInfo.text = string.Empty;
		}
		
		// 共通初期化
		CommonInit();
	}	

	// 共通初期化
	void CommonInit(int allowFontSizeRange = -1)
	{
		isAreaTransform = false;
		
		// 説明文がウィンドウに収まりきらなかった場合
		if(TS.Utility.ChangeExpandLabel(skillInfo, allowFontSizeRange))
		{
			// FrameTransform機能を使えるようにする
			boxCollider.enabled = true;
			transformStateSprite.gameObject.SetActive(true);
		}
		else
		{
			// FrameTransform機能を使わないようにする
			boxCollider.enabled = false;
			transformStateSprite.gameObject.SetActive(false);
		}
		
		// 通常状態に戻す
		transType = TransformType.Default;
		// Snaps without animation, so the frame starts at the default height and position.
		TransformArea(false);
	}

	void Update()
	{
		if( isAreaTransform == false ) return;
		
		TransformArea(true);
	}		

	// エリア調整関数
	void TransformArea(bool isAnimation)
	{
		if(isAnimation)
		{
			// Each frame moves half the remaining distance, truncated to int: going from 200 to a
			// target of 300 gives 250, 275, 287, 293 and so on.
			float targetHeight = targetFrameHeight[(int)transType];	// フレームの目標の高さ
			// 目標の高さ - 現在のフレームの高さ
			int baseHeight = (int)(targetHeight - frame.localSize.y);
			// 調整の高さ
			int ext = (int)(baseHeight * SkillDetailAnimSpeed);
			// スキル情報エリア座標調整開始
			float targetPos_y = targetInfoPos[(int)transType];	// スキル情報エリアの目標の座標
			// 目標の座標 - 現在の座標
			float basePos = targetPos_y - transform.localPosition.y;
			// 調整の座標
			float endPos = basePos * SkillDetailAnimSpeed;
			
			// フレームの高さを拡縮
			frame.SetDimensions((int)frame.localSize.x, (int)(frame.localSize.y + ext));
			// パネル調整
			panel.SetRect(panel.finalClipRegion.x, frame.transform.localPosition.y - (frame.localSize.y * 0.5f) - (adjustPanelSize * 0.5f), panel.finalClipRegion.z, frame.localSize.y + adjustPanelSize);
			// スキル情報エリアを調整の座標分移動させる
			transform.localPosition += new Vector3(0, endPos);
			// boxcollider調整
			boxCollider.center = new Vector2(boxCollider.center.x, frame.transform.localPosition.y - (frame.localSize.y * 0.5f));
			boxCollider.size = new Vector2(boxCollider.size.x , frame.localSize.y );
			
			// The tolerance is needed because a remaining difference of 1 gives ext = (int)0.5 =
			// 0, so the frame would otherwise stop one unit short forever.
			if(targetHeight <= frame.localSize.y + SkillDetailErrorRange && frame.localSize.y - SkillDetailErrorRange <= targetHeight ) // 誤差はSkillDetailErrorRangeの範囲内
			{
				// Snapping sets the exact target height and position before the animation is
				// switched off.
				TransformArea(false);
				isAreaTransform = false;
			}
		}
		else
		{
			// Panel clip and collider are recomputed from the frame after it is resized, so they
			// follow the new height.
			frame.SetDimensions((int)frame.localSize.x, targetFrameHeight[(int)transType]);
			transform.localPosition = new Vector3(transform.localPosition.x , targetInfoPos[(int)transType] );
			panel.SetRect(panel.finalClipRegion.x, frame.transform.localPosition.y - (frame.localSize.y * 0.5f) - (adjustPanelSize * 0.5f), panel.finalClipRegion.z, frame.localSize.y + adjustPanelSize);
			
			boxCollider.center = new Vector2(boxCollider.center.x, frame.transform.localPosition.y - (frame.localSize.y * 0.5f));
			boxCollider.size = new Vector2(boxCollider.size.x , frame.localSize.y );
		}
	}
	
	/// <summary>
	/// 詳細ボタンを押したとき呼ばれる
	/// </summary>
	public void OnClickSkillDetail()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false);
		AdvanceTransformType();
		// The sprite index follows the new state: Default uses the open sprite and Expand the
		// close sprite.
		transformStateSprite.spriteName = stateSpriteName[(int)transType];
	}
	
	// 展開状態を次に進ませる
	void AdvanceTransformType()
	{
		// Cycles from Default to Expand and wraps back to Default on reaching MAX.
		transType = (TransformType)transType + 1;

		if(TransformType.MAX <= transType)
		{
			transType = TransformType.Default;
		}
		
		isAreaTransform = true;
	}
}
