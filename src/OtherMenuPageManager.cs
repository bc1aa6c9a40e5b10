using UnityEngine;

/// <summary>
/// The other-menu screen (scene SceneOtherMenu): the menu and its settings window.
/// </summary>
public class OtherMenuPageManager : ScenePageManagerBase
{
	// The settings window (sound, language, notices) over the menu.
	public class PageOtherMenuSetting : PageBase
	{
		public PageOtherMenuSetting(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.OtherMenu_Setting;
		}

		// callback runs when the window is closed.
		public void Open(bool isLanguage, System.Action callback)
		{
			mpb.TransitPage(TransitMode.OtherMenu_Setting);
			cm.OpenMenuSettingDialog(isLanguage, false, callback);
		}
	}

	public Transform rootPageOtherMenuTop;
	public Transform rootPageOtherMenuSetting;
	public InfiniteScrollList menuList;
	[HideInInspector]
	public PageOtherMenuSetting pageOtherMenuSetting;

	protected override SceneList sceneName { get { return SceneList.SceneOtherMenu; } }

	protected override TransitMode startMode { get { return TransitMode.OtherMenu_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new ModePage(this, rootPageOtherMenuTop, mode => mode >= TransitMode.OtherMenu_AgreementConfirm && mode <= TransitMode.OtherMenu_Top));
		pages.AddPage(pageOtherMenuSetting = new PageOtherMenuSetting(this, rootPageOtherMenuSetting));
		SetMenuList(menuList, new[] { UIManager.OtherMenuType.Setting, UIManager.OtherMenuType.Help_Main, UIManager.OtherMenuType.Support, UIManager.OtherMenuType.ConfirmJewellNum,
			UIManager.OtherMenuType.ConfirmLogin, UIManager.OtherMenuType.ChangePlayerName, UIManager.OtherMenuType.DataTakeOver, UIManager.OtherMenuType.Agreement_Top,
			UIManager.OtherMenuType.PrivacyPolicy, UIManager.OtherMenuType.CopyRight, UIManager.OtherMenuType.GoToTitle },
			menu => "other_menu_" + (int)menu, menu => um.OnClickSelectOtherMenu((int)menu));
	}
}
