using System.Linq;
using UnityEngine;

/// <summary>
/// The achievements screens (scene SceneAchievements, opened after the achievement list was
/// loaded): the category menu, the rows of a category (ed.achieveCategory) not yet achieved or
/// achieved. A row opens the achievement's window (TutorialPageManager), whose receive button
/// takes the reward.
/// </summary>
public class AchievementsPageManager : ScenePageManagerBase
{
	public Transform rootPageTopMenu;
	public Transform rootPageList;
	public InfiniteScrollList categoryList;
	public UIGrid achievementGrid;
	// A row of the grid: its button, with the title label under it.
	public GameObject achievementPrefab;

	protected override SceneList sceneName { get { return SceneList.SceneAchievements; } }

	protected override TransitMode startMode { get { return TransitMode.Achievements_PageTopMenu; } }

	protected override void AddPages()
	{
		pages.AddPage(new ModePage(this, rootPageTopMenu, mode => mode == TransitMode.Achievements_PageTopMenu));
		pages.AddPage(new ModePage(this, rootPageList, mode => mode == TransitMode.Achievements_PageListNotAchieved || mode == TransitMode.Achievements_PageListAchieved));
		// The categories the player's rank has opened.
		SetMenuList(categoryList, ed.achievementsCategoryDataList.Where(c => c.openRank <= ed.getPlayerRank), c => c.titleTextId, c => OnClickCategory(c.category));
		// A reward taken in the window redoes the rows.
		tm.tpm.AddAchievemenListInitEvent(SetAchievementList);
	}

	// The achievements of the category shown, achieved or not yet as the tab says: one row each with its
	// icon (grey until achieved) and title; a tap opens its window.
	private void SetAchievementList()
	{
		bool isAchieved = transitMode == TransitMode.Achievements_PageListAchieved;
		foreach (Transform old in achievementGrid.GetChildList())
		{
			old.parent = null;
			Destroy(old.gameObject);
		}
		foreach (ShinobiAchievementsData data in ed.achievementsDataList.Where(a => a.category == ed.achieveCategory && IsAchieved(a.id) == isAchieved).OrderBy(a => a.id))
		{
			uint id = data.id;
			UIButton row = ResourceManager.CreateObject<UIButton>(achievementPrefab, achievementGrid.transform);
			row.name = "Achievement_" + id;
			row.GetComponentInChildren<UILabel>().text = ed.GetLanguageData(data.languageTitleId);
			AchievementCharaIcon.Create((int)id, row.transform, row.gameObject.layer, 0, 0).SetEnable(isAchieved);
			row.onClick.Add(new EventDelegate(() => OnClickAchievement(id)));
		}
		achievementGrid.Reposition();
	}

	// A row: the achievement's window, with its reward and (when achieved) the receive button.
	public void OnClickAchievement(uint id)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		Net.AchievementData data = FindRow(id);
		ShinobiAchievementsData achievement = ed.achievementsDataList.Find(a => a.id == id);
		// The beginner category (1) is a rank ladder: its window shows the ladder's step, as the home's opens it.
		if (achievement.category == 1)
		{
			tm.OpenRankAchievementDialog(achievement.category);
			return;
		}
		// Not yet begun: a daily one (category 5) is keyed by today's date, as the tutorial window keys it.
		string date = data != null ? data.daily_date : achievement.category == 5 ? TimeUtility.GetNow().ToString("yyyy-MM-dd") : "0000-00-00";
		tm.tpm.OpenAchievementWindow(achievement, new Net.AchievementKeyData(id, date), true);
	}

	private bool IsAchieved(uint id)
	{
		Net.AchievementData data = FindRow(id);
		return data != null && data.status > 0;
	}

	// The player's row of the achievement: a daily one's is today's (one row a day).
	private Net.AchievementData FindRow(uint id)
	{
		bool daily = ed.GetAchievementCategory(id) == ShinobiAchievementsAsset.AchievementsCategory.Daily;
		return ed.u_achievementList.Find(u => u.achievement_id == id && (!daily || u.daily_date == TimeUtility.GetNow().ToString("yyyy-MM-dd")));
	}

	// A category button of the menu: its achievements not yet achieved.
	public void OnClickCategory(int category)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		ed.achieveCategory = category;
		sm.TransitTo(TransitMode.Achievements_PageListNotAchieved);
		SetAchievementList();
	}

	// The list's tabs: achieved or not yet.
	public void OnClickListTab(bool isAchieved)
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, ed.getSEVolume);
		sm.TransitTo(isAchieved ? TransitMode.Achievements_PageListAchieved : TransitMode.Achievements_PageListNotAchieved);
		SetAchievementList();
	}

	// Back goes from a list to the menu, from the menu to the scene before.
	public override void OnClickBackButton()
	{
		if (transitMode != TransitMode.Achievements_PageTopMenu)
		{
			sm.TransitTo(TransitMode.Achievements_PageTopMenu);
			return;
		}
		base.OnClickBackButton();
	}
}
