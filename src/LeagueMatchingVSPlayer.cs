/*
 * Shows one player's name, league icon, league and title texts, and a CPU marker, then plays the
 * tweens under its anchor. Initialize fills the fields and moves to Update. Each frame, Update
 * checks the tweens and moves to Finished once none is active and enabled. LeagueMatchingVS polls
 * IsFinished to know when both players are done.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueMatchingVSPlayer : MonoBehaviour {
	public GameObject leagueIconPrefab;
	public Transform leagueIconAnchor;
	public UILabel playerNameLabel;
	public UILabel leagueLabel;
	public UILabel titleLabel;
	public GameObject cpuTexture;
	public Transform anchor;
	public List<UITweener> tweens;
	private Phase phase = Phase.None;
	private LeagueLeagueIcon leagueIcon;
	/// <summary>
	/// Sprite depth given to the league icon created in Awake.
	/// </summary>
	private const int leagueIconSpriteDepth = 195;

	public enum Phase{
		None,
		Initialize,
		Update,
		Finished
	}

	public Phase getPhase{
		get{ return phase; }
	}

	public ExternalData ed{
		get{
			return (SingleObject<ExternalData>.instance);
		}
	}

	void Awake(){
		leagueIcon = ResourceManager.CreateObject<LeagueLeagueIcon>( leagueIconPrefab, leagueIconAnchor );
		leagueIcon.SetDepth( leagueIconSpriteDepth );
	}
	
	void Start(){
		DisableObject();
	}

	public void Initialize(ExternalData.LeagueTeam leagueTeam){
		phase = Phase.Initialize;

		// The anchor is hidden here; PlayTweens, reached through NextPhase in this same call,
		// shows it again.
		DisableObject();
		
		playerNameLabel.text = leagueTeam.playerName;
		leagueIcon.SetLeagueIcon(leagueTeam.seasonId, ed.GetLeagueId(leagueTeam.titleId));
		leagueLabel.text = ed.GetLeagueLeagueText(leagueTeam.titleId);
		titleLabel.text = ed.GetLeagueTitleText(leagueTeam.titleId);
		// The CPU marker shows when either CPU check matches the player id.
		cpuTexture.SetActive(ed.isCpuPlayer(leagueTeam.playerID, true) || ed.isS10CPUPlayer(leagueTeam.playerID));

		NextPhase();
	}

	void Update(){
		UpdatePhase();
	}
	
	public bool IsFinished(){
		return phase == Phase.Finished;
	}
	
	void NextPhase(){
		switch(phase){
		case Phase.None:
			break;
		case Phase.Initialize:
			PlayTweens();
			phase = Phase.Update;
			break;
		case Phase.Update:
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
		case Phase.Update:
			UpdateTweens();
			break;
		case Phase.Finished:
			break;
		}
	}
	
	void DisableObject(){
		anchor.gameObject.SetActive(false);
	}

	void PlayTweens(){
		anchor.gameObject.SetActive(true);
		// With a null list nothing plays, and UpdateTweens finishes on the first frame.
		if(tweens != null){
			foreach(UITweener tween in tweens){
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}
	}
	
	void UpdateTweens(){
		bool isPlayedFinished = true;
		if(tweens != null){
			foreach(UITweener tween in tweens){
				if(tween.isActiveAndEnabled){
					isPlayedFinished = false;
				}
			}
		}
		if(isPlayedFinished){
			NextPhase();
		}
	}
}
