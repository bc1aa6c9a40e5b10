using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Net;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Category = GameConfig.StageCategory;
using Item = GameConfig.PresentItemType;
using State = GameConfig.MT_ConnectSkillStateType;
using Limited = GameConfig.MT_ConnectSkillLimitedType;

namespace Game.Tests
{
	// The master data the boot loads into ExternalData, and the first commit's data rules that rest on it.
	// Rule tests set the state they need themselves, so edits of the shipped data don't break them.
	public class DataTests : GameTest
	{
		// Units made here (id, attribute, types: 1 Leaf, 2 Mist, 3 Sand, 4 Rogue).
		static readonly Dictionary<uint, Unit> units = new[] { U(1001, 3, 1), U(1002, 2, 2), U(1003, 1, 1, 4), U(1004, 4, 1), U(1005, 5, 3), U(1006, 3, 1), U(1007, 2, 4, 1) }.ToDictionary(u => u.id);

		static Unit U(uint id, int attr, params uint[] types)
		{
			return new Unit { id = id, attr = attr, charaTypes = types };
		}

		static ConnectSkill Connect(State state, string ids, Limited limited)
		{
			return new ConnectSkill { id = 1, stateType = (int)state, stateParamId = ids, limited = (int)limited };
		}

		static BoxData Gift(Item type, uint num, uint id = 0)
		{
			return new BoxData { type = (uint)type, num = num, id = id, chara_id = id, g_ticket_id = id };
		}

		static JToken Shipped(string path)
		{
			return JToken.Parse(File.ReadAllText(Path.Combine(GameServer.DataDir, "dl", path)));
		}

		static TextAsset Asset(string name, string json)
		{
			TextAsset asset = new TextAsset(json);
			asset.name = name;
			return asset;
		}

		uint[] Match(ConnectSkill skill, params uint[] unitIds)
		{
			return ed.ConnectSkillMatch(skill, unitIds.Select(id => units[id]).ToArray()).Select(u => u.id).ToArray();
		}

		void Box(IEnumerable<BoxData> gifts)
		{
			ed.userInfo.boxListData = new BoxListData { u_box = gifts.Select((g, i) => { g.box_no = (ulong)i + 1; return g; }).ToDictionary(g => g.box_no.ToString()) };
		}

		// A box message as the game words it for an item kind.
		string Said(string key, Item type, uint id = 0)
		{
			return string.Format(ed.GetLanguageData(key), ed.GetItemLanguage((uint)type, id));
		}

		void OpenTower(int stageId)
		{
			ed.SetMasterData(Asset("stageopen", "{\"stages\":[],\"towers\":[{\"mission_stage_id\":" + stageId + ",\"op_date\":\"2000-01-01T00:00:00\",\"ed_date\":\"2999-01-01T00:00:00\"}]}"));
		}

		[Fact]
		public void BootLoadsTheMasterDataAsTheScreensReadIt()
		{
			BootToHome();
			// Expected as the shipped files give them: a unit the player holds, its skill and type, the first story stage.
			JToken text = Shipped("language/language_en.json")["text"], stages = Shipped("stagedata/stagedata.json")["stages"], missions = Shipped("missiondata/missiondatalist.json");
			Func<JToken, string> T = key => (string)text[(string)key];
			uint id = ed.userCharas.Values.First().chara_id;
			JToken u = Shipped("unitdata/unitlist.json").First(t => (uint)t["id"] == id);
			JToken skill = Shipped("skilldata/skilllist.json").First(t => (uint)t["id"] == (uint)u["skillId"]);
			JToken type = Shipped("unitdata/unittypelist.json").First(t => (uint)t["id"] == (uint)u["charaTypes"][0]);

			Unit unit = ed.GetUnit(id);
			Assert.Equal(new[] { T(u["langId"]), T(u["langId2"]) }, new[] { ed.GetUnitNameLanguageData(id), ed.GetUnitCodeNameLanguageData(id) });
			Assert.Equal(new[] { (int)u["hp"], (int)u["attack"], (int)u["speed"], (int)u["cost"] }, new[] { unit.GetHp(1), unit.GetAtk(1), unit.speed, unit.cost });
			// A skill's text is its language entry filled with its script's values ("Attack:120%&AtkDown:20%,2": 120%, 20%, 2).
			object[] values = ((string)skill["script"]).Split('&').SelectMany(c => c.Substring(c.IndexOf(':') + 1).Split(',')).ToArray();
			Assert.Equal(string.Format(T(skill["langInfoID"]), values), ed.GetSkillInfoText(unit.skillId));
			Assert.Equal(T(type["langId"]), ed.GetLanguageData(ed.unitTypeList.Find(t => t.id == unit.charaTypes[0]).langId));

			JToken first = stages.First(s => (int)s["category"] == (int)Category.Story), last = stages.Last(s => s["missionList"].HasValues);
			StageData stage = ed.GetStageData(Category.Story, (int)first["id"]);
			Assert.Equal(T(first["langStageNameId"]), ed.GetLanguageData(stage.langStageNameId));
			Assert.Equal(first["missionList"].Select(m => T(missions.First(x => (uint)x["missionId"] == (uint)m)["langMissionTitleId"])),
				stage.missionList.Select(m => ed.GetLanguageData(ed.GetMissionInfo(m).langMissionTitleId)));
			Assert.Equal((int)last["id"], ed.GetCacheStageData((uint)last["missionList"].Last()).id);
			Assert.Equal("no_such_key", ed.GetLanguageData("no_such_key"));
		}

		[Fact]
		public void IsExistTokkouMatchesEachCategoryAgainstItsOpenTarget()
		{
			BootToHome();
			DateTime now = TimeUtility.GetNow();
			// Open now: arena 7, league cycle 1 in its prelim (season 11), the tower on stage 5, and the event stages (no periods).
			OpenTower(5);
			ed.SetLeagueMaster(new LeagueMaster { cycles = { new RTPvPChampCycleData { cycleId = 1, seasonId_p = 11 } } });
			ed.schedule = new Schedule
			{
				pvp = { new PvPData { pvp_id = 7, op_date = now.AddDays(-1), ed_date = now.AddDays(1) } },
				league = { new RtPvP2OpenData { rtpvp2_id = 1, op_date_p = now.AddDays(-1), ed_date_p = now.AddDays(1), op_date_f = now.AddDays(2), ed_date_f = now.AddDays(3) } },
			};
			int eventStage = ed.GetStageDatas(Category.Event)[0].id;
			// Bonuses for the event stage, every story stage, that arena, season and tower; the story hard one has ended.
			var bonuses = new[] { (Category.Event, eventStage), (Category.Story, 0), (Category.Arena, 7), (Category.RTPvPChamp, 11), (Category.SRoad, 5), (Category.StoryHard, 0) };
			ed.SetMasterData(Asset("specialattackdata", "[" + string.Join(",", bonuses.Select((b, i) => "{\"specialId\":" + (i + 1) + ",\"category\":" + (int)b.Item1 + ",\"targetId\":" + b.Item2 + ",\"specialAttackInputParamList\":[{\"charaId\":1003}]}")) + "]"));
			for (int i = 1; i <= bonuses.Length; i++)
			{
				ed.schedule.tokkou.Add(new TokkouCharaData { special_id = i, op_date = now.AddDays(-2), ed_date = i == bonuses.Length ? now.AddDays(-1) : now.AddDays(1) });
			}

			ed.stageId = eventStage;
			Assert.Equal(new[] { true, true, true, true, true, false, false, false },
				new[] { Category.Event, Category.Story, Category.Arena, Category.RTPvPChamp, Category.SRoad, Category.StoryHard, Category.Trial, Category.League }.Select(c => ed.IsExistTokkou(c)));
			Assert.True(ed.IsExistTokkou(Category.Event));
			// The cached match answers until it is dropped: then the event bonus and the moved tower's no longer hold.
			ed.stageId = 0;
			OpenTower(6);
			Assert.True(ed.IsExistTokkou(Category.Event));
			ed.DeleteCacheExistTokkou();
			Assert.False(ed.IsExistTokkou(Category.Event));
			Assert.True(ed.IsExistTokkou(Category.Story));
			Assert.False(ed.IsExistTokkou(Category.SRoad));
		}

		[Fact]
		public void ConnectSkillMatchInMatchEitherAndOtherThanModes()
		{
			ConnectSkill leafAlly = Connect(State.Affiliation, "1", Limited.either), fireAndWind = Connect(State.Attribte, "1,3", Limited.match), noLight = Connect(State.Attribte, "4", Limited.OtherThan);
			Assert.Equal(new uint[] { 1001 }, Match(leafAlly, 1002, 1001));
			Assert.Empty(Match(leafAlly, 1002, 1005));
			Assert.Equal(new uint[] { 1003, 1001 }, Match(fireAndWind, 1003, 1001));
			Assert.Empty(Match(fireAndWind, 1001, 1006));
			Assert.Empty(Match(fireAndWind, 1003, 1002));
			Assert.Empty(Match(fireAndWind, 1003));
			// Two units that meet the same two of three conditions are no matching pair; an unknown skill matches none.
			Assert.Empty(Match(Connect(State.Affiliation, "1,3,4", Limited.match), 1003, 1007));
			Assert.Empty(ed.ConnectSkillMatch(99u, new[] { new CharaData { chara_id = 1001 }, new CharaData { chara_id = 1002 } }));
			Assert.Equal(new uint[] { 1001, 1002 }, Match(noLight, 1001, 1002));
			Assert.Empty(Match(noLight, 1001, 1004));

			ConnectSkill noWaterNorLight = Connect(State.Attribte, "2,4", Limited.OtherThan);
			Assert.Empty(Match(noWaterNorLight, 1001, 1002));
			Assert.Empty(Match(noWaterNorLight, 1004, 1001));
			Assert.Equal(new uint[] { 1001, 1005 }, Match(noWaterNorLight, 1001, 1005));
		}

		[Fact]
		public void NearExpiryListsNameHeldGemsAndTicketsCloseToExpiryOnceADay()
		{
			BootToHome();
			DateTime now = TimeUtility.GetNow();
			// Warned of a day ahead. Held gems 1 (1 h left), 2 (10 days), 3 (ended), 5 (30 min); gem 4 is spent (1 h left).
			ed.playerParamInfo.gemLimitedExpireCaution = ed.playerParamInfo.gashaExpireCaution = 86400;
			var gemLeft = new Dictionary<uint, double> { { 1, 1 }, { 2, 240 }, { 3, -1 }, { 4, 1 }, { 5, 0.5 } };
			nm.startUpData.m_jewel_limited_open = gemLeft.ToDictionary(g => g.Key.ToString(), g => new JewelLimitedMasterData { jewel_limited_id = g.Key, op_date = now.AddDays(-30), ed_date = now.AddHours(g.Value), expire_date = now.AddHours(g.Value) });
			ed.userInfo.playerData.u_jewel_limited = gemLeft.Keys.ToDictionary(id => id.ToString(), id => new JewelLimitedData { jewel_limited_id = id, num = id == 4 ? 0u : 10u, total_num = 10 });
			// Held tickets 1 (1 h left), 3 (10 days), 5 (30 min); ticket 2 is spent (1 h left).
			var ticketLeft = new Dictionary<uint, double> { { 1, 1 }, { 2, 1 }, { 3, 240 }, { 5, 0.5 } };
			nm.startUpData.m_g_ticket_expire = ticketLeft.ToDictionary(t => t.Key.ToString(), t => new GashaTicketExpireData { g_ticket_id = t.Key, expire_date = now.AddHours(t.Value) });
			ed.userInfo.playerData.u_g_ticket = ticketLeft.Keys.ToDictionary(id => id.ToString(), id => new GashaTicketPossessData { g_ticket_id = id, g_ticket_num = id == 2 ? 0u : 3u });

			Assert.Equal(new uint[] { 5, 1 }, ed.GetCloseToExpireLimitedGemList(now));
			Assert.Equal(new uint[] { 5, 1 }, ed.GetCloseToExpireGashaTicketList(now));
			// Once shown, an item waits for the next day.
			ed.UpdateCloseToExpireAlertDate(5, now);
			ed.UpdateCloseToExpireAlertDate_GashaTicket(1, now);
			Assert.Equal(new uint[] { 1 }, ed.GetCloseToExpireLimitedGemList(now));
			Assert.Equal(new uint[] { 5 }, ed.GetCloseToExpireGashaTicketList(now));
			Assert.Equal(new uint[] { 5, 1 }, ed.GetCloseToExpireLimitedGemList(now.AddDays(1)));
		}

		[Fact]
		public void PresentBoxBulkClaimKeepsToTheCaps()
		{
			BootToHome();
			// The player holds 1200 friend points (cap 99999) and 2 of ticket 1 (cap 999).
			ed.playerParamInfo.friendPointLimit = 99999;
			ed.playerParamInfo.gashaTicketLimit = 999;
			ed.userInfo.playerData.u_status.friend_point = 1200;
			ed.userInfo.playerData.u_g_ticket = new Dictionary<string, GashaTicketPossessData> { { "1", new GashaTicketPossessData { g_ticket_id = 1, g_ticket_num = 2 } } };
			Box(new[] { Gift(Item.Chara, 1, 1003), Gift(Item.FriendPoint, 98000), Gift(Item.FriendPoint, 1000), Gift(Item.GashaTicket, 990, 1),
				Gift(Item.GashaTicket, 10, 1), Gift(Item.GashaTicket, 5, 1), Gift(Item.Coin, 500), Gift(Item.Gem_Limited, 5, 1) });

			GetAllPresentBoxData claim = ed.getAllPresentBoxList;
			Assert.Equal(new ulong[] { 1, 2, 4, 6, 7, 8 }, claim.getList);
			Assert.Equal(1u, claim.charas[1003]);
			Assert.Equal(new uint[] { 98000, 500 }, new[] { claim.items[(uint)Item.FriendPoint], claim.items[(uint)Item.Coin] });
			Assert.Equal(995u, claim.tickets[1]);
			Assert.Equal(5u, claim.gems[1]);
			string error = claim.error.ToString();
			Assert.Contains(Said("system_274", Item.FriendPoint), error);
			Assert.Contains(Said("system_274", Item.GashaTicket, 1), error);

			// Every friend point gift refused: "could not be received"; at most 80 gifts a claim.
			Box(new[] { Gift(Item.FriendPoint, 99000) }.Concat(Enumerable.Range(0, 84).Select(i => Gift(Item.Coin, 1))));
			claim = ed.getAllPresentBoxList;
			Assert.Equal(Enumerable.Range(2, 80).Select(i => (ulong)i), claim.getList);
			Assert.Contains(Said("system_276", Item.FriendPoint), claim.error.ToString());
		}
	}
}
