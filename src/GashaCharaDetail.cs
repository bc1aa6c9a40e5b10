/*
 * Fills a gacha character-detail view for one Unit in a single Initialize pass. It instantiates a
 * card prefab and a background prefab under textrueBaseParent and starts an asynchronous
 * card-texture load. It then writes names, max-level stats, attribute icons, range, rarity stars
 * and field-skill text into the serialized widgets, and hands the skill section to
 * GashaCharaDetailSkillInfo. The gacha type decides whether tokkouText shows, and
 * TweenAlphaOnFinished restarts that text's tweens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GashaCharaDetail : LanguageUtil
{
	/// <summary>
	/// ユニットのテクスチャーを作るプレハブ
	/// </summary>
	public GameObject unitCardBasePrefab;
	
	/// <summary>
	/// 背景画像を作るプレハブ
	/// </summary>
	public GameObject unitGashaBgBasePrefab;
	
	/// <summary>
	/// ユニットチャクラゲージを表示させるプレハブ
	/// </summary>
	public GameObject unitChakuraGaugePrefab;
	
	/// <summary>
	/// ユニットのテクスチャー等を作るテクスチャーの親
	/// </summary>
	public Transform textrueBaseParent;
	
	/// <summary>
	/// Chakura Gauge Parent
	/// </summary>
	public Transform gaugeParent;
	
	/// <summary>
	/// 色々表示に使うユニットクラス
	/// </summary>
	private Unit unit = null;
	
	/// <summary>
	/// ユニットのテクスチャーを作る
	/// </summary>
	private UnitCardBase unitCardBase = null;
	
	/// <summary>
	/// 背景画像を作る
	/// </summary>
	private UnitGashaBgBase unitGashaBgBase = null;

	/// <summary>
	/// 属性1
	/// </summary>
	public UISprite attribute1 = null;
	
	/// <summary>
	/// 属性2
	/// </summary>
	public UISprite attribute2 = null;
	/// <summary>
	/// キャラ名
	/// </summary>
	public UILabel charaName = null;
	
	/// <summary>
	/// キャラ名2(敵の場合は技名)
	/// </summary>
	public UILabel charaName2 = null;
	
	/// <summary>
	/// フィールドスキル欄ヘッダ
	/// </summary>
	public GameObject fieldHeader;

	/// <summary>
	/// スキル情報
	/// </summary>
	public UILabel fieldInfo = null;
	
	/// <summary>
	/// HP
	/// </summary>
	public UILabel hp = null;
	
	/// <summary>
	/// アタック
	/// </summary>
	public UILabel attack = null;
	
	/// <summary>
	/// 射程
	/// </summary>
	public UILabel range = null;
	
	/// <summary>
	/// レアリティー
	/// </summary>
	public List<UISprite> rares = new List<UISprite>();
	
	/// <summary>
	/// 獲得可能能力
	/// </summary>
	public List<UISprite> abilitys = new List<UISprite>();
	
	/// <summary>
	/// バトル系非表示オブジェクト
	/// </summary>
	public GameObject hpObject;
	public GameObject attackObject;
	public GameObject rangeObject;
	public GameObject skillObject;
	public GameObject fieldSkillObject;
	

	[SerializeField] UITexture is_exlimitTexture;
	
	/// <summary>
	/// 特攻キャラ表示用テキスト
	/// </summary>
	public GameObject tokkouText;
	
	/// <summary>
	/// 表示テキストの変化に使用するアニメーション
	/// </summary>
	public TweenAlpha tokkouTweenAlpha;
	
	/// <summary>
	/// 表示テキストの変化に使用するアニメーション
	/// </summary>
	public TweenScale tokkouTweenScale;
	
	public GashaCharaDetailSkillInfo gashaCharaSkillDetail = null;
	
	
	public void Initialize(Unit _unit, DataCardTrimming trimming, SelectGashaData.GashaType _gashaType)
	{
		unit = _unit;

		// ユニット画像
		GameObject obj = null;
		Transform tran = null;
		obj = GameObject.Instantiate(this.unitCardBasePrefab) as GameObject;
		this.unitCardBase = obj.GetComponent<UnitCardBase>();
		// The object parented below is the one returned by CreateTrimmingStructure, not the
		// instantiated prefab root, because obj is reassigned here.
		obj = this.unitCardBase.CreateTrimmingStructure();
		tran = obj.transform;
		tran.parent = this.textrueBaseParent;
		tran.localPosition = Vector3.zero;
		tran.localScale = Vector3.one;
		// The texture arrives after Initialize returns, so trimming and the depth of 10 are
		// applied inside the callback; the null check makes the callback do nothing if the card
		// component is gone by then.
		StartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(this.unit.cardImageId,
															(Texture2D textrue)=>{
			if(this.unitCardBase != null){
				this.unitCardBase.Initialize(textrue);
				this.unitCardBase.ReflectTrimming(trimming);
	            this.unitCardBase.cardTexture.depth = 10;
			}
		}));
		
		// 背景画像
		obj = GameObject.Instantiate(this.unitGashaBgBasePrefab) as GameObject;
		tran = obj.transform;
		tran.parent = this.textrueBaseParent;
		tran.localScale = Vector3.one;
		// The card sits at the parent's origin, while the background is shifted 80 units up.
		tran.localPosition = new Vector3(0,80);
		this.unitGashaBgBase = obj.GetComponent<UnitGashaBgBase>();
		this.unitGashaBgBase.Initialize(this.unit.gashaBgImageId);
		
		// HP and attack below are read at this maximum level, not at any current level.
		uint levelUncap = unit.GetMaxLevel();
		this.charaName.text = ed.GetLanguageData(this.unit.langId);	
		charaName2.text = ed.GetLanguageData(this.unit.langId2);
		
		is_exlimitTexture.enabled = ed.IsExLimitTarget (unit);
		
		this.hp.text = this.unit.GetHp(levelUncap).ToString();
		this.attack.text = this.unit.GetAtk(levelUncap).ToString();
		 
		// An attribute of zero or below hides the icon; a positive value indexes the large icon
		// list directly, so attr 3 uses mainAttrIconLargeNameList[3].
		if(0 < unit.attr)
		{
			attribute1.enabled = true;
			attribute1.spriteName = GameConfig.mainAttrIconLargeNameList[unit.attr];
		}
		else
		{
			attribute1.enabled = false;
		}
		if(0 < unit.attr2)
		{
			attribute2.enabled = true;
			attribute2.spriteName = GameConfig.mainAttrIconLargeNameList[unit.attr2];
		}
		else
		{
			attribute2.enabled = false;
		}
		
		this.fieldInfo.text = ed.GetFieldSkillInfoText(this.unit.fieldSkillId);
		this.gashaCharaSkillDetail.Initialize(unit);
		
		CircleData circle = ed.GetCircleData(unit.circleNormalId);
		// The range label is left empty when no circle data is found or its id is not positive.
		if(circle != null && circle.id > 0)
		{
			range.text = ed.GetLanguageData(circle.langId);
		}
		else
		{
			range.text = string.Empty;
		}
		
		// 初期化
		foreach(var rare in rares)
		{
			// Every star is hidden first, so stars past the unit's maximum evolved rarity stay
			// hidden.
			rare.enabled = false;
		}
		
		// Shows as many stars as the maximum evolved rarity and lights the first unit.rare of
		// them; with a maximum of 5 and rare 3, stars 0 to 2 are lit, 3 and 4 are dimmed and the
		// rest stay hidden. rares needs at least that many entries or indexing throws.
		for(int i = 0; i < ed.GetMaxEvoRareValue(unit.id); i++)
		{
			rares[i].enabled = true;
			if(i < unit.rare)
			{
				rares[i].spriteName = GameConfig.RareIconNameEnable;
			}
			else
			{
				rares[i].spriteName = GameConfig.RareIconNameDisable;
			}
		}
		
		// Units that cannot battle have their stat and skill rows hidden, though the texts above
		// were still filled.
		hpObject.SetActive(this.unit.CanBattle);
		attackObject.SetActive(this.unit.CanBattle);
		rangeObject.SetActive(this.unit.CanBattle);
		skillObject.SetActive(this.unit.CanBattle);
		fieldSkillObject.SetActive(this.unit.CanBattle);
		
		
		// The first group shows tokkouText only when the unit id is in the latest valid list, the
		// second group hides it, and a type in neither group leaves it as it was.
		switch (_gashaType)
		{
			case SelectGashaData.GashaType.Rare:
			case SelectGashaData.GashaType.Event:
			case SelectGashaData.GashaType.EventOneMulti:
			case SelectGashaData.GashaType.Stepup:
			case SelectGashaData.GashaType.DailySingle:
			case SelectGashaData.GashaType.DailyEventOneMulti:
			case SelectGashaData.GashaType.Single:
			case SelectGashaData.GashaType.DailyFree:
				if (tokkouText != null)
				{
					if (ed.GetLatestValidTokkouCharaIds().Contains(this.unit.id))
					{
						tokkouText.SetActive(true);
					}
					else
					{
						tokkouText.SetActive(false);
					}
				}
			
				break;
			case SelectGashaData.GashaType.None:
			case SelectGashaData.GashaType.Friend:
			case SelectGashaData.GashaType.Tutorial:
			case SelectGashaData.GashaType.Ticket:
				if (tokkouText != null)
				{
					tokkouText.SetActive(false);
				}
		
				break;
		}
	}
	
	
	/// <summary>
	/// Rewinds both tweens and plays them forward again, so calling this each time the alpha tween
	/// finishes keeps the animation repeating.
	/// </summary>
	public void TweenAlphaOnFinished()
	{
		tokkouTweenAlpha.ResetToBeginning();
		tokkouTweenAlpha.PlayForward();
	
		tokkouTweenScale.ResetToBeginning();
		tokkouTweenScale.PlayForward();	
	}
}
