/*
 * Runs the friend-battle room page where a host and a guest meet and start a league-rule practice
 * battle. Start clears isInitialized so the next Update while the page is on runs Initialize, and
 * from then on Update polls UpdateMatching each frame until a disconnect is seen. UpdateMatching
 * follows the room: it resets the opponent view and picks a leave dialog when alone, shows the
 * host's room password, shows the opponent once present, and reads sync keys to enable the host's
 * start button or start the guest. Each side then runs StartMyMatching, waits for its own matching
 * to finish, calls its server start API and sends its ready key. Once matched, StartOtherMatching
 * plays the effect, StartBattle checks the timeout and room size, and SetupBattle waits for the
 * ready key, writes battle data, shares the start time and loads the battle scene. Failures go
 * through OpenConnectOutDialog, which stops multiplay and returns to the friend-battle select
 * page.
 */
using UnityEngine;

using System.Collections;

using ExitGames.Client.MultiplayCode;
using Net;
public partial class LeaguePageManager
{
	/// <summary>
	/// Inspector-set references for this page. Clearing the password label matters because the
	/// host's UpdateMatching only fetches and shows the room password while that label is empty.
	/// </summary>
	[System.Serializable]
	public class DataPageLeagueMatchingFriendBattle
	{
		public UISprite maskBg;
		public UISprite startButtonSprite;
		public UITexture startButtonText;
		public BoxCollider startButtonCollider;
		public Transform myPlayerItemAnchor;
		public Transform otherPlayerItemAnchor;
		public GameObject kickButton;
		public UILabel passLabel;
		public GameObject friendListItemPrefab;

		public GameObject passwordObject;
		public GameObject AttentionLabel;
		public GameObject waitingStartObject;

		public void ResetPasswordLabel()
		{
			passLabel.text = string.Empty;
		}
	}

	[System.Serializable]
	public class PageLeagueMatchingFriendBattle : PageBase
	{
		bool isInitialized = false;
		/// <summary>
		/// Set when CheckConnectMulti fails; Update then stops calling UpdateMatching until
		/// Initialize runs again.
		/// </summary>
		bool isDisconnect = false;
		/// <summary>
		/// Last room id written to userInfo, so userInfo is saved only when the id changes.
		/// </summary>
		string preRoomId = string.Empty;
		
		/// <summary>
		/// Keeps StartOtherMatching to a single run; StartBattle clears it when it opens a leave
		/// dialog.
		/// </summary>
		bool isOnOpponentEffect = false;
		float matchingTime = 0;
		/// <summary>
		/// Reset by StartOtherMatching and grown by StartBattle, which compares it with the
		/// multiplay manager's post-matching timeout.
		/// </summary>
		float matchedTime = 0;

		FriendListItem myTeamItem;
		FriendListItem otherTeamItem;

		DataPageLeagueMatchingFriendBattle dataPageLeagueMatchingFriendBattle
		{
			get { return lgpm.dataPageLeagueMatchingFriendBattle; }
		}

		MultiplayManager mm { get { return SingleObject<MultiplayManager>.instance; } }

		public PageLeagueMatchingFriendBattle(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start()
		{
			base.Start();
			isInitialized = false;
		}

		public override void End()
		{
			base.End();
			// Turns off the footer collider that StartMyMatching turned on.
			cm.pageManager.dataPageCommon.FooterColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			if(isOn == false)
			{
				return;
			}

			if(isInitialized == false)
			{
				Initialize();
			}

			if(isInitialized && isDisconnect == false)
			{
				if(SingleObject<TutorialManager>.isInstance && SingleObject<TutorialManager>.instance.IsOpenDescriptionPage())
				{
					SingleObject<TutorialManager>.instance.tpm.OnClickDescriptionEvent();
				}
				UpdateMatching();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.League_MatchingFriendBattle || transitMode == TransitMode.League_TeamDetailFriendBattle;
		}

		void Initialize()
		{
			isInitialized = true;
			isDisconnect = false;

			isOnOpponentEffect = false;
			matchingTime = 0f;
			matchedTime = 0f;

			preRoomId = mpb.ed.userInfo.friendBattleRoomId;

			mpb.ed.friendListType = ExternalData.FriendListType.LeagueFriendBattleMatcing;

			// List items are created once and reused across openings; only their visibility and
			// content are reset.
			if(myTeamItem == null)
			{
				myTeamItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueMatchingFriendBattle.friendListItemPrefab, dataPageLeagueMatchingFriendBattle.myPlayerItemAnchor);
			}
			if(otherTeamItem == null)
			{
				otherTeamItem = ResourceManager.CreateObject<FriendListItem>(dataPageLeagueMatchingFriendBattle.friendListItemPrefab, dataPageLeagueMatchingFriendBattle.otherPlayerItemAnchor);
			}
			myTeamItem.gameObject.SetActive(true);
			otherTeamItem.gameObject.SetActive(false);
			SetTeamItem(myTeamItem, mpb.ed.myLeagueTeam);

			dataPageLeagueMatchingFriendBattle.kickButton.SetActive(false);
			SetStartButtonState(false);

			ChangeInfoByReadyBattleAndWaiting(false);

			SetWaitingStartObject();

			SetPassWordObject();

			if( mpb.um.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Guest )
			{
				mpb.sm.ClearBackKeyCallback();
			}
		}

		void UpdateMatching()
		{
			// A failed connection check stops further polling for this opening; the lambda given
			// here leads back to the select page.
			if(mpb.um.CheckConnectMulti(() => mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle), false) == false)
			{
				isDisconnect = true;
				return;
			}

			if(mm.isFailed)
			{
				return;
			}

			if(mpb.um.isInRoom == false && mm.PlayerCountInRoom <= 1)
			{
				// An active opponent item here means the opponent has gone since the last frame,
				// so the view is reset once.
				if(otherTeamItem.gameObject.activeSelf)
				{
					otherTeamItem.gameObject.SetActive(false);
					dataPageLeagueMatchingFriendBattle.kickButton.SetActive(false);
					SetStartButtonState(false);
					ChangeInfoByReadyBattleAndWaiting(false);
					SetWaitingStartObject();
					matchingTime = 0f;

					if(mm.IsHost == false)
					{
						CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut;
						// Guest only. None picks the opponent-left dialog while a room still
						// exists and the default connect-out dialog otherwise. MySelf opens
						// nothing, Deleted picks opponent-left, and Kicked picks the disconnected
						// dialog and clears the entered room id. Any other cause keeps
						// connect-out.
						switch(mm.LastLeaveCause)
						{
							case MultiplayClient.LeaveCause.None:
								if(mm.CurrentRoom != null)
								{
									dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom;
								}
								break;
							case MultiplayClient.LeaveCause.MySelf:
								return;
							case MultiplayClient.LeaveCause.Deleted:
								dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom;
								break;
							case MultiplayClient.LeaveCause.Kicked:
								dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleDisconnectedFromOpponent;
								mpb.ed.friendBattleInputId = string.Empty;
								break;
						}
						OpenConnectOutDialog(dialogType);
					}
				}
				else
				{
					matchingTime += Time.deltaTime;
					switch(mm.CurrentPlayerState)
					{
						case MultiplayPlayer.ActionStateCode.Entered:
							// Runs once per empty label: the host closes the connection indicator,
							// shows the display password, and saves userInfo only if the room id
							// differs from preRoomId.
							if(mm.IsHost && dataPageLeagueMatchingFriendBattle.passLabel.text == string.Empty)
							{
								cm.ConnectClose();

								mpb.ed.friendBattleDisplayRoomId = mpb.um.GetDisplayPW();
								dataPageLeagueMatchingFriendBattle.passLabel.text = mpb.ed.friendBattleDisplayRoomId;
								if(preRoomId != mpb.ed.userInfo.friendBattleRoomId)
								{
									mpb.ed.userInfo.Save();
									preRoomId = mpb.ed.userInfo.friendBattleRoomId;
								}
							}
							return;
					}
					return;
				}
				return;
			}
			else
			{
				// Shown only on the first frame the opponent is present and their team data has
				// arrived; only the host gets the kick button.
				if(mpb.um.isInRoom && otherTeamItem.gameObject.activeSelf == false && mpb.ed.otherLeagueTeam != null)
				{
					otherTeamItem.gameObject.SetActive(true);
					SetTeamItem(otherTeamItem, mpb.ed.otherLeagueTeam);
					dataPageLeagueMatchingFriendBattle.kickButton.SetActive(mm.IsHost);
					ChangeInfoByReadyBattleAndWaiting(true);
				}
			}

			// Compares enum positions, so any state declared at or after Connected passes; the
			// lobby name must also contain "_FB".
			if((int)mm.CurrentPlayerState >= (int)MultiplayPlayer.ActionStateCode.Connected && mm.Client.CurrentLobby.Name.IndexOf("_FB") >= 0)
			{
				if(mpb.ed.isMatched == false)
				{
					// Before matching, the host enables its start button on "Rph". The guest
					// starts on "Rpg", the key the host's SendBattleReady requests, first leaving
					// the team detail view if it is open.
					switch(mm.LocalPlayer.SyncKey)
					{
						case "Rph":
						if(mm.IsHost)
						{
							SetStartButtonState(true);
						}
						break;
						case "Rpg":
						if(mm.IsHost == false)
						{
							if(lgpm.transitMode == TransitMode.League_TeamDetailFriendBattle)
							{
								mpb.sm.TransitTo(TransitMode.League_MatchingFriendBattle);
							}
						
							mpb.StartCoroutine(StartGuestMatchingCoroutine());
						}
						break;
					}
				}
				else if(isOnOpponentEffect == false && cm.IsMatchingMyTeamFinished())
				{
					// Once this side is matched and its own matching display has finished, the
					// opponent effect starts, and only once.
					StartOtherMatching();
				}
			}
		}

		public void OcClickStartButton()
		{
			dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(false);

			mpb.StartCoroutine(OcClickStartButtonCoroutin());
		}
		

		public IEnumerator OcClickStartButtonCoroutin()
		{
			// isMatched is set by StartMyMatching, so a second run stops here.
			if(mpb.ed.isMatched)
			{
				yield break;
			}

			//同時にタッチされないようにウェイト
			yield return new WaitForSeconds(0.1f);

			StartMyMatching();

			while(cm.IsMatchingMyTeamFinished() == false)
			{
				yield return null;
			}

			// No opponent team after our own matching means the opponent has left.
			if(mpb.ed.otherLeagueTeam == null)
			{
				OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom);
				yield break;
			}
			// The host reports the start with the opponent's player id and the stored hash. An OK
			// response sends ready, and the second callback clears and saves the hash.
			mpb.nm.RtPvP2PracticeStartHost(mpb.ed.selectedCycleId, mpb.ed.otherLeagueTeam.playerID, mpb.ed.userInfo.hash, (res) =>
			{
				if(NetworkManager.IsLeagueResponseOk(res.status_code))
				{
					SendBattleReady();
				}
			}, () =>
			{
				mpb.ed.userInfo.hash = string.Empty;
				mpb.ed.userInfo.Save();
			});
		}

		public IEnumerator StartGuestMatchingCoroutine()
		{
			if(mpb.ed.isMatched)
			{
				yield break;
			}

			StartMyMatching();

			while(cm.IsMatchingMyTeamFinished() == false)
			{
				yield return null;
			}

			mpb.nm.RtPvP2PracticeStartGuest(mpb.ed.selectedCycleId, (res) =>
			{
				if(NetworkManager.IsLeagueResponseOk(res.status_code))
				{
					SendBattleReady();
				}
			});
		}

		/// <summary>
		/// Setting isMatched blocks both start coroutines from running again and moves
		/// UpdateMatching from reading sync keys to waiting for the opponent effect.
		/// </summary>
		public void StartMyMatching()
		{
			dataPageLeagueMatchingFriendBattle.maskBg.enabled = true;
			cm.pageManager.dataPageCommon.FooterColliderEnable(true);
			cm.OpenLeagueMatching();
			mpb.ed.isMatched = true;
		}

		void StartOtherMatching()
		{
			isOnOpponentEffect = true;
			matchedTime = 0f;
			// The on-demand step runs before the matching effect, which is given StartBattle as
			// its callback.
			mm.StandbyToBattle();

			OnDemandManager.OnDemand(
				OnDemandManager.OnDemandType.ToLeagueMatching,
				() =>
				{
					cm.StartLeagueMatchingEffect(StartBattle);
				}
			);
		}

		void SendBattleReady()
		{
			if(mm.PlayerCountInRoom <= 1)
			{
				OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleOpponentLeftFromRoom);
				return;
			}

			mpb.ed.opponentPlayerData = mpb.ed.GetOpponentPlayerData();
			if(mm.IsHost)
			{
				// The host requests "Rpg", which starts the guest; the guest requests "Rpr", one
				// of the keys SetupBattle waits for.
				SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpg", MultiplayPlayer.ActionStateCode.RoomJoinNg);
			}
			else
			{
				SingleObject<MultiplayManager>.instance.Client.SetRequestSyncSingle("Rpr", MultiplayPlayer.ActionStateCode.RoomJoinNg);
			}
		}

		/// <summary>
		/// The timeout check comes first, so once matchedTime reaches LeagueTimeoutAfterMatchingSec
		/// the connect-out dialog wins even if the opponent has also left.
		/// </summary>
		void StartBattle()
		{
			CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.None;
			matchedTime += Time.deltaTime;
			if(matchedTime >= mm.LeagueTimeoutAfterMatchingSec)
			{
				dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut;
			}
			else if(mm.PlayerCountInRoom <= 1)
			{
				dialogType = CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom;
			}
			if(dialogType != CommonManager.ConfirmDialogType.None)
			{
				isOnOpponentEffect = false;
				OpenConnectOutDialog(dialogType);
				return;
			}

			mpb.ed.lastFriendBattleRoomName = mm.CurrentRoom.Name;
			mpb.StartCoroutine(SetupBattle());
		}

		IEnumerator SetupBattle()
		{
			cm.ConnectOpen(null);
		
			yield return null;
		
			// Waits each frame for the local sync key to become "Rpr" or "Bst", and gives up with
			// a leave dialog as soon as the room holds one player or fewer.
			while(mm.LocalPlayer.SyncKey != "Rpr" && mm.LocalPlayer.SyncKey != "Bst")
			{
				if(mm.PlayerCountInRoom <= 1)
				{
					OpenConnectOutDialog(CommonManager.ConfirmDialogType.LeagueFriendBattleResultOpponentLeftFromRoom);
					yield break;
				}
		
				yield return null;
			}
		
			uint missionId = mpb.ed.selectedLeagueMissionId;
			MissionInfo missionInfo = mpb.ed.GetMissionInfo(missionId);
			mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.FriendBattle);
			mpb.ed.battleMode = GameConfig.BattleMode.League;
			mpb.ed.missionId = missionId;
			mpb.ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);
			mpb.ed.userInfo.ResetCurrentTeamLuck();
		
			// 敵編成をセット
			int mapCount = missionInfo.mapList.Count;
			var enemySetIds = new uint[mapCount];
			for(int i=0; i<mapCount; ++i)
			{
				bool wait = true;

				uint mapId = missionInfo.mapList[i];
				int _index = i;
				yield return mpb.StartCoroutine(AssetBundleResource.ABRManager.instance.LoadMapInfo(mapId, (MapInfo mi) =>
																									{
																										var temp = mi;
																										enemySetIds[_index] = (uint)temp.enemySetList[0].enemySetId; // リーグはウェーブが1つしかないので、[0]のみ
																										wait = false;
																									}));

				while(wait) { yield return null; }
			}
			mpb.ed.userInfo.enemySets = enemySetIds;
			mpb.ed.userInfo.Save();

			BattleInterruptedData interruptedData = BattleInterruptedData.Load();
			interruptedData.useInterruption = false;
			interruptedData.startUnits = mpb.ed.GetLeagueHostTeam().teamCharacters;
			interruptedData.startEnemies = mpb.ed.GetLeagueGuestTeam().teamCharacters;
			interruptedData.map.missionId = missionId;
			interruptedData.version = SingleObject<ProjectManager>.instance.versionInfo.Version;
			interruptedData.Save();
		
			cm.ConnectClose();
		
			// The host sends the start time and the guest waits until it has arrived before either
			// loads the battle scene.
			if(mm.IsHost == false)
			{
				while(mpb.um.isReceiveTokkouStartTime == false) { yield return null; }
			}
			else
			{
				mpb.um.SendTokkouStartTime();
			}
			
			mm.SetUpdateCallback(null);
			mm.ClearSync();
			mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
		}

		public void StopMatching()
		{
			if(cm.IsMatchingTeamInitializing())
			{
				return;
			}

			mm.SetUpdateCallback(null);
			mm.ConnectStop();
			mm.isFailed = true;

			cm.CloseLeagueMatching();

			mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle);
		}

		void OpenConnectOutDialog(CommonManager.ConfirmDialogType dialogType = CommonManager.ConfirmDialogType.LeagueConnectOut)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG,
														   SingleObject<ExternalData>.instance.getSEVolume,
														   false);

			// The indicator is closed only if open; setting isFailed makes UpdateMatching return
			// early from then on.
			if(mpb.sm.isConnectOpen)
			{
				cm.ConnectClose();
			}

			mm.SetUpdateCallback(null);
			mm.ConnectStop();
			mm.isFailed = true;

			cm.OpenConfirmDialog(dialogType, (closeDialog) =>
												{
													closeDialog();
													// The matching overlay and mask exist only after
													// StartMyMatching, so they are cleared only when
													// isMatched is set.
													if(mpb.ed.isMatched)
													{
														cm.CloseLeagueMatching();

														dataPageLeagueMatchingFriendBattle.maskBg.enabled = false;
													}
														
													mpb.sm.TransitTo(TransitMode.League_SelectFriendBattle);

												});
		}

		/// <summary>
		/// The host always sees the button: enabled is white with its collider on, disabled is gray
		/// with the collider off. Any other mode hides it.
		/// </summary>
		void SetStartButtonState(bool isEnable)
		{
			if(mpb.um.friendBattleMatchingMode == UIManager.FrienfBattleMatchingMode.Host)
			{
				dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(true);
				Color color = isEnable ? Color.white : Color.gray;
				dataPageLeagueMatchingFriendBattle.startButtonSprite.color = color;
				dataPageLeagueMatchingFriendBattle.startButtonText.color = color;
				dataPageLeagueMatchingFriendBattle.startButtonCollider.enabled = isEnable;
			}
			else
			{
				dataPageLeagueMatchingFriendBattle.startButtonSprite.gameObject.SetActive(false);
			}
		}

		void SetTeamItem(FriendListItem teamItem, ExternalData.LeagueTeam teamData)
		{
			// Reads teamCharacters[0], so the team needs at least one character.
			var friend = new Net.FriendData(teamData.playerName, teamData.teamCharacters[0]);
			friend.player_id = teamData.playerID;
			friend.player_rank = teamData.playerRank;
			friend.rtpvp2_title_id = teamData.titleId;
			friend.rtpvp2_frame_id = teamData.frameId;
			friend.charas = new Net.CharaData[6];
			// Copies up to six characters; for example, a four-character team fills slots 0 to 3
			// and leaves 4 and 5 null, and null entries stay null.
			for(int i=0; i<6; ++i)
			{
				if(i < teamData.teamCharacters.Length && teamData.teamCharacters[i] != null)
				{
					friend.charas[i] = teamData.teamCharacters[i];
				}
			}
			teamItem.SetFriendState(friend, new Unit[]{});
		}

		void ChangeInfoByReadyBattleAndWaiting(bool _exist2Players)
		{
			switch (mpb.um.friendBattleMatchingMode)
			{
				case UIManager.FrienfBattleMatchingMode.Host:
					dataPageLeagueMatchingFriendBattle.AttentionLabel.SetActive(true);
					break;
				default:
					dataPageLeagueMatchingFriendBattle.AttentionLabel.SetActive(false);
					break;
			}
		}

		void SetPassWordObject()
		{
			switch (mpb.um.friendBattleMatchingMode)
			{
				case UIManager.FrienfBattleMatchingMode.Host:
					dataPageLeagueMatchingFriendBattle.passwordObject.SetActive(true);
					break;
				default:
					dataPageLeagueMatchingFriendBattle.passwordObject.SetActive(false);
					break;
			}

		}
		/// <summary>
		/// The waiting-for-start object is shown only to the guest.
		/// </summary>
		void SetWaitingStartObject()
		{
			switch (mpb.um.friendBattleMatchingMode)
			{
				case UIManager.FrienfBattleMatchingMode.Guest:
					dataPageLeagueMatchingFriendBattle.waitingStartObject.SetActive(true);
					break;
				default:
					dataPageLeagueMatchingFriendBattle.waitingStartObject.SetActive(false);
					break;
			}
		}

	}
}
