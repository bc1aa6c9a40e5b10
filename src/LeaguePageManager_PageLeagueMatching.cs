/*
 * Starts a league battle from the league matching page and handles leaving matching early.
 * SetupBattle shows the connection indicator and writes the selected league mission into the
 * shared ExternalData. It then loads each map's info in turn to collect one enemy set id per map,
 * and saves those ids with a new interrupted-battle record holding the host and guest teams.
 * Finally it detaches the multiplay callback and sync and loads the battle scene. StopMatching and
 * the two dialog helpers stop or report the search and send the player back to the league top
 * page, except that accepting the expand-search dialog starts a second matching round instead.
 */
using System.Collections;
using AssetBundleResource;
using ExitGames.Client.MultiplayCode;
using Net;
using UnityEngine;

public partial class LeaguePageManager
{
	public partial class PageLeagueMatching : PageBase
	{
		private enum RequestedAPI
		{
			None,
			Host,
			Guest,
		}

		IEnumerator SetupBattle()
		{
			cm.ConnectOpen(null);

			uint missionId = mpb.ed.selectedLeagueMissionId;
			MissionInfo missionInfo = mpb.ed.GetMissionInfo(missionId);
			mpb.ed.SetMissionPlayMode(ExternalData.MissionPlayMode.League);
			mpb.ed.battleMode = GameConfig.BattleMode.League;
			mpb.ed.missionId = missionId;
			mpb.ed.subMissionAchievementInfo = new ExternalData.SubMissionAchievementInfo(missionInfo.subMission);
			mpb.ed.userInfo.ResetCurrentTeamLuck();

			// 敵編成をセット
			int mapCount = missionInfo.mapList.Count;
			var enemySetIds = new uint[mapCount];
			for (int i = 0; i < mapCount; ++i)
			{
				bool wait = true;
				uint mapId = missionInfo.mapList[i];
				// Copied per iteration so the callback writes the slot for this map; the wait flag
				// holds the loop until that callback has run.
				int _index = i;
				yield return mpb.StartCoroutine(ABRManager.instance.LoadMapInfo(mapId, (MapInfo mi) =>
				   {
					   var temp = mi;
					   enemySetIds[_index] = (uint)temp.enemySetList[0].enemySetId;  // リーグはウェーブが1つしかないので、[0]のみ
					   wait = false;
				   }));

				while (wait)
				{
					yield return null;
				}
			}
			mpb.ed.userInfo.enemySets = enemySetIds;
			mpb.ed.userInfo.Save();

			BattleInterruptedData interruptedData = BattleInterruptedData.Load();
			interruptedData.useInterruption = false;
			// The host team goes in as the starting units and the guest team as the starting
			// enemies.
			interruptedData.startUnits = mpb.ed.GetLeagueHostTeam().teamCharacters;
			interruptedData.startEnemies = mpb.ed.GetLeagueGuestTeam().teamCharacters;
			interruptedData.map.missionId = missionId;
			interruptedData.version = SingleObject<ProjectManager>.instance.versionInfo.Version;
			interruptedData.Save();

			cm.ConnectClose();
			mm.SetUpdateCallback(null);
			mm.ClearSync();
			mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
		}

		public void StopMatching()
		{
			// While the team is still initializing nothing is torn down and the page stays where
			// it is.
			if (cm.IsMatchingTeamInitializing())
			{
				return;
			}

			mm.SetUpdateCallback(null);
			mm.ConnectStop();
			mm.isFailed = true;

			cm.CloseLeagueMatching();

			mpb.sm.TransitTo(TransitMode.League_Top);
		}

		private void OpenConnectOutDialog()
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG,
														   SingleObject<ExternalData>.instance.getSEVolume,
														   false);

			cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.LeagueConnectOut, (closeDialog) =>
										{
											// 退室処理
											mpb.nm.RtPvP2Matching(
												mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId, NetworkManager.RtPvP2MatchingStatus.Failed, (res) =>
												{
													// Only an OK response closes the dialog and leaves;
													// otherwise the dialog stays open.
													if (NetworkManager.IsLeagueResponseOk(res.status_code))
													{
														closeDialog();
														mpb.sm.TransitTo(TransitMode.League_Top);
													}
												}
											);
										}
			);
		}

		private void OpenExpandSearchDialog(bool _isPlayS10Battle)
		{
			SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_MATCHING_NG,
														   SingleObject<ExternalData>.instance.getSEVolume,
														   false);


			mpb.sm.TransitTo(TransitMode.League_Top);

			CommonManager.CommonDialogType type = _isPlayS10Battle ? CommonManager.CommonDialogType.LeagueExpandSearchS10CpuBattle : CommonManager.CommonDialogType.LeagueExpandSearch;

			cm.OpenCommonDialog(
					type,
					(closeDialogYes) =>
					{
						closeDialogYes();

						if (_isPlayS10Battle) { mpb.um.forceCPUBattle = true; }

						mpb.um.SetMatching2ndTime();
						mpb.leaguePageManager.ToMatching2ndTime();
					},
					(closeDialogNo) =>
					{
						// Declining reports SearchCancel and, only on an OK response, resets to
						// first-time matching before closing the dialog.
						mpb.nm.RtPvP2Matching(
							mpb.ed.selectedCycleId, mpb.ed.selectedSeasonId,
							NetworkManager.RtPvP2MatchingStatus.SearchCancel,
							(res) =>
							{
								if (NetworkManager.IsLeagueResponseOk(res.status_code))
								{
									mpb.um.SetMatching1stTime();
									closeDialogNo();
								}
							}
						);
					}
			);
		}
	}
}
