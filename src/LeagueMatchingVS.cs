/*
 * Drives the versus screen. Initialize starts the local player's intro. The Player phase then
 * waits until both LeagueMatchingVSPlayer instances finish, so SetOtherPlayer must be called or
 * this phase never ends. Ready holds until the caller invokes PlayVs, which plays the VS tweens. A
 * one-second wait follows, then Finished. ChangeBattleWait rearranges the layout independently of
 * the phase.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueMatchingVS : MonoBehaviour {
	public UISprite bgSprite;
	public LeagueMatchingVSPlayer myPlayer;
	public LeagueMatchingVSPlayer otherPlayer;
	public Transform vsAnchor;
	public List<UITweener> vsTweens;
	private Phase phase = Phase.None;
	private bool isStartUp = false;
	/// <summary>
	/// Counts down only in the Wait phase and is reset to MaxWaitTime when Wait ends, so a later
	/// run waits the full second again.
	/// </summary>
	private float waitTime = MaxWaitTime;
	private bool isBattleWait = false;

	private const float MaxWaitTime = 1.0f;

	enum Phase{
		None,
		Initialize,
		Player,
		Ready,
		VS,
		Wait,
		Finished
	}
	
	void Awake(){}
	
	void Start(){
		StartUp();
	}
	
	bool StartUp(){
		if(isStartUp){
			return false;
		}

		DisableObject();

		isStartUp = true;
		
		return true;
		
	}
	
	/// <summary>
	/// The phase is set before NextPhase, which moves Initialize to Player at once; on reuse,
	/// StartUp returns false and the VS anchor is hidden again.
	/// </summary>
	public void Initialize(ExternalData.LeagueTeam leagueTeam){
		phase = Phase.Initialize;
		
		if(!StartUp()){
			DisableObject();
		}
		
		myPlayer.Initialize(leagueTeam);
		
		NextPhase();
	}

	public void SetOtherPlayer(ExternalData.LeagueTeam leagueTeam){
		otherPlayer.Initialize(leagueTeam);
	}

	/// <summary>
	/// Ignored unless the screen is in Ready, so early or repeated calls do nothing.
	/// </summary>
	public void PlayVs(){
		if(phase == Phase.Ready){
			NextPhase();
		}
	}

	/// <summary>
	/// Hides the background and the VS anchor and places the players at fixed spots: the local
	/// player at (40, -440) and the opponent at (-40, 440), keeping z.
	/// </summary>
	public void ChangeBattleWait(){
		isBattleWait = true;
		bgSprite.enabled = false;
		vsAnchor.gameObject.SetActive(false);
		Vector3 localPosition = myPlayer.transform.localPosition;
		localPosition.x = 40f;
		localPosition.y = -440f;
		myPlayer.transform.localPosition = localPosition;
		Vector3 otherLocalPosition = otherPlayer.transform.localPosition;
		otherLocalPosition.x = -40f;
		otherLocalPosition.y = 440f;
		otherPlayer.transform.localPosition = otherLocalPosition;
	}

	void Update(){
		UpdatePhase();
	}
	
	void OnDestroy(){}
	
	public bool IsReady(){
		return phase == Phase.Ready;
	}
	
	public bool IsFinished(){
		return phase == Phase.Finished;
	}
	
	public bool IsBattleWait(){
		return isBattleWait;
	}

	void NextPhase(){
		switch(phase){
		case Phase.None:
			break;
		case Phase.Initialize:
			phase = Phase.Player;
			break;
		case Phase.Player:
			phase = Phase.Ready;
			break;
		case Phase.Ready:
			PlayVsTweens();
			phase = Phase.VS;
			break;
		case Phase.VS:
			phase = Phase.Wait;
			break;
		case Phase.Wait:
			waitTime = MaxWaitTime;
			phase = Phase.Finished;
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
		case Phase.Player:
			UpdatePlayers();
			break;
		case Phase.Ready:
			break;
		case Phase.VS:
			UpdateVsTweens();
			break;
		case Phase.Wait:
			// Subtracts each frame's delta time; at about 60 fps (delta time near 0.0167) it takes
			// roughly 60 frames to drop below zero.
			if((waitTime -= Time.deltaTime) < 0.0f){
				NextPhase();
			}
			break;
		case Phase.Finished:
			break;
		}
	}
	
	void DisableObject(){
		vsAnchor.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Activates any hidden player anchor each frame and advances only when both players report
	/// Finished.
	/// </summary>
	void UpdatePlayers(){
		if(!myPlayer.anchor.gameObject.activeSelf){
			myPlayer.anchor.gameObject.SetActive(true);
		}
		if(!otherPlayer.anchor.gameObject.activeSelf){
			otherPlayer.anchor.gameObject.SetActive(true);
		}
		
		if(myPlayer.IsFinished() && otherPlayer.IsFinished()){
			NextPhase();
		}
	}
	
	void PlayVsTweens(){
		vsAnchor.gameObject.SetActive(true);
		foreach(UITweener tween in vsTweens){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}
	
	/// <summary>
	/// Advances once no VS tween is active and enabled; an empty list advances on the first frame.
	/// </summary>
	void UpdateVsTweens(){
		bool isPlayedFinished = true;
		foreach(UITweener tween in vsTweens){
			if(tween.isActiveAndEnabled){
				isPlayedFinished = false;
			}
		}
		if(isPlayedFinished){
			NextPhase();
		}
	}
}
