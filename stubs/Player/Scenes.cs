// The table of scenes (stands in for Unity's scene files): scene name -> the root objects and components it holds.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// A scene is in the table when its page manager is in the build (the game's classes are looked up by name).
	// Each scene is one root object named after the scene, carrying its page manager (and what
	// the manager needs besides the common managers, which come from SingleObject). Serialized
	// fields are filled by the engine's blank placeholders.
	public static void Register()
	{
		Add("SceneBoot", "BootManager");
		Add("SceneHome", "HomeManager");
		Add("SceneArena", "ArenaPageManager");
		Add("SceneBattleLoader", "BattleLoaderPageManager");
		Add("SceneBattle", "GameReferenceContainer", "GameManager", "BattlePageManager");
		Add("SceneBattleResult", "BattleResultPageManager");
		Add("SceneGacha", "GashaPageManager");
		Add("SceneGachaResult", "GashaResultPageManager");
		Add("SceneMix", "MixPageManager");
		Add("SceneNekobaa", "NekobaaPageManager");
		Add("SceneShop", "ShopPageManager");
		Add("SceneLeague", "LeaguePageManager");
		Add("SceneUnit", "UnitPageManager");
		Add("SceneLocation", "LocationPageManager");
		Add("SceneTower", "TowerPageManager");
		Add("SceneFriend", "FriendPageManager");
		Add("SceneFriendMenu", "FriendPageManager");
		Add("SceneOtherMenu", "OtherMenuPageManager");
		Add("SceneTitle", "TitlePageManager");
		Add("SceneDownLoader", "DownLoaderPageManager");
		Add("SceneMission", "MissionPageManager");
		Add("SceneUnitMenu", "UnitMenuPageManager");
		Add("SceneUnitDetail", "UnitDetailPageManager");
		Add("SceneGashaView", "GashaViewPageManager");
		Add("SceneEvolve", "EvolvePageManager");
		Add("SceneAchievements", "AchievementsPageManager");
		Add("SceneLeagueResult", "LeagueResultPageManager");
		Add("SceneSkillViewer", "SkillViewerPageManager");
		Add("SceneStoryPlayer", "StoryPlayerPageManager");
	}

	private static void Add(string name, params string[] typeNames)
	{
		Assembly game = Assembly.Load("Game");
		Type[] components = typeNames.Select(n => game.GetType(n)).ToArray();
		if (components.Any(c => c == null))
		{
			return;
		}
		EngineHost.RegisterScene(name, () =>
		{
			GameObject root = new GameObject(name);
			foreach (Type type in components)
			{
				root.AddComponent(type);
			}
		});
	}
}
