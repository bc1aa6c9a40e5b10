/*
 * Plays a staged intro animation for one league team. Initialize builds six unit icons and fills
 * them from the team's characters. It then loads the first character's card art asynchronously,
 * and the load callback calls NextPhase to start the card tweens. Each frame, Update polls the
 * tweens of the current phase and advances when none is still active and enabled: card, then the
 * units one anchor at a time, then the battle type (friend battles only), then Finished. StartUp
 * caches the tweener lists and hides every anchor. Callers poll IsInitializing and IsFinished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class LeagueMatchingPlayer : MonoBehaviour{
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	public UITexture cardTexture;
	public Transform unitAnchor;
	public Transform[] unitAnchors;
	public Transform cardAnchor;
	public UITexture battleTypeTexture;
	public Transform battleTypeAnchor;

	private Phase phase = Phase.None;
	private List<UnitIconBase> unitIcons = new List<UnitIconBase>();
	/// <summary>
	/// One tweener list per entry of unitAnchors, at the same index; built in StartUp.
	/// </summary>
	private List<List<UITweener>> unitTweens = null;
	private List<UITweener> cardTweens = null;
	private List<UITweener> battleTypeTweens = null;
	/// <summary>
	/// Index into unitTweens, unitAnchors and unitIcons of the unit slot now animating; reaching
	/// unitTweens.Count ends the Unit phase.
	/// </summary>
	private int currentUnitIndex = 0;
	private bool isStartUp = false;

	/// <summary>
	/// Added to the trimming position so the card sits 40 units lower than the trimming data says.
	/// </summary>
	public static readonly Vector3 CARD_OFFSET = new Vector3(0, -40, 0);

	public ExternalData ed{
		get{
			return (SingleObject<ExternalData>.instance);
		}
	}
	
	public UIManager um{
		get{
			return (SingleObject<UIManager>.instance);
		}
	}

	public ResourceManager rm{
		get{
			return (SingleObject<ResourceManager>.instance);
		}
	}

	enum Phase{
		None,
		Initialize,
		Card,
		Unit,
		BattleType,
		Finished
	}
	
	void Awake(){}
	
	void Start(){
		StartUp();
	}

	/// <summary>
	/// Runs its body once and returns false afterwards, which lets Initialize just re-hide the
	/// anchors on reuse. The true flag also collects tweeners on inactive children, which matters
	/// because the anchors get hidden here.
	/// </summary>
	bool StartUp(){
		if(isStartUp){
			return false;
		}
	
		unitTweens = new List<List<UITweener>>();
		for(int i = 0; i < unitAnchors.Length; i++){
			unitTweens.Add(unitAnchors[i].gameObject.GetComponentsInChildren<UITweener>(true).ToList());
		}
		cardTweens = cardAnchor.gameObject.GetComponentsInChildren<UITweener>(true).ToList();
		battleTypeTweens = battleTypeAnchor.gameObject.GetComponentsInChildren<UITweener>(true).ToList();

		// Each phase later activates only its own anchor, so everything starts hidden.
		DisableObject();

		isStartUp = true;

		return true;
		
	}
	
	public void Initialize(ExternalData.LeagueTeam leagueTeam){
		if(!StartUp()){
			DisableObject();
		}
	
		phase = Phase.Initialize;	
		
		// Icons are created only while fewer than six exist, so a reused instance keeps its icons.
		// This loop expects at least six unitAnchors, and the next loop expects six teamCharacters
		// entries.
		for(int i = 0; i < 6; ++i){
			if(unitIcons.Count <= i){

				GameObject iconBaseObject = GameObject.Instantiate(unitIconBasePrefab) as GameObject;
				Transform trans = iconBaseObject.transform;
				trans.parent = unitAnchors[i];
				trans.localPosition = Vector3.zero;
				trans.localScale = Vector3.one;
				UnitIconBase iconBase = iconBaseObject.GetComponent<UnitIconBase>();
				iconBase.name = i.ToString();

				GameObject textureObject =  GameObject.Instantiate(unitIconTexturePrefab) as GameObject;
				Transform textureTrans = textureObject.transform;
				textureTrans.parent = trans;
				textureTrans.localScale = Vector3.one;
				textureTrans.localPosition = Vector3.zero;
				iconBase.iconTexture = textureObject.GetComponent<UITexture>();
				
				unitIcons.Add(iconBase);
			}
		}

		for(int i = 0; i < 6; ++i){
			Net.CharaData charaData = leagueTeam.teamCharacters[i];
			if(charaData != null){
				
				unitIcons[i].EditUnitData(false, false, false, charaData, false, true,
	                InfiniteScrollItemBase.SortType.None);
				
			}else{
			
				// Empty slots are ejected; PlayUnitTweens later uses the icon's activeSelf to
				// decide whether to skip a slot.
				unitIcons[i].EjectIcon(false);
				
			}
		}
		
		// The card is loaded only when the first slot is filled; if it is null, NextPhase is never
		// called and the phase stays Initialize.
		Net.CharaData unitData = leagueTeam.teamCharacters[0];
		if(unitData != null){
			Unit unitBy = ed.GetUnit((uint)unitData.chara_id,GameConfig.BattleMode.Normal);
			// Releases the previous card material before a new one is created in SetCardTexture.
			DestroyCardTexture();
			StartCoroutine(ed.abrm.LoadUnitCardTextureCoroutine(unitBy.cardImageId, delegate(Texture2D textrue){
				SetCardTexture(textrue);
				DataCardTrimming cardTrimming = rm.GetCardTrimming(unitBy.id, TrimmingCardType.CharaDetail);
				cardTexture.transform.localPosition = cardTrimming.GetPosition() + CARD_OFFSET;
				cardTexture.transform.localScale = cardTrimming.GetScalef();
				// Runs after the texture arrives and moves Initialize to Card, which starts the
				// card tweens.
				NextPhase();
			}));
		}


	}	
	
	void Update(){
		UpdatePhase();
	}
	
	void OnDestroy(){
		DestroyCardTexture();
	}
	
	public bool IsInitializing(){
		return phase == Phase.Initialize;
	}
	
	public bool IsFinished(){
		return phase == Phase.Finished;
	}
	
	void NextPhase(){
		switch(phase){
		case Phase.None:
			break;
		case Phase.Initialize:
			phase = Phase.Card;
			PlayCardTweens();
			break;
		case Phase.Card:
			phase = Phase.Unit;
			PlayUnitTweens();
			break;
		case Phase.Unit:
			// Only friend battles get the battle-type stage; other battles go straight from units
			// to Finished.
			if(ed.isFriendBattle){
				PlayBattleTypeTweens();
				phase = Phase.BattleType;
			}else{
				phase = Phase.Finished;
			}
			break;
		case Phase.BattleType:
			phase = Phase.Finished;
			// The recursive call lands on the Finished case, which does nothing.
			NextPhase();
			break;
		case Phase.Finished:
			break;
		}
	}
	
	void UpdatePhase(){
		switch(phase){
		case Phase.None:
			break;
		case Phase.Initialize:
			break;
		case Phase.Card:
			UpdateCardTweens();
			break;
		case Phase.Unit:
			UpdateUnitTweens();
			break;
		case Phase.BattleType:
			UpdateBattleTypeTweens();
			break;
		case Phase.Finished:
			break;
		}
	}
	
	void DisableObject(){
		if(unitAnchor){
			unitAnchor.gameObject.SetActive(false);
			foreach (Transform trans in unitAnchors) {
				if(trans){
					trans.gameObject.SetActive(false);
				}
			}
		}
		
		if(cardAnchor){
			cardAnchor.gameObject.SetActive(false);
		}
		
		if(battleTypeAnchor){
			battleTypeAnchor.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Creates a new material for every texture; DestroyCardTexture destroys it, so each call must
	/// be paired with a destroy.
	/// </summary>
	void SetCardTexture(Texture2D texture){
		cardTexture.mainTexture = texture;
		cardTexture.material = ResourceManager.CreateMaterial(texture);
		cardTexture.width = 1331;
		cardTexture.height = 1331;
		cardTexture.MakePixelPerfect();
	}
	
	/// <summary>
	/// The material is destroyed only when a main texture is set. This runs before each load and on
	/// destroy.
	/// </summary>
	void DestroyCardTexture(){
		if(cardTexture.mainTexture != null){
			cardTexture.mainTexture = null;
			if(cardTexture.material != null){
				GameObject.DestroyImmediate(cardTexture.material);
				cardTexture.material = null;
			}
		}
	}
	
	void PlayCardTweens(){
		cardAnchor.gameObject.SetActive(true);
		foreach(UITweener tween in cardTweens){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// A finished UITweener disables itself, so the phase ends once no tween is active and enabled;
	/// an empty list advances on the first frame.
	/// </summary>
	void UpdateCardTweens(){
		bool isPlayedFinished = true;
		foreach(UITweener tween in cardTweens){
			if(tween.isActiveAndEnabled){
				isPlayedFinished = false;
			}
		}
		if(isPlayedFinished){
			NextPhase();
		}
	}
	
	/// <summary>
	/// NextPhase calls this with 0, and UpdateUnitTweens calls it with the next index. For a slot
	/// whose icon is inactive, its anchor is hidden and nothing plays. The slot's tweens then are
	/// not active and enabled, so the next frame moves on to the following slot.
	/// </summary>
	void PlayUnitTweens(int index = 0){
		unitAnchor.gameObject.SetActive(true);
		currentUnitIndex = index;
		if(currentUnitIndex < unitTweens.Count){
			if(!unitIcons[currentUnitIndex].gameObject.activeSelf){
				unitAnchors[currentUnitIndex].gameObject.SetActive(false);
				return;
			}
			
			foreach(UITweener tween in unitTweens[currentUnitIndex]){
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			unitAnchors[currentUnitIndex].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// With six anchors, once slot 5 finishes, PlayUnitTweens(6) only stores the index, and the
	/// next frame leaves the Unit phase here.
	/// </summary>
	void UpdateUnitTweens(){
		if(currentUnitIndex >= unitTweens.Count){
			NextPhase();
			return;
		}
		bool isPlayedFinished = true;
		foreach(UITweener tween in unitTweens[currentUnitIndex]){
			if(tween.isActiveAndEnabled){
				isPlayedFinished = false;
			}
		}
		if(isPlayedFinished){
			PlayUnitTweens(currentUnitIndex + 1);
		}
	}
	
	void PlayBattleTypeTweens(){
		battleTypeAnchor.gameObject.SetActive(true);
		// Before each tween starts, the battle-type texture is switched to the friend-battle image
		// when a TextureString is present.
		foreach(UITweener tween in battleTypeTweens){
			if(battleTypeTexture != null){
				TextureString ts = battleTypeTexture.GetComponent<TextureString>();
				if (ts != null && ed.isFriendBattle){
					ts.SetTexture(FriendBattleTextureName);
				}
			}
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	void UpdateBattleTypeTweens(){
		bool isPlayedFinished = true;
		foreach(UITweener tween in battleTypeTweens){
			if(tween.isActiveAndEnabled){
				isPlayedFinished = false;
			}
		}
		if(isPlayedFinished){
			NextPhase();
		}
		
	}
	
	/// <summary>
	/// Texture name passed to TextureString.SetTexture for friend battles.
	/// </summary>
	private const string FriendBattleTextureName = "ninkai_icon_grade_training_grounds";
	private const string TutorialBattleTextureName = "ninkai_icon_grade_practice";
}
