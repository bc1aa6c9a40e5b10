/*
 * Builds the other-menu scene's pages and fills its lists: a top page, two help pages and a
 * settings window, each on for the transit modes its predicate accepts. Choosing a help main entry
 * stores its index in ed, then either fills the sub list and moves to the sub mode or opens a help
 * dialog at once. Choosing a sub entry stores its index and opens a window or a dialog according
 * to its data's dialog type.
 */
using System.Collections.Generic;
using System.Linq;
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
			// The transit comes first, so this page is already on (its isOnTransitMode accepts
			// OtherMenu_Setting) when the dialog opens over it.
			mpb.TransitPage(TransitMode.OtherMenu_Setting);
			cm.OpenMenuSettingDialog(isLanguage, false, callback);
		}
	}

	public Transform rootPageOtherMenuTop;
	public Transform rootPageOtherMenuSetting;
	public Transform rootPageOtherMenuHelpMain;
	public Transform rootPageOtherMenuHelpSub;
	public InfiniteScrollList menuList;
	public InfiniteScrollList helpMainList;
	public InfiniteScrollList helpSubList;
	[HideInInspector]
	public PageOtherMenuSetting pageOtherMenuSetting;

	protected override SceneList sceneName { get { return SceneList.SceneOtherMenu; } }

	protected override TransitMode startMode { get { return TransitMode.OtherMenu_Top; } }

	protected override void AddPages()
	{
		// The top page covers every mode whose enum value lies from OtherMenu_AgreementConfirm to
		// OtherMenu_Top except the three help modes, so it relies on the enum's order.
		pages.AddPage(new ModePage(this, rootPageOtherMenuTop, mode => mode >= TransitMode.OtherMenu_AgreementConfirm && mode <= TransitMode.OtherMenu_Top
			&& mode != TransitMode.OtherMenu_HelpMain && mode != TransitMode.OtherMenu_HelpSub && mode != TransitMode.OtherMenu_HelpDescription));
		pages.AddPage(new ModePage(this, rootPageOtherMenuHelpMain, mode => mode == TransitMode.OtherMenu_HelpMain));
		pages.AddPage(new ModePage(this, rootPageOtherMenuHelpSub, mode => mode == TransitMode.OtherMenu_HelpSub || mode == TransitMode.OtherMenu_HelpDescription));
		pages.AddPage(pageOtherMenuSetting = new PageOtherMenuSetting(this, rootPageOtherMenuSetting));
		// Each entry's label key is "other_menu_" plus its enum number, and a click passes that
		// same number on, so an entry whose value is 4 reads key other_menu_4.
		SetMenuList(menuList, new[] { UIManager.OtherMenuType.Setting, UIManager.OtherMenuType.Help_Main, UIManager.OtherMenuType.Support, UIManager.OtherMenuType.ConfirmJewellNum,
			UIManager.OtherMenuType.ConfirmLogin, UIManager.OtherMenuType.ChangePlayerName, UIManager.OtherMenuType.DataTakeOver, UIManager.OtherMenuType.Agreement_Top,
			UIManager.OtherMenuType.PrivacyPolicy, UIManager.OtherMenuType.CopyRight, UIManager.OtherMenuType.GoToTitle },
			menu => "other_menu_" + (int)menu, menu => um.OnClickSelectOtherMenu((int)menu));
		List<HelpMainDirectory> mains = ed.getHelpData.GetList();
		SetMenuList(helpMainList, Enumerable.Range(0, mains.Count), index => mains[index].TitleLangId, index => OnSelectHelpMain(mains[index], index));
	}

	// A main help page: the list of its sub pages, or its own text when it has none.
	private void OnSelectHelpMain(HelpMainDirectory main, int index)
	{
		ed.selectDescriptionIndex = index;
		// An isSub entry with no directories is handled as a plain page, and -1 marks that no sub
		// page is chosen.
		if (main.isSub && main.DirectoryLength > 0)
		{
			SetMenuList(helpSubList, Enumerable.Range(0, main.DirectoryLength), sub => main.GetDirectoryData(sub).TitleLangId, OnSelectHelpSub);
			um.OnClickSelectOtherMenu((int)UIManager.OtherMenuType.Help_Sub);
			return;
		}
		ed.selectHelpSubIndex = -1;
		cm.OpenHelpPageDialog();
	}

	// A sub help page opens in the dialog its data names.
	private void OnSelectHelpSub(int index)
	{
		ed.selectHelpSubIndex = index;
		um.OnClickSelectOtherMenu((int)UIManager.OtherMenuType.Help_Description);
		HelpSubDirectory sub = ed.GetHelpSubData();
		if (sub.UseDialogType == HelpDirectoryBase.DialogType.Description)
		{
			tm.tpm.OpenHelpWindow(sub);
			return;
		}
		cm.OpenHelpPageDialog();
	}
}
