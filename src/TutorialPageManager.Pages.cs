/*
 * Builds the modal pages of the tutorial layer: a reward confirm dialog, a timed achievement
 * telop, beginner achievement and description windows, a general description display, and two
 * navigator message pages. Each page is a PageBase registered by TutorialPageManager. Pages read
 * their inspector widgets through the TutorialManager singleton's tpm and open by calling
 * TransitPage with their own TransitMode. Description text is a bracketed markup string.
 * StringToDescriptionObjectList turns it into DescriptionObject entries, CreateDescriptionObject
 * makes a widget for each, and the ResizeDescriptionObject coroutine stacks them and reveals the
 * panel. Textures named in the markup are loaded by per-page coroutines, which wait on asset
 * callbacks before the body is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public partial class TutorialPageManager : ManagerPageBase
{
	/// <summary>
	/// Inspector widgets for the reward confirm dialog. The base class supplies window creation and
	/// SetState, which PageAchievementRewardConfirm uses for the title, message and button.
	/// </summary>
	[Serializable]
	public class DataPageAchievementRewardConfirm : CommonDialogSetting
	{
		public UIGrid iconGrid;
		public Transform iconGridAnchor;
		public UILabel detailLabel;
		public GameObject unitIconPrefab;
		public GameObject unitIconTexturePrefab;
		public GameObject unitPresentIconPrefab;
	}

	/// <summary>
	/// Dialog that shows received rewards as icons in a grid above a message. Closing it returns
	/// the tutorial layer to Tutorial_None.
	/// </summary>
	public class PageAchievementRewardConfirm : PageBase
	{
		/// <summary>
		/// Resolved through the singleton on every access, so the page always works on whatever
		/// data object the current tpm holds.
		/// </summary>
		private TutorialPageManager.DataPageAchievementRewardConfirm dataRewardConfirm
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageAchievementRewardConfirm;
			}
		}

		public PageAchievementRewardConfirm(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
			// The window is created only on the first Start and reused after that. Its button
			// callback routes to OnClickAchievementRewardConfirm, which plays a sound and closes
			// this page.
			if (this.dataRewardConfirm.window == null)
			{
				this.dataRewardConfirm.CreateWindow(SingleObject<TutorialManager>.instance.tpm.rootPageAchievementRewardConfirm, delegate
				{
					SingleObject<TutorialManager>.instance.tpm.OnClickAchievementRewardConfirm();
				}, null, this.dataRewardConfirm.detailLabel);
			}
			// Refreshes the window on every Start, including when it is reused.
			this.dataRewardConfirm.UpdateUI();
			// Turns the common system collider on while the dialog is up, and End turns it off
			// again. The guard covers a missing CommonManager or a manager without a page manager.
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
			}
		}

		public override void End()
		{
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
			}
			base.End();
		}

		/// <summary>
		/// Rebuilds the icon grid from rewards, sets the dialog texts, then transits to this page.
		/// The callBack argument is not read here. rewards must be non-null; an empty list leaves
		/// an empty grid under the message.
		/// </summary>
		public void Open(string text, List<AchievementsDescriptionRewards.ReceiveRewards> rewards, System.Action callBack)
		{
			// Each old icon is taken out of the grid and unparented before Destroy. Destroy only
			// takes effect at the end of the frame, so without this the icon would still sit under
			// the grid when Reposition runs below.
			foreach (Transform child in this.dataRewardConfirm.iconGrid.GetChildList())
			{
				this.dataRewardConfirm.iconGrid.RemoveChild(child);
				child.parent = null;
				UnityEngine.Object.Destroy(child.gameObject);
			}
			for (int i = 0; i < rewards.Count; i++)
			{
				// A reward that carries a unit gets a unit icon, with a texture child created for
				// it first. Every other reward becomes a present icon chosen by its item type.
				if (rewards[i].unit != null)
				{
					UnitIconBase unitIconBase = ResourceManager.CreateObject<UnitIconBase>(this.dataRewardConfirm.unitIconPrefab, this.dataRewardConfirm.iconGridAnchor);
					unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(this.dataRewardConfirm.unitIconTexturePrefab, unitIconBase.transform);
					unitIconBase.EditUnitData(rewards[i].unit);
				}
				else
				{
					PresentIconBase presentIconBase = ResourceManager.CreateObject<PresentIconBase>(this.dataRewardConfirm.unitPresentIconPrefab, this.dataRewardConfirm.iconGridAnchor);
					// Gacha tickets are passed with their seqId so the icon can tell which ticket
					// it is. Other item types are shown by type alone.
					if (rewards[i].itemType == (uint)GameConfig.PresentItemType.GashaTicket)
					{
						presentIconBase.EditItemData(new PresentItemData(GameConfig.PresentItemType.GashaTicket, rewards[i].seqId));
					}
					else
					{
						presentIconBase.EditItemData((GameConfig.PresentItemType)rewards[i].itemType);
					}
				}
			}
			// Lays out the new icons before the dialog starts its transition.
			this.dataRewardConfirm.iconGrid.Reposition();
			// The title and button texts come from language data, and the message is the caller's
			// text.
			this.dataRewardConfirm.SetState(this.mpb.ed.GetLanguageData("system_788"), text, this.mpb.ed.GetLanguageData("common_name_449"), null, false);
			this.mpb.TransitPage(TransitMode.Tutorial_AchievementRewardConfirm);
		}

		public void Close()
		{
			this.mpb.TransitPage(TransitMode.Tutorial_None);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_AchievementRewardConfirm == transitMode;
		}
	}

	[Serializable]
	public class DataPageAchievementTelop
	{
		public UILabel messageLabel;
	}

	/// <summary>
	/// Short banner announcing one achievement. It closes itself once the page has finished
	/// tweening in.
	/// </summary>
	public class PageAchievementTelop : PageBase
	{
		/// <summary>
		/// Handle to the auto-close coroutine running on tpm, kept so End can stop it when the
		/// telop is closed early.
		/// </summary>
		private UnityEngine.Coroutine coroutine;

		private const float displayWait = 3f;

		private TutorialPageManager.DataPageAchievementTelop dataAchievementTelop
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageAchievementTelop;
			}
		}

		public PageAchievementTelop(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		/// <summary>
		/// Only starts the auto-close timer and does not call base.Start. The coroutine runs on
		/// tpm, so End has to stop it.
		/// </summary>
		public override void Start()
		{
			this.coroutine = SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.WaitClose());
		}

		public override void End()
		{
			if (this.coroutine != null)
			{
				SingleObject<TutorialManager>.instance.tpm.StopCoroutine(this.coroutine);
			}
			// Cleared so each later Start begins with a fresh handle.
			this.coroutine = null;
			base.End();
		}

		/// <summary>
		/// Shows the telop for one achievement key. Nothing opens and no transit happens if the
		/// reward was already received, if the id has no entry in achievementsDataList, or if the
		/// entry's category is 1.
		/// </summary>
		public void Open(Net.AchievementKeyData achievemnt)
		{
			if (this.mpb.ed.IsReceiveAchievement(achievemnt))
			{
				return;
			}
			ShinobiAchievementsData shinobiAchievementsData = this.mpb.ed.achievementsDataList.Find((ShinobiAchievementsData data) => data.id == achievemnt.achievement_id);
			if (shinobiAchievementsData == null || shinobiAchievementsData.category == 1)
			{
				return;
			}
			// The title language entry is used as a format string, with value1 filling {0}. A
			// template holding {0} with value1 10 shows 10 in that place.
			this.dataAchievementTelop.messageLabel.text = string.Format(this.mpb.ed.GetLanguageData(shinobiAchievementsData.languageTitleId), shinobiAchievementsData.value1);
			this.mpb.TransitPage(TransitMode.Tutorial_AchievementTelop);
		}

		public void Close()
		{
			this.mpb.TransitPage(TransitMode.Tutorial_None);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_AchievementTelop == transitMode;
		}

		/// <summary>
		/// Checks right away and then every three seconds. Close runs as soon as the page is in and
		/// no tween is active, so the telop stays up for its in-tween time rounded up to a
		/// three-second step.
		/// </summary>
		protected IEnumerator WaitClose()
		{
			while (!this.isPageIn || this.isTweenActive())
			{
				yield return new WaitForSeconds(3f);
			}
			this.Close();
			yield break;
		}
	}

	/// <summary>
	/// Widgets for the achievement detail window, extending the beginner description data. The two
	/// hidden fields are runtime state written by OpenAchievement and by TutorialPageManager.
	/// </summary>
	[Serializable]
	public class DataPageBeginnerAchievement : TutorialPageManager.DataPageBeginnerDescription
	{
		public UITexture stamp;

		public TweenScale stampTween;

		public UILabel titleLabel;

		public UISlider progressSlider;

		public UILabel progressLabel;

		public GameObject jumpButotn;

		public GameObject receiveButton;

		public CommonButtonSetting closeButton;

		/// <summary>
		/// The achievement being shown. LoadDescriptionText and CreateLabel read its value1 and
		/// value2 for format strings, so it must be set before a titled description is loaded.
		/// </summary>
		[HideInInspector]
		public ShinobiAchievementsData achievementData;

		/// <summary>
		/// Key of the shown achievement, including the daily date for daily entries. It may be
		/// null, in which case LoadDescriptionDisplayData builds a key from the achievement data.
		/// </summary>
		[HideInInspector]
		public Net.AchievementKeyData achievementKeyData;
	}

	/// <summary>
	/// Achievement detail window with a title, a progress bar and label, rewards, a completion
	/// stamp, and a jump or receive button. Besides its own mode it also counts as on for
	/// Achievements_AchievementConfirm.
	/// </summary>
	public class PageBeginnerAchievement : TutorialPageManager.PageBeginnerDescription
	{
		/// <summary>
		/// True when the shown achievement has category 1. Its progress then comes from
		/// tpm.rankAchievementProgress rather than from the user's achievement list.
		/// </summary>
		private bool isBeginnerTrial;

		/// <summary>
		/// Set in LoadDescriptionDisplayData. SetDescriptionDisplayData reads it to choose buttons,
		/// the stamp and the close label.
		/// </summary>
		private bool isComplete;

		private TutorialPageManager.DataPageBeginnerAchievement dataBeginnerAchievement
		{
			get
			{
				return this.tlpm.dataPageBeginnerAchievement;
			}
		}

		/// <summary>
		/// Both overrides return the achievement data, so the base class's layout code works on
		/// this page's widgets.
		/// </summary>
		protected override TutorialPageManager.DataPageBeginnerDescription dataBeginnerDescription
		{
			get
			{
				return this.tlpm.dataPageBeginnerAchievement;
			}
		}

		protected override TutorialPageManager.DataDescriptionBase dataDescription
		{
			get
			{
				return this.tlpm.dataPageBeginnerAchievement;
			}
		}

		public PageBeginnerAchievement(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			// Makes the inherited Open methods transit to this page instead of the description
			// page.
			this.thisPageTransit = TransitMode.Tutorial_BeginnerAchievement;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Tutorial_BeginnerAchievement || TransitMode.Achievements_AchievementConfirm == transitMode;
		}

		/// <summary>
		/// Stores the data before delegating, because the base call starts the transit and this
		/// page's load step reads these two fields.
		/// </summary>
		public override void OpenAchievement(ShinobiAchievementsData _achievementData, Net.AchievementKeyData _achievementKeyData, bool _isRewardEnable = false)
		{
			this.dataBeginnerAchievement.achievementData = _achievementData;
			this.dataBeginnerAchievement.achievementKeyData = _achievementKeyData;
			base.OpenAchievement(_achievementData, _achievementKeyData, _isRewardEnable);
		}

		/// <summary>
		/// After the base setup, the stamp widget and its tween are hidden. WaitingSetStamp shows
		/// them again only for completed achievements.
		/// </summary>
		public override void StartPage()
		{
			base.StartPage();
			this.dataBeginnerAchievement.stamp.GetComponent<TextureString>().enabled = true;
			this.dataBeginnerAchievement.stamp.enabled = false;
			this.dataBeginnerAchievement.stampTween.enabled = false;
		}

		/// <summary>
		/// Decides completion and the button count, then fills the title and progress. It builds
		/// rewards and parses the text, loads every achievement texture the text names, and finally
		/// calls succeeded. buttonNumber 1 shows only the single-button row; 2 shows the row with
		/// the jump or receive button.
		/// </summary>
		protected override IEnumerator LoadDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward, System.Action succeeded)
		{
			this.isBeginnerTrial = (this.dataBeginnerAchievement.achievementData.category == 1);
			this.isComplete = false;
			uint achieveId = this.dataBeginnerAchievement.achievementData.id;
			this.buttonNumber = 1;
			if (this.isBeginnerTrial)
			{
				// For category 1, progress state 3 counts as complete. Otherwise a second button
				// is offered only when OpenAchievement found a scene for this achievement.
				if (this.tlpm.rankAchievementProgress != null && this.tlpm.rankAchievementProgress.state == 3)
				{
					this.isComplete = true;
				}
				else
				{
					this.buttonNumber = ((string.IsNullOrEmpty(this.tlpm.sceneString) ? 1 : 2));
				}
			}
			else
			{
				// Without a stored key, one is built from the id and a daily flag, so completion
				// and receipt can still be looked up.
				Net.AchievementKeyData achievementKeyData = this.dataBeginnerAchievement.achievementKeyData;
				if (achievementKeyData == null)
				{
					bool daily;
					if (this.dataBeginnerAchievement.achievementData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily)
					{
						daily = true;
					}
					else
					{
						daily = false;
					}
					achievementKeyData = new Net.AchievementKeyData(this.dataBeginnerAchievement.achievementData.id, daily);
				}
				this.isComplete = this.tlpm.ed.IsCompleteAchievement(achievementKeyData);
				// A completed achievement gets the two-button row only while its reward is still
				// unreceived. Once it is received, the page stays at one button.
				if (this.isComplete)
				{
					if (!this.tlpm.ed.IsReceiveAchievement(achievementKeyData))
					{
						this.buttonNumber = 2;
					}
				}
				else
				{
					this.buttonNumber = ((string.IsNullOrEmpty(this.tlpm.sceneString) ? 1 : 2));
				}
			}
			// The title label shows the category title from ExternalData. The achievement's own
			// title goes to the header through LoadDescriptionText below.
			this.dataBeginnerAchievement.titleLabel.text = this.mpb.ed.GetLanguageData(this.mpb.ed.getAchievementCategoryTitleId);
			if (this.isComplete)
			{
				// Runs on mpb and waits for the page to finish tweening in before showing the
				// stamp.
				this.mpb.StartCoroutine(this.WaitingSetStamp());
			}
			int now = 0;
			int max = 0;
			float progress = 0f;
			if (this.isBeginnerTrial)
			{
				// Here max is the stored max minus one. With now 3 and a stored max of 6, progress
				// is 3/5 = 0.6 and the label reads 3, the separator entry, then 5. With no
				// progress or a stored max of 0, the label shows 0 and 0 and the bar stays empty.
				if (this.tlpm.rankAchievementProgress != null && this.tlpm.rankAchievementProgress.max != 0)
				{
					now = this.tlpm.rankAchievementProgress.now;
					max = this.tlpm.rankAchievementProgress.max - 1;
					progress = (float)now / max;
				}
				this.dataBeginnerAchievement.progressLabel.text = string.Format("{0}{1}{2}", now, this.mpb.ed.GetLanguageData("comnon_name_464"), max);
			}
			else
			{
				List<Net.AchievementData> u_achievementList = this.mpb.ed.u_achievementList;
				Net.AchievementData achievementData = new Net.AchievementData();
				// Daily entries are matched by both id and daily_date, because daily records are
				// told apart by their date. Other entries match by id alone.
				if (this.dataBeginnerAchievement.achievementData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily)
				{
					achievementData = u_achievementList.Find((Net.AchievementData data) => data.achievement_id == this.dataBeginnerAchievement.achievementData.id && data.daily_date == this.dataBeginnerAchievement.achievementKeyData.daily_date);
				}
				else
				{
					achievementData = u_achievementList.Find((Net.AchievementData data) => data.achievement_id == this.dataBeginnerAchievement.achievementData.id);
				}
				if (achievementData != null)
				{
					now = (int)achievementData.counter;
				}
				// Progress is floored to a whole percent, then raised to 1% when any progress
				// exists. With max 500, now 1 gives 0.002, floored to 0 and shown as 1%. Now 499
				// gives 0.998, floored to 0.99 and shown as 99%, not rounded up to done.
				max = this.mpb.ed.GetTargetProgressNumber(this.dataBeginnerAchievement.achievementData.id);
				progress = (float)now / max;
				progress = Mathf.Floor(progress * 100f) / 100f;
				progress = ((now <= 0 || progress >= 0.01f) ? progress : 0.01f);
				// At 100% or more the label shows a language entry instead of a number.
				if (progress >= 1f)
				{
					this.dataBeginnerAchievement.progressLabel.text = this.mpb.ed.GetLanguageData("system_576");
				}
				else
				{
					this.dataBeginnerAchievement.progressLabel.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100f));
				}
			}
			this.dataBeginnerAchievement.progressSlider.value = progress;
			// The order matters. SetRewards may grow the window, InitDescriptionObject hides the
			// panel and clears old children, and LoadDescriptionText fills descriptionObjectList,
			// which the texture scan reads next.
			base.SetRewards(_reward, this.dataBeginnerAchievement.rewardPrefab, this.dataBeginnerAchievement.rewardParent);
			base.InitDescriptionObject();
			base.LoadDescriptionText(_title, _textLanguageId);
			List<string> fileNames = base.GetDescriptionTextureFileNames();
			// For each known achievement texture that the text names and that is not cached yet,
			// the load starts on tpm. The loop then yields frame by frame until the callback
			// stores the texture, so the loads run one after another.
			List<int> imageIds = this.mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.AchievementsTextures);
			using (List<int>.Enumerator enumerator = imageIds.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int imageId = enumerator.Current;
					string path = this.mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.AchievementsTextures, imageId);
					string name = System.IO.Path.GetFileNameWithoutExtension(path);
					if (fileNames.Contains(name) && !this.mpb.rm.ContainsAchievementsTexture(name))
					{
						bool isDone = false;
						SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.mpb.abrm.LoadAchievementsTextureCoroutine(imageId, delegate(Texture2D texture)
						{
							this.mpb.rm.SetAchievementsTexture(name, texture);
							isDone = true;
						}));
						while (!isDone)
						{
							yield return null;
						}
					}
				}
			}
			// Runs only after every needed texture is cached, so CreateTexture finds them when the
			// body is built.
			if (succeeded != null)
			{
				succeeded();
			}
			yield break;
		}

		/// <summary>
		/// Rewards, reset and parsing were already done in the load step, so this only builds the
		/// body, shifts the scroll view when there is no title and shows a button row. In the
		/// two-button row, category 1 always offers jump; other achievements show receive when
		/// complete and jump otherwise.
		/// </summary>
		protected override void SetDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward = null)
		{
			base.SetDescriptionBody(this.dataDescription, TutorialPageManager.PageDescriptionBase.DisplayKind.Achievement, null);
			base.AdjustScrollViewTop(_title);
			base.SetButtonNumber(this.buttonNumber);
			if (this.buttonNumber == 2)
			{
				if (this.isBeginnerTrial)
				{
					this.dataBeginnerAchievement.jumpButotn.SetActive(true);
					this.dataBeginnerAchievement.receiveButton.SetActive(false);
				}
				else
				{
					this.dataBeginnerAchievement.jumpButotn.SetActive(!this.isComplete);
					this.dataBeginnerAchievement.receiveButton.SetActive(this.isComplete);
				}
			}
			// The close button label comes from one language entry, and a completed category 1
			// achievement uses a different entry.
			string languageKey = "common_name_449";
			if (this.isBeginnerTrial && this.isComplete)
			{
				languageKey = "system_775";
			}
			this.dataBeginnerAchievement.closeButton.SetLabelText(this.mpb.ed.GetLanguageData(languageKey));
		}

		
		/// <summary>
		/// Waits until the page is in and no tween runs, pauses 0.1 s, then shows the stamp and
		/// restarts its scale tween from the beginning.
		/// </summary>
		private IEnumerator WaitingSetStamp()
		{
			while (!this.isPageIn || this.isTweenActive())
			{
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			this.dataBeginnerAchievement.stamp.enabled = true;
			this.dataBeginnerAchievement.stampTween.enabled = true;
			this.dataBeginnerAchievement.stampTween.ResetToBeginning();
			yield break;
		}
	}

	/// <summary>
	/// Adds the two button rows and the reward area to the common description widgets.
	/// SetButtonNumber switches between the two row parents.
	/// </summary>
	[Serializable]
	public class DataPageBeginnerDescription : TutorialPageManager.DataDescriptionBase
	{
		public GameObject ButtonOneParent;

		public GameObject ButtonTwoParent;

		public Transform rewardParent;

		public GameObject rewardPrefab;
	}

	/// <summary>
	/// Beginner and achievement description window. Open methods record the ids and display kind,
	/// then transit. StartPage restores the cached size and scroll anchor, pauses tweens and runs
	/// the load coroutine, whose callback builds the body and resumes tweens.
	/// PageBeginnerAchievement derives from this class.
	/// </summary>
	public class PageBeginnerDescription : TutorialPageManager.PageDescriptionBase
	{
		/// <summary>
		/// Reward data to list, or null when rewards should not be shown.
		/// </summary>
		protected ShinobiAchievementsReward achievementReward;

		/// <summary>
		/// Reward list widget, created on first use and reused afterwards. SetRewards hides it when
		/// there is nothing to show.
		/// </summary>
		protected AchievementsDescriptionRewards rewardsItem;

		/// <summary>
		/// Background height captured on the first StartPage. Later opens reset to it, so rows
		/// added by SetRewards do not pile up across opens.
		/// </summary>
		protected int windowHeight;

		/// <summary>
		/// Top anchor offset of the scroll panel, captured on the first StartPage.
		/// AdjustScrollViewTop adds the header height to it, so it must have a value before that
		/// runs.
		/// </summary>
		protected int? scrollViewTop = null;

		[HideInInspector]
		protected System.Action closeCallback;

		[HideInInspector]
		protected TransitMode thisPageTransit;

		/// <summary>
		/// Selects the button row: 1 for the single-button row, 2 for the two-button row.
		/// </summary>
		protected int buttonNumber = 1;

		protected TutorialPageManager tlpm
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm;
			}
		}

		protected virtual TutorialPageManager.DataPageBeginnerDescription dataBeginnerDescription
		{
			get
			{
				return this.tlpm.dataPageBeginnerDescription;
			}
		}

		protected virtual TutorialPageManager.DataDescriptionBase dataDescription
		{
			get
			{
				return this.tlpm.dataPageBeginnerDescription;
			}
		}

		/// <summary>
		/// One line per reward label in the reward list, or an empty string when there is no list.
		/// OnClickAchievementReceive uses it as the confirm message.
		/// </summary>
		public string rewardString
		{
			get
			{
				StringBuilder builderInstance = TS.Utility.getBuilderInstance();
				if (this.rewardsItem != null)
				{
					for (int i = 0; i < this.rewardsItem.rewardLabels.Length; i++)
					{
						builderInstance.AppendLine(this.rewardsItem.rewardLabels[i].text);
					}
				}
				return builderInstance.ToString();
			}
		}

		/// <summary>
		/// Null until a reward list widget has been created.
		/// </summary>
		public List<AchievementsDescriptionRewards.ReceiveRewards> receiveRewards
		{
			get
			{
				if (this.rewardsItem != null)
				{
					return this.rewardsItem.receiveRewards;
				}
				return null;
			}
		}

		public PageBeginnerDescription(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			this.thisPageTransit = TransitMode.Tutorial_BeginnerDescription;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_BeginnerDescription == transitMode;
		}

		/// <summary>
		/// ResetWindowBg restores the cached background size first. windowHeight and scrollViewTop
		/// are captured on the first call and restored on later calls, undoing changes left by the
		/// previous open.
		/// </summary>
		public override void StartPage()
		{
			this.dataDescription.ResetWindowBg();
			if (this.windowHeight == 0)
			{
				this.windowHeight = this.dataDescription.windowBg.height;
			}
			else
			{
				this.dataDescription.windowBg.height = this.windowHeight;
			}
			UIPanel scrollPanel = this.dataDescription.rootParent.GetComponentInChildren<UIPanel>();
			if (!this.scrollViewTop.HasValue)
			{
				this.scrollViewTop = new int?(scrollPanel.topAnchor.absolute);
			}
			else
			{
				scrollPanel.topAnchor.absolute = this.scrollViewTop.Value;
			}
			// Tweens stay paused until the content is loaded and built, so the window does not
			// animate in empty.
			base.PauseTweens(true);
			this.tlpm.StartCoroutine(this.LoadDescriptionDisplayData(this.titleLanguageId, this.descriptionLanguageId, this.achievementReward, delegate
			{
				// After loading, if category 1 progress is all complete but its rewards are not
				// yet taken, the single-button row is forced, overriding what the load step chose.
				ExternalData.AchievementProgress achievementProgress = this.tlpm.ed.getAchievementProgress(1);
				if (achievementProgress.isAllcomplete && !achievementProgress.isAllcompleteAndGetRewards)
				{
					this.buttonNumber = 1;
				}
				this.SetDescriptionDisplayData(this.titleLanguageId, this.descriptionLanguageId, this.achievementReward);
				base.PauseTweens(false);
			}));
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
			}
			// Set after the coroutine starts; UpdateScrollView uses it every frame.
			this.descriptionScrollView = this.dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		/// <summary>
		/// When the page turns on, it is marked open. When the tweens stop after closing, the
		/// generated children are destroyed, the close callback runs once and achievement textures
		/// are cleared. Unlike the base UpdatePage, this does not touch tag scripts or
		/// descriptionStyle.
		/// </summary>
		public override void UpdatePage()
		{
			if (this.isOnChanged && this.isOn)
			{
				this.isOpenWindow = true;
			}
			if (this.isTweensOnChanged && !this.isTweensOn())
			{
				this.dataDescription.DestoryChildObjects();
				if (this.closeCallback != null)
				{
					this.closeCallback();
					this.closeCallback = null;
				}
				this.isOpenWindow = false;
				this.mpb.rm.ClearAchievementsTexture();
			}
			this.UpdateScrollView();
		}

		/// <summary>
		/// Hides the content panel with alpha 0 until ResizeDescriptionObject sets it back to 1,
		/// and clears the children left from the previous body.
		/// </summary>
		protected override void InitDescriptionObject()
		{
			base.InitDescriptionObject();
			UIPanel panel = this.dataDescription.rootParent.GetComponent<UIPanel>();
			panel.alpha = 0f;
			this.dataDescription.DestoryChildObjects();
		}

		public void ClearCloseCallback()
		{
			this.closeCallback = null;
		}

		public void SetCloseCallback(System.Action callback)
		{
			this.closeCallback = callback;
		}

		/// <summary>
		/// Opens the achievement that tpm.rankAchievementProgress points to. Returns false when
		/// there is no progress, or when no definition has that id or the id is 0. Otherwise it
		/// opens the achievement, clears its new-beginner mark and returns true.
		/// </summary>
		public bool OpenRankAchievement(bool isRewardEnable = true)
		{
			if (this.tlpm.rankAchievementProgress == null)
			{
				return false;
			}
			ShinobiAchievementsData shinobiAchievementsData = this.tlpm.ed.achievementsDataList.Find((ShinobiAchievementsData data) => data.id == this.tlpm.rankAchievementProgress.id);
			if (shinobiAchievementsData == null || shinobiAchievementsData.id == 0L)
			{
				return false;
			}
			// Daily achievements use today's date formatted yyyy-MM-dd; all others keep the fixed
			// default string.
			string dailyNowString = "0000-00-00";
			if (shinobiAchievementsData.category == (int)ShinobiAchievementsAsset.AchievementsCategory.Daily)
			{
				dailyNowString = TimeUtility.GetNow().ToString("yyyy-MM-dd");
			}
			Net.AchievementKeyData achievementKeyData = new Net.AchievementKeyData(shinobiAchievementsData.id, dailyNowString);
			this.OpenAchievement(shinobiAchievementsData, achievementKeyData, isRewardEnable);
			this.mpb.ed.userInfo.RemoveNewBeginner(shinobiAchievementsData.id);
			return true;
		}

		/// <summary>
		/// Ignored while a window is open. Looks up the jump scene in the startup achievement-open
		/// table, records the title and text ids, keeps the rewards only when _isRewardEnable is
		/// true, and transits to thisPageTransit.
		/// </summary>
		public virtual void OpenAchievement(ShinobiAchievementsData _achievementData, Net.AchievementKeyData _achievementKeyData, bool _isRewardEnable = false)
		{
			if (this.isOpenWindow)
			{
				return;
			}
			// Reset first, so a scene from an earlier achievement never carries over. The jump
			// button depends on this being non-empty, and it stays null when the table is missing
			// or has no match.
			this.tlpm.sceneString = null;
			if (this.mpb.nm.startUpData.m_achievement_open != null)
			{
				foreach (Net.AchievementOpenData openData in this.mpb.nm.startUpData.m_achievement_open.Values)
				{
					if (openData.achievement_id == _achievementData.id)
					{
						this.tlpm.sceneString = openData.scene;
						break;
					}
				}
			}
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.Achievement;
			// A fresh DescriptionDisplayData. Tag scripts created later receive it as their
			// parentDescription.
			this.descriptionData = new DescriptionDisplayData();
			this.titleLanguageId = _achievementData.languageTitleId;
			this.descriptionLanguageId = _achievementData.languageId;
			this.achievementReward = (_isRewardEnable ? _achievementData.rewardData : null);
			this.mpb.TransitPage(this.thisPageTransit);
		}

		/// <summary>
		/// Shows the first text page of data as a plain description with the given button row.
		/// data.textData must hold at least one entry.
		/// </summary>
		public void OpenAchievementDescription(DescriptionDisplayData data, int btnNum = 1)
		{
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.Description;
			this.descriptionData = data;
			this.titleLanguageId = data.textData[0].titleLangId;
			this.descriptionLanguageId = data.textData[0].textLangId;
			this.achievementReward = null;
			this.buttonNumber = btnNum;
			this.mpb.TransitPage(this.thisPageTransit);
		}

		/// <summary>
		/// Variant that takes only a text id: no title and no rewards.
		/// </summary>
		public void OpenAchievementDescription(string textLangId, int btnNum = 1)
		{
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.Description;
			this.descriptionData = new DescriptionDisplayData();
			this.titleLanguageId = string.Empty;
			this.descriptionLanguageId = textLangId;
			this.achievementReward = null;
			this.buttonNumber = btnNum;
			this.mpb.TransitPage(this.thisPageTransit);
		}

		public override void Close()
		{
			this.mpb.TransitPage(TransitMode.Tutorial_None);
		}

		/// <summary>
		/// Parses the text, leaving _title and _reward unused. It then loads each referenced
		/// achievement texture one at a time and calls succeeded.
		/// </summary>
		protected virtual IEnumerator LoadDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward, System.Action succeeded)
		{
			this.LoadDescriptionText(string.Empty, _textLanguageId);
			List<string> fileNames = base.GetDescriptionTextureFileNames();
			List<int> imageIds = this.mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.AchievementsTextures);
			using (List<int>.Enumerator enumerator = imageIds.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int imageId = enumerator.Current;
					string path = this.mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.AchievementsTextures, imageId);
					string name = System.IO.Path.GetFileNameWithoutExtension(path);
					if (fileNames.Contains(name) && !this.mpb.rm.ContainsAchievementsTexture(name))
					{
						bool isDone = false;
						SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.mpb.abrm.LoadAchievementsTextureCoroutine(imageId, delegate(Texture2D texture)
						{
							this.mpb.rm.SetAchievementsTexture(name, texture);
							isDone = true;
						}));
						while (!isDone)
						{
							yield return null;
						}
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
			yield break;
		}

		/// <summary>
		/// Runs in a different order from the achievement page. Buttons and rewards come first,
		/// then InitDescriptionObject clears old children before the body is built. The scroll top
		/// is shifted as for an untitled text.
		/// </summary>
		protected virtual void SetDescriptionDisplayData(string _title, string _textLanguageId, ShinobiAchievementsReward _reward = null)
		{
			this.SetButtonNumber(this.buttonNumber);
			this.SetRewards(_reward, this.dataBeginnerDescription.rewardPrefab, this.dataBeginnerDescription.rewardParent);
			this.InitDescriptionObject();
			base.SetDescriptionBody(this.dataDescription, TutorialPageManager.PageDescriptionBase.DisplayKind.Achievement, null);
			this.AdjustScrollViewTop(string.Empty);
		}

		/// <summary>
		/// Grows the background to windowHeight + rows × cellHeight + 60. With windowHeight 600 and
		/// two rows of cell height 100 this gives 860. With no reward, or zero rows, the list is
		/// hidden and the height is left as it is.
		/// </summary>
		protected void SetRewards(ShinobiAchievementsReward reward, GameObject rewardsPrefab, Transform rewardsParent)
		{
			bool hasRewards = false;
			if (reward != null)
			{
				if (this.rewardsItem == null)
				{
					this.rewardsItem = ResourceManager.CreateObject<AchievementsDescriptionRewards>(rewardsPrefab, rewardsParent);
				}
				int rowCount = this.rewardsItem.SetRewardItem(reward);
				if (rowCount > 0)
				{
					hasRewards = true;
					this.dataDescription.windowBg.height = this.windowHeight + rowCount * (int)this.rewardsItem.rewardGrid.cellHeight + 60;
				}
			}
			if (this.rewardsItem != null)
			{
				this.rewardsItem.gameObject.SetActive(hasRewards);
			}
		}

		/// <summary>
		/// Activates only the row that matches num; a value other than 1 or 2 hides both. A row
		/// that is not assigned is skipped.
		/// </summary>
		protected void SetButtonNumber(int num = 1)
		{
			if (this.dataBeginnerDescription.ButtonOneParent != null)
			{
				this.dataBeginnerDescription.ButtonOneParent.SetActive(num == 1);
			}
			if (this.dataBeginnerDescription.ButtonTwoParent != null)
			{
				this.dataBeginnerDescription.ButtonTwoParent.SetActive(num == 2);
			}
		}

		/// <summary>
		/// Only for an empty title: moves the scroll panel's top anchor down from scrollViewTop by
		/// the header label's height. It needs scrollViewTop to have been captured by StartPage.
		/// </summary>
		protected void AdjustScrollViewTop(string title)
		{
			if (string.IsNullOrEmpty(title))
			{
				UIPanel scrollPanel = this.dataDescription.rootParent.GetComponentInChildren<UIPanel>();
				scrollPanel.topAnchor.absolute = this.scrollViewTop.Value + (int)this.dataDescription.headerLabel.localSize.y;
			}
		}
	}

	/// <summary>
	/// Widgets shared by every description window: background, header labels, scroll content root
	/// and close button parent. It caches the background's first size and tracks objects parented
	/// elsewhere so they can be destroyed with the rest.
	/// </summary>
	[Serializable]
	public class DataDescriptionBase
	{
		/// <summary>
		/// A character class matching a single '[', '*' or ']'. A header that contains any of them
		/// goes to headerLabelCustom instead of headerLabel.
		/// </summary>
		public const string headerLabelCustomRegex = "[\\[*\\]]";

		public UISprite windowBg;

		public UILabel headerLabel;

		public UILabel headerLabelCustom;

		public GameObject rootParent;

		/// <summary>
		/// Background size captured on the first ResetWindowBg. Values below 1 mean nothing has
		/// been captured yet.
		/// </summary>
		protected int windowBgW;

		protected int windowBgH;

		public Transform closeBtnParent;

		/// <summary>
		/// Objects created under other parents, such as the yes and yes/no button rows, that must
		/// still be destroyed along with this description's children.
		/// </summary>
		protected List<GameObject> holdPositionObjCaches;

		/// <summary>
		/// The first call records the current size, and every call restores it. This undoes Width
		/// and Height style overrides and reward growth from the previous open.
		/// </summary>
		public void ResetWindowBg()
		{
			if (this.windowBgW < 1)
			{
				this.windowBgW = this.windowBg.width;
			}
			if (this.windowBgH < 1)
			{
				this.windowBgH = this.windowBg.height;
			}
			this.windowBg.width = this.windowBgW;
			this.windowBg.height = this.windowBgH;
		}

		public void AddHoldPositionObjCache(GameObject _gameObject)
		{
			if (this.holdPositionObjCaches == null)
			{
				this.holdPositionObjCaches = new List<GameObject>();
			}
			this.holdPositionObjCaches.Add(_gameObject);
		}

		/// <summary>
		/// Destroys all children of rootParent, then every cached held object. In play mode each
		/// one is unparented and destroyed at the end of the frame; outside play mode it is
		/// destroyed immediately. Entries already destroyed are skipped, and the cache is emptied
		/// afterwards.
		/// </summary>
		public void DestoryChildObjects()
		{
			NGUITools.DestroyChildren(this.rootParent.transform);
			bool isPlaying = Application.isPlaying;
			if (this.holdPositionObjCaches == null || this.holdPositionObjCaches.Count < 1)
			{
				return;
			}
			foreach (GameObject cachedObject in this.holdPositionObjCaches)
			{
				// Uses Unity's object test, so entries whose objects were already destroyed are
				// skipped.
				if (cachedObject)
				{
					Transform transform = cachedObject.transform;
					if (isPlaying)
					{
						if (transform)
						{
							transform.parent = null;
							UnityEngine.Object.Destroy(transform.gameObject);
						}
					}
					else
					{
						UnityEngine.Object.DestroyImmediate(transform.gameObject);
					}
				}
			}
			if (this.holdPositionObjCaches != null)
			{
				this.holdPositionObjCaches.Clear();
			}
		}
	}

	/// <summary>
	/// Prefabs shared by all description windows, one for each kind of object the markup can
	/// create.
	/// </summary>
	[Serializable]
	public class DataDescriptionCommon
	{
		public GameObject descriptionLabelPrefab;

		public GameObject descriptionTexturePrefab;

		public GameObject descriptionButtonPrefab;

		public GameObject descriptionBannerEventStageBasePrefab;

		public GameObject descriptionCharaIconPrefab;

		public GameObject descriptionMaterialIconPrefab;

		public GameObject descriptionItemIconPrefab;

		public GameObject descriptionTicketIconsPrefab;

		public GameObject descriptionLimitedIconsPrefab;

		public GameObject lotteryTicketPlayerCountPrefab;
	}

	/// <summary>
	/// Common engine for description windows. It parses markup, keeps style settings, creates and
	/// lays out widgets, and resets the scroll view once the content is ready. isOnTransitMode
	/// returns false here; subclasses supply their own mode.
	/// </summary>
	public class PageDescriptionBase : PageBase
	{
		/// <summary>
		/// Position and width that SetLabelWidget computes for a label placed relative to
		/// baseObject.
		/// </summary>
		public class LabelParameter
		{
			public Vector3 position;

			public int width;
		}

		/// <summary>
		/// One parsed piece of markup and, after CreateDescriptionObject, the widget made from it.
		/// ResizeDescriptionObject adds marginUp and marginDown around it when stacking.
		/// </summary>
		public class DescriptionObject
		{
			public TutorialPageManager.PageDescriptionBase.ObjectType objectType;

			public GameObject gameObject;

			public string labelString;

			public string fileName;

			public string[] paramScripts;

			public string linkScripts;

			public int marginUp;

			public int marginDown;

			/// <summary>
			/// Color.clear means no colour was given. The parser turns that into white for
			/// textures.
			/// </summary>
			public Color objectColor = Color.clear;
		}

		public enum DisplayKind
		{
			Description,
			ExceedLimit,
			Achievement,
			LotteryTicket,
			CutomMessage,
			Help
		}

		public enum ObjectType
		{
			Label,
			Texture,
			Button,
			External,
			Space,
			MultiButtons,
			CharaIcon,
			ItemIcon,
			SPRule,
			Text,
			EvolveMaterialIcon,
			TicketIcons,
			LimitedGemIcons,
			YesButton,
			YesOrNoButton
		}

		/// <summary>
		/// Bit flags collected while parsing inline style tags, so several tags can apply to the
		/// same following text. Italic is 2 by implicit numbering.
		/// </summary>
		public enum TextScripts
		{
			Bold = 1,
			Italic,
			Underlined = 4,
			Strikethrough = 8,
			Subscript = 16,
			Superscript = 32,
			Color = 64,
			Link = 128
		}

		/// <summary>
		/// Keys recognised in a (STYLE) block. Alignment and FontSize apply to labels, WindowType
		/// picks the window in PageDescriptionDisplay, and Width and Height override the
		/// background. Close sets a link that runs on close, RemoveIndention trims labels when it
		/// is "true", and CloseButtonColor chooses the close button type.
		/// </summary>
		protected static string StyleAlignment = "Alignment";

		protected static string StyleFontSize = "FontSize";

		protected static string StyleWindowType = "WindowType";

		protected static string StyleWidth = "Width";

		protected static string StyleHeight = "Height";

		protected static string StyleClose = "Close";

		protected static string StyleIndention = "RemoveIndention";

		protected static string StyleCloseButtonColor = "CloseButtonColor";

		/// <summary>
		/// Parsed (STYLE) properties for the current text, or null when there are none. Reset
		/// before each parse and dropped when the page closes.
		/// </summary>
		private Dictionary<string, string> descriptionStyle;

		protected DescriptionDisplayData descriptionData;

		/// <summary>
		/// Index of the text page being shown in descriptionData.textData.
		/// </summary>
		protected int descriptionIdx;

		protected string titleLanguageId;

		protected string descriptionLanguageId;

		protected TutorialPageManager.PageDescriptionBase.DisplayKind displayKind;

		/// <summary>
		/// The first texture created for an achievement display. Labels and textures can be placed
		/// relative to it, and once it is set, ResizeDescriptionObject stops stacking objects and
		/// only sets their depth.
		/// </summary>
		protected GameObject baseObject;

		protected UIScrollView descriptionScrollView;

		/// <summary>
		/// True from the moment the page turns on until its close tweens end. OpenAchievement
		/// refuses to open while it is set.
		/// </summary>
		protected bool isOpenWindow;

		/// <summary>
		/// Set by ResizeDescriptionObject when layout is finished; the scroll view reset waits for
		/// it.
		/// </summary>
		protected bool isSetDescriptionObject;

		/// <summary>
		/// True once the scroll view has been reset for the current content, so the reset happens
		/// once per body.
		/// </summary>
		protected bool isReseedtScrollView;

		/// <summary>
		/// Set when a markup button links to close or to the previous scene. PageDescriptionDisplay
		/// then hides its own close button.
		/// </summary>
		protected bool isExistCloseButton;

		/// <summary>
		/// Scene that was active when the display opened. A button whose link parses to this scene
		/// counts as a close button.
		/// </summary>
		protected TransitParam previousScene;

		public int cacheScrollBarSize;

		public static readonly float yesButtonHeightRate = 0.36f;

		public static readonly int yesButtonScrollBarSize = 120;

		/// <summary>
		/// Current parsed objects in display order, rebuilt on every parse.
		/// </summary>
		protected List<TutorialPageManager.PageDescriptionBase.DescriptionObject> descriptionObjectList = new List<TutorialPageManager.PageDescriptionBase.DescriptionObject>();

		protected string headerText = string.Empty;

		private string _closeLink = string.Empty;

		/// <summary>
		/// Its value1 and value2 are read for format strings even in non-achievement displays.
		/// achievementData must therefore be non-null whenever a title is loaded.
		/// </summary>
		private TutorialPageManager.DataPageBeginnerAchievement dataBeginnerAchievement
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageBeginnerAchievement;
			}
		}

		protected virtual TutorialPageManager.DataDescriptionCommon dataDescriptionCommon
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataDescriptionCommon;
			}
		}

		public TutorialPageManager.PageDescriptionBase.DisplayKind getDisplayKind
		{
			get
			{
				return this.displayKind;
			}
		}

		public string closeLink
		{
			get
			{
				return this._closeLink;
			}
		}

		public void ResetCloseLink()
		{
			this._closeLink = string.Empty;
		}

		public bool isOpenDescription
		{
			get
			{
				return this.isOpenWindow;
			}
		}

		protected bool isDescriptionStyleContainsKey(string _key)
		{
			return this.descriptionStyle != null && this.descriptionStyle.ContainsKey(_key);
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for an absent key, so callers test
		/// with isDescriptionStyleContainsKey first.
		/// </summary>
		protected string DescriptionStyleValue(string _key)
		{
			if (this.descriptionStyle != null)
			{
				return this.descriptionStyle[_key];
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns 0 when there is no style or the value is not an integer.
		/// </summary>
		protected int intDescriptionStyleValue(string _key)
		{
			int result = 0;
			if (this.descriptionStyle != null && int.TryParse(this.descriptionStyle[_key], out result))
			{
				return result;
			}
			return 0;
		}

		public PageDescriptionBase(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		/// <summary>
		/// Does not call base.Start; page setup goes to StartPage, which subclasses override.
		/// </summary>
		public override void Start()
		{
			this.StartPage();
		}

		public override void End()
		{
			base.End();
			this.CloseSystemColliderEnable();
		}

		/// <summary>
		/// Turns the system collider off, but leaves it on while a common dialog or a network error
		/// dialog is open.
		/// </summary>
		private void CloseSystemColliderEnable()
		{
			if (!SingleObject<CommonManager>.isInstance)
			{
				return;
			}
			if (this.cm.pageManager == null)
			{
				return;
			}
			if (this.cm.isOpenCommonDialogOpen)
			{
				return;
			}
			if (this.cm.isOpenNetworkErrorDialogOpen)
			{
				return;
			}
			SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();
			this.UpdatePage();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return false;
		}

		public virtual void StartPage()
		{
		}

		/// <summary>
		/// When the page turns on, it enables the system collider and marks the window open. When
		/// the tweens stop, it runs the close clean-up. UpdateScrollView runs every frame.
		/// </summary>
		public virtual void UpdatePage()
		{
			if (this.isOnChanged && this.isOn)
			{
				if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
				{
					SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
				}
				this.isOpenWindow = true;
			}
			if (this.isTweensOnChanged && !this.isTweensOn())
			{
				this.TweensChangedClose();
			}
			this.UpdateScrollView();
		}

		/// <summary>
		/// Only External objects reach the Destroy call; every other type continues the loop. For
		/// those, the tag script is told to destroy itself. Then the style is dropped and the open
		/// and layout flags are cleared.
		/// </summary>
		protected virtual void TweensChangedClose()
		{
			for (int i = 0; i < this.descriptionObjectList.Count; i++)
			{
				TutorialPageManager.PageDescriptionBase.ObjectType objectType = this.descriptionObjectList[i].objectType;
				switch (objectType)
				{
				default:
					switch (objectType)
					{
					case TutorialPageManager.PageDescriptionBase.ObjectType.Text:
					case TutorialPageManager.PageDescriptionBase.ObjectType.EvolveMaterialIcon:
					case TutorialPageManager.PageDescriptionBase.ObjectType.TicketIcons:
					case TutorialPageManager.PageDescriptionBase.ObjectType.LimitedGemIcons:
					case TutorialPageManager.PageDescriptionBase.ObjectType.YesButton:
					case TutorialPageManager.PageDescriptionBase.ObjectType.YesOrNoButton:
						continue;
					case TutorialPageManager.PageDescriptionBase.ObjectType.External:
						break;
					default:
						continue;
					}
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.Label:
				case TutorialPageManager.PageDescriptionBase.ObjectType.Texture:
				case TutorialPageManager.PageDescriptionBase.ObjectType.Button:
				case TutorialPageManager.PageDescriptionBase.ObjectType.Space:
				case TutorialPageManager.PageDescriptionBase.ObjectType.MultiButtons:
				case TutorialPageManager.PageDescriptionBase.ObjectType.CharaIcon:
				case TutorialPageManager.PageDescriptionBase.ObjectType.ItemIcon:
				case TutorialPageManager.PageDescriptionBase.ObjectType.SPRule:
					continue;
				}
				CommonDescriptionTagScript tagScript = this.descriptionObjectList[i].gameObject.GetComponent<CommonDescriptionTagScript>();
				if (tagScript != null)
				{
					tagScript.Destroy();
				}
			}
			if (this.descriptionStyle != null)
			{
				this.descriptionStyle.Clear();
			}
			this.descriptionStyle = null;
			this.isOpenWindow = false;
			this.isSetDescriptionObject = false;
		}

		/// <summary>
		/// Runs the Close style link if one was set, clears it, and transits to Tutorial_None.
		/// </summary>
		public virtual void Close()
		{
			if (!string.IsNullOrEmpty(this._closeLink))
			{
				// The link is handed to DescriptionClickURL the same way a clicked link is.
				DescriptionClickURL.UrlWorkFromString(this._closeLink, null, true);
			}
			this._closeLink = string.Empty;
			this.mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// Once the content is laid out and the window is open, it resets the scroll view to its
		/// start one time, with its spring panel disabled and the scroll view switched off. The
		/// scroll view is re-enabled on every frame the page is in and idle. Returns whether the
		/// reset has happened.
		/// </summary>
		protected bool UpdateScrollView()
		{
			if (this.isSetDescriptionObject && this.isOpenWindow && !this.isReseedtScrollView && this.descriptionScrollView != null && NGUITools.GetActive(this.descriptionScrollView))
			{
				SpringPanel springPanel = this.descriptionScrollView.GetComponent<SpringPanel>();
				if (springPanel != null)
				{
					springPanel.enabled = false;
				}
				this.descriptionScrollView.ResetPosition();
				this.isReseedtScrollView = true;
				this.descriptionScrollView.enabled = false;
			}
			if (this.isPageIn && !this.isTweenActive())
			{
				this.descriptionScrollView.enabled = true;
			}
			return this.isReseedtScrollView;
		}

		protected virtual void SetDescriptionDisplayData()
		{
		}

		/// <summary>
		/// Clears the flags so the next body is laid out again and the scroll view is reset again.
		/// </summary>
		protected virtual void InitDescriptionObject()
		{
			this.isReseedtScrollView = false;
			this.isSetDescriptionObject = false;
			this.isExistCloseButton = false;
		}

		/// <summary>
		/// Resolves the title and text from description data, falling back to language data when
		/// that lookup is empty. The title is a format string filled with value1 and value2, so
		/// "{0} wins" with value1 5 becomes "5 wins". An empty title id leaves the header empty.
		/// </summary>
		protected void LoadDescriptionText(string titleLangId, string textLangId)
		{
			this.headerText = string.Empty;
			if (!string.IsNullOrEmpty(titleLangId))
			{
				string titleFormat = this.mpb.ed.GetDescriptionDataText(titleLangId);
				if (string.IsNullOrEmpty(titleFormat))
				{
					titleFormat = this.mpb.ed.GetLanguageData(titleLangId);
				}
				this.headerText = string.Format(titleFormat, this.dataBeginnerAchievement.achievementData.value1, this.dataBeginnerAchievement.achievementData.value2);
			}
			string descriptionDataText = this.mpb.ed.GetDescriptionDataText(textLangId);
			if (string.IsNullOrEmpty(descriptionDataText))
			{
				descriptionDataText = this.mpb.ed.GetLanguageData(textLangId);
			}
			// Reset before parsing, so only a (STYLE) block in this text applies.
			this.descriptionStyle = null;
			this.StringToDescriptionObjectList(descriptionDataText);
		}

		/// <summary>
		/// Applies the style overrides for width, height, close link and close button colour,
		/// chooses the header label, creates all widgets and starts the layout coroutine. The close
		/// link is cleared first so a link from the previous text never carries over.
		/// </summary>
		protected void SetDescriptionBody(TutorialPageManager.DataDescriptionBase dataDescription, TutorialPageManager.PageDescriptionBase.DisplayKind kind, CommonButtonSetting _buttonSetting = null)
		{
			this.isSetDescriptionObject = false;
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleWidth))
			{
				dataDescription.windowBg.width = this.intDescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleWidth);
			}
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleHeight))
			{
				dataDescription.windowBg.height = this.intDescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleHeight);
			}
			this._closeLink = string.Empty;
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleClose))
			{
				this._closeLink = this.DescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleClose);
			}
			// Unity's object test, so a destroyed button counts as absent.
			if (_buttonSetting)
			{
				CommonButtonSetting.ButtonType _buttonType = CommonButtonSetting.ButtonType.orange;
				if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleCloseButtonColor))
				{
					// The style value is cast straight to the button type enum.
					_buttonType = (CommonButtonSetting.ButtonType)this.intDescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleCloseButtonColor);
				}
				_buttonSetting.SetButtonType(_buttonType, false, null);
			}
			if (Regex.IsMatch(this.headerText, TutorialPageManager.DataDescriptionBase.headerLabelCustomRegex))
			{
				dataDescription.headerLabel.enabled = false;
				if (dataDescription.headerLabelCustom)
				{
					dataDescription.headerLabelCustom.enabled = true;
					dataDescription.headerLabelCustom.text = string.Format("{0}", this.headerText);
				}
			}
			else
			{
				dataDescription.headerLabel.enabled = true;
				dataDescription.headerLabel.text = this.headerText;
				if (dataDescription.headerLabelCustom)
				{
					dataDescription.headerLabelCustom.enabled = false;
				}
			}
			// Widgets are created now. Sizing and stacking wait in the coroutine, because label
			// sizes depend on fonts that may still be changing.
			this.CreateDescriptionObject(dataDescription, this.descriptionObjectList, kind);
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.ResizeDescriptionObject(dataDescription));
		}

		/// <summary>
		/// Same as the overload above without the close button styling.
		/// </summary>
		protected void SetDescriptionBody(TutorialPageManager.DataDescriptionBase dataDescription, TutorialPageManager.PageDescriptionBase.DisplayKind kind)
		{
			this.isSetDescriptionObject = false;
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleWidth))
			{
				dataDescription.windowBg.width = this.intDescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleWidth);
			}
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleHeight))
			{
				dataDescription.windowBg.height = this.intDescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleHeight);
			}
			this._closeLink = string.Empty;
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleClose))
			{
				this._closeLink = this.DescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleClose);
			}
			if (Regex.IsMatch(this.headerText, TutorialPageManager.DataDescriptionBase.headerLabelCustomRegex))
			{
				dataDescription.headerLabel.enabled = false;
				if (dataDescription.headerLabelCustom)
				{
					dataDescription.headerLabelCustom.enabled = true;
					dataDescription.headerLabelCustom.text = string.Format("{0}", this.headerText);
				}
			}
			else
			{
				dataDescription.headerLabel.enabled = true;
				dataDescription.headerLabel.text = this.headerText;
				if (dataDescription.headerLabelCustom)
				{
					dataDescription.headerLabelCustom.enabled = false;
				}
			}
			this.CreateDescriptionObject(dataDescription, this.descriptionObjectList, kind);
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.ResizeDescriptionObject(dataDescription));
		}

		/// <summary>
		/// Splits the text on '[' and ']' and classifies each piece by the tag it contains. Object
		/// tags create an entry and reset all pending state, while (STYLE) and (LABEL) only set
		/// pending data. Inline style tags set bits that become NGUI markup on the next plain-text
		/// piece. The checks run in order, so a piece holding two tags takes the first branch that
		/// matches.
		/// </summary>
		protected void StringToDescriptionObjectList(string descriptionText)
		{
			string tag2D = "(2D)";
			string tagLabel = "(LABEL)";
			string tagButton = "(BUTTON)";
			string tagExtension = "(EXTENSION)";
			string tagSpace = "(SPACE)";
			string tagMultiButtons = "(MULTIBUTTONS)";
			string tagCharaIcon = "(CHARAICON)";
			string tagItemIcon = "(ITEMICON)";
			string tagSpRule = "(SPRULE)";
			string tagText = "(TEXT)";
			string tagEvolveMaterialIcon = "(EVOLVEMATERIALICON)";
			string tagTicketIcons = "(TICKETICONS)";
			string tagLimitedGemIcons = "(LIMITEDGEMICONS)";
			string tagYesButton = "(YESBUTTON)";
			string tagYesOrNoButton = "(YESORNOBUTTON)";
			string tagLink = "(LINK)";
			string tagLinkEnd = "(/LINK)";
			string tagColor = "(COLOR)";
			string tagColorEnd = "(/COLOR)";
			string tagBold = "(B)";
			string tagItalic = "(I)";
			string tagUnderlined = "(U)";
			string tagStrikethrough = "(S)";
			string tagSubscript = "(SUB)";
			string tagSuperscript = "(SUP)";
			string tagBoldEnd = "(/B)";
			string tagItalicEnd = "(/I)";
			string tagUnderlinedEnd = "(/U)";
			string tagStrikethroughEnd = "(/S)";
			string tagSubscriptEnd = "(/SUB)";
			string tagSuperscriptEnd = "(/SUP)";
			// For example "Hi [(B)]there[(/B)] you" splits into "Hi ", "(B)", "there", "(/B)", "
			// you", and empty pieces are dropped. "there" becomes "[b]there" and " you" becomes
			// "[/b] you". The merge below joins them into one label.
			List<string> pieces = ArrayExtention.ToList<string>(descriptionText.Split(new string[]
			{
				"[",
				"]"
			}, StringSplitOptions.RemoveEmptyEntries));
			// Pending state that tag pieces carry to the next object: parameters from (LABEL), a
			// link, a colour, and the open and close style bits.
			string[] paramScripts = null;
			string linkScripts = null;
			Color objectColor = Color.clear;
			int openScripts = 0;
			int closeScripts = 0;
			List<TutorialPageManager.PageDescriptionBase.DescriptionObject> objectList = new List<TutorialPageManager.PageDescriptionBase.DescriptionObject>();
			foreach (string piece in pieces)
			{
				TutorialPageManager.PageDescriptionBase.DescriptionObject item = new TutorialPageManager.PageDescriptionBase.DescriptionObject();
				// The text after (2D) is split on parentheses. With two parts the first is
				// comma-separated placement and the second the file name, so "(2D)(left,up)icon"
				// gives params left and up with file icon. With one part it is only the file name.
				if (piece.Contains(tag2D))
				{
					int tagIndex = piece.IndexOf(tag2D);
					string[] parts = piece.Remove(tagIndex, tag2D.Length).Split(new string[]
					{
						"(",
						")"
					}, StringSplitOptions.RemoveEmptyEntries);
					string[] textureParams;
					string fileName;
					if (parts.Length > 1)
					{
						textureParams = parts[0].Split(new string[]
						{
							","
						}, StringSplitOptions.RemoveEmptyEntries);
						fileName = parts[1];
					}
					else
					{
						textureParams = null;
						fileName = parts[0];
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.Texture;
					item.fileName = fileName;
					item.paramScripts = textureParams;
					item.linkScripts = linkScripts;
					// A texture without an explicit colour is tinted white.
					if (objectColor != Color.clear)
					{
						item.objectColor = objectColor;
					}
					else
					{
						item.objectColor = Color.white;
					}
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagButton))
				{
					int tagIndex = piece.IndexOf(tagButton);
					string[] parts = piece.Remove(tagIndex, tagButton.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					string labelString = parts[0];
					if (parts.Length > 1)
					{
						string[] properties = new string[parts.Length - 1];
						Array.Copy(parts, 1, properties, 0, properties.Length);
						Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(properties);
						List<string> buttonParams = new List<string>();
						foreach (KeyValuePair<string, string> property in tagProperty)
						{
							if (property.Key == "Link")
							{
								linkScripts = property.Value;
							}
							else
							{
								buttonParams.Add(property.Value);
							}
						}
						if (buttonParams.Count > 0)
						{
							paramScripts = buttonParams.ToArray();
						}
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.Button;
					item.labelString = labelString;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagExtension))
				{
					int tagIndex = piece.IndexOf(tagExtension);
					string[] parts = piece.Remove(tagIndex, tagExtension.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					string fileName = parts[0];
					if (parts.Length > 1)
					{
						paramScripts = new string[parts.Length - 1];
						Array.Copy(parts, 1, paramScripts, 0, paramScripts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.External;
					item.fileName = fileName;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagSpace))
				{
					int tagIndex = piece.IndexOf(tagSpace);
					string[] parts = piece.Remove(tagIndex, tagSpace.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length > 0)
					{
						paramScripts = new string[parts.Length];
						Array.Copy(parts, 0, paramScripts, 0, paramScripts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.Space;
					item.paramScripts = paramScripts;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagMultiButtons))
				{
					int tagIndex = piece.IndexOf(tagMultiButtons);
					string[] parts = piece.Remove(tagIndex, tagMultiButtons.Length).Split(new string[]
					{
						"{",
						"}"
					}, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length > 1)
					{
						List<string> buttonLabels = new List<string>();
						for (int i = 0; i < parts.Length; i++)
						{
							string buttonLabel = parts[i].Trim();
							if (buttonLabel != ",")
							{
								buttonLabels.Add(buttonLabel);
							}
						}
						if (buttonLabels.Count > 0)
						{
							paramScripts = buttonLabels.ToArray();
						}
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.MultiButtons;
					item.paramScripts = paramScripts;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagYesButton))
				{
					int tagIndex = piece.IndexOf(tagYesButton);
					string[] parts = piece.Remove(tagIndex, tagYesButton.Length).Split(new string[]
					{
						"<",
						">"
					}, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length > 1)
					{
						List<string> buttonLabels = new List<string>();
						for (int j = 0; j < parts.Length; j++)
						{
							string buttonLabel = parts[j].Trim();
							if (buttonLabel != ",")
							{
								buttonLabels.Add(buttonLabel);
							}
						}
						if (buttonLabels.Count > 0)
						{
							paramScripts = buttonLabels.ToArray();
						}
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.YesButton;
					item.paramScripts = paramScripts;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagYesOrNoButton))
				{
					int tagIndex = piece.IndexOf(tagYesOrNoButton);
					string[] parts = piece.Remove(tagIndex, tagYesOrNoButton.Length).Split(new string[]
					{
						"<",
						">"
					}, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length > 1)
					{
						List<string> buttonLabels = new List<string>();
						for (int k = 0; k < parts.Length; k++)
						{
							string buttonLabel = parts[k].Trim();
							if (buttonLabel != ",")
							{
								buttonLabels.Add(buttonLabel);
							}
						}
						if (buttonLabels.Count > 0)
						{
							paramScripts = buttonLabels.ToArray();
						}
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.YesOrNoButton;
					item.paramScripts = paramScripts;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagCharaIcon))
				{
					int tagIndex = piece.IndexOf(tagCharaIcon);
					string[] parts = piece.Remove(tagIndex, tagCharaIcon.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					paramScripts = new string[parts.Length];
					if (parts.Length > 0)
					{
						Array.Copy(parts, paramScripts, parts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.CharaIcon;
					item.fileName = string.Empty;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagTicketIcons))
				{
					int tagIndex = piece.IndexOf(tagTicketIcons);
					string[] parts = piece.Remove(tagIndex, tagTicketIcons.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					paramScripts = new string[parts.Length];
					if (parts.Length > 0)
					{
						Array.Copy(parts, paramScripts, parts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.TicketIcons;
					item.fileName = string.Empty;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagEvolveMaterialIcon))
				{
					int tagIndex = piece.IndexOf(tagEvolveMaterialIcon);
					string[] parts = piece.Remove(tagIndex, tagEvolveMaterialIcon.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					paramScripts = new string[parts.Length];
					if (parts.Length > 0)
					{
						Array.Copy(parts, paramScripts, parts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.EvolveMaterialIcon;
					item.fileName = string.Empty;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagItemIcon))
				{
					int tagIndex = piece.IndexOf(tagItemIcon);
					string[] parts = piece.Remove(tagIndex, tagItemIcon.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					paramScripts = new string[parts.Length];
					if (parts.Length > 0)
					{
						Array.Copy(parts, paramScripts, parts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.ItemIcon;
					item.fileName = string.Empty;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagLimitedGemIcons))
				{
					int tagIndex = piece.IndexOf(tagLimitedGemIcons);
					string[] parts = piece.Remove(tagIndex, tagLimitedGemIcons.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					paramScripts = new string[parts.Length];
					if (parts.Length > 0)
					{
						Array.Copy(parts, paramScripts, parts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.LimitedGemIcons;
					item.fileName = string.Empty;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagSpRule))
				{
					int tagIndex = piece.IndexOf(tagSpRule);
					string[] parts = piece.Remove(tagIndex, tagSpRule.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					paramScripts = new string[parts.Length];
					if (parts.Length > 0)
					{
						Array.Copy(parts, paramScripts, parts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.SPRule;
					item.fileName = string.Empty;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains(tagText))
				{
					int tagIndex = piece.IndexOf(tagText);
					string[] parts = piece.Remove(tagIndex, tagText.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					paramScripts = new string[parts.Length];
					if (parts.Length > 0)
					{
						Array.Copy(parts, paramScripts, parts.Length);
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.Text;
					item.fileName = string.Empty;
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				else if (piece.Contains("(STYLE)"))
				{
					int tagIndex = piece.IndexOf("(STYLE)");
					string[] parts = piece.Remove(tagIndex, "(STYLE)".Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					this.SetDiscriptionStyle(parts);
					continue;
				}
				else if (piece.Contains(tagLabel))
				{
					int tagIndex = piece.IndexOf(tagLabel);
					paramScripts = piece.Remove(tagIndex, tagLabel.Length).Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					continue;
				}
				else if (piece == tagBold)
				{
					// Opening modifiers set bits in openScripts and closing ones in closeScripts. Both are
					// turned into NGUI tags on the next plain-text piece.
					openScripts |= (int)TextScripts.Bold;
					continue;
				}
				else if (piece == tagItalic)
				{
					openScripts |= (int)TextScripts.Italic;
					continue;
				}
				else if (piece == tagUnderlined)
				{
					openScripts |= (int)TextScripts.Underlined;
					continue;
				}
				else if (piece == tagStrikethrough)
				{
					openScripts |= (int)TextScripts.Strikethrough;
					continue;
				}
				else if (piece == tagSubscript)
				{
					openScripts |= (int)TextScripts.Subscript;
					continue;
				}
				else if (piece == tagSuperscript)
				{
					openScripts |= (int)TextScripts.Superscript;
					continue;
				}
				else if (piece.Contains(tagColor))
				{
					openScripts |= (int)TextScripts.Color;
					int tagIndex = piece.IndexOf(tagColor);
					string colorCode = piece.Remove(tagIndex, tagColor.Length);
					ColorUtility.TryParseHtmlString(colorCode, out objectColor);
					continue;
				}
				else if (piece.Contains(tagLink))
				{
					openScripts |= (int)TextScripts.Link;
					int tagIndex = piece.IndexOf(tagLink);
					linkScripts = piece.Remove(tagIndex, tagLink.Length);
					continue;
				}
				else if (piece == tagBoldEnd)
				{
					closeScripts |= (int)TextScripts.Bold;
					continue;
				}
				else if (piece == tagItalicEnd)
				{
					closeScripts |= (int)TextScripts.Italic;
					continue;
				}
				else if (piece == tagUnderlinedEnd)
				{
					closeScripts |= (int)TextScripts.Underlined;
					continue;
				}
				else if (piece == tagStrikethroughEnd)
				{
					closeScripts |= (int)TextScripts.Strikethrough;
					continue;
				}
				else if (piece == tagSubscriptEnd)
				{
					closeScripts |= (int)TextScripts.Subscript;
					continue;
				}
				else if (piece == tagSuperscriptEnd)
				{
					closeScripts |= (int)TextScripts.Superscript;
					continue;
				}
				else if (piece.Contains(tagColorEnd))
				{
					closeScripts |= (int)TextScripts.Color;
					continue;
				}
				else if (piece.Contains(tagLinkEnd))
				{
					closeScripts |= (int)TextScripts.Link;
					continue;
				}
				else
				{
					// Closing tags are written before opening tags, and all pending state is reset
					// after the piece, so each opening tag applies only to the text piece right
					// after it.
					string tagPrefix = string.Empty;
					if ((closeScripts & (int)TextScripts.Bold) > 0)
					{
						tagPrefix += "[/b]";
					}
					if ((closeScripts & (int)TextScripts.Italic) > 0)
					{
						tagPrefix += "[/i]";
					}
					if ((closeScripts & (int)TextScripts.Underlined) > 0)
					{
						tagPrefix += "[/u]";
					}
					if ((closeScripts & (int)TextScripts.Strikethrough) > 0)
					{
						tagPrefix += "[/s]";
					}
					if ((closeScripts & (int)TextScripts.Subscript) > 0)
					{
						tagPrefix += "[/sub]";
					}
					if ((closeScripts & (int)TextScripts.Superscript) > 0)
					{
						tagPrefix += "[/sup]";
					}
					if ((closeScripts & (int)TextScripts.Color) > 0)
					{
						tagPrefix += "[-]";
					}
					if ((closeScripts & (int)TextScripts.Link) > 0)
					{
						tagPrefix += "[/u][/url]";
					}
					if ((openScripts & (int)TextScripts.Bold) > 0)
					{
						tagPrefix += "[b]";
					}
					if ((openScripts & (int)TextScripts.Italic) > 0)
					{
						tagPrefix += "[i]";
					}
					if ((openScripts & (int)TextScripts.Underlined) > 0)
					{
						tagPrefix += "[u]";
					}
					if ((openScripts & (int)TextScripts.Strikethrough) > 0)
					{
						tagPrefix += "[s]";
					}
					if ((openScripts & (int)TextScripts.Subscript) > 0)
					{
						tagPrefix += "[sub]";
					}
					if ((openScripts & (int)TextScripts.Superscript) > 0)
					{
						tagPrefix += "[sup]";
					}
					// The colour becomes an NGUI [RRGGBB] tag.
					if ((openScripts & (int)TextScripts.Color) > 0)
					{
						tagPrefix = string.Concat(new string[]
						{
							tagPrefix,
							"[",
							ColorUtility.ToHtmlStringRGB(objectColor),
							"]"
						});
					}
					if ((openScripts & (int)TextScripts.Link) > 0)
					{
						tagPrefix = tagPrefix + "[url=" + linkScripts + "][u]";
					}
					item.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.Label;
					item.labelString = tagPrefix + piece;
					// The label keeps any (LABEL) parameters, and its link is stored as well so
					// CreateLabel can attach it.
					item.paramScripts = paramScripts;
					item.linkScripts = linkScripts;
					item.objectColor = objectColor;
					paramScripts = null;
					linkScripts = null;
					objectColor = Color.clear;
					openScripts = 0;
					closeScripts = 0;
				}
				objectList.Add(item);
			}
			// Second pass: a Label absorbs the following Labels until a non-label or a label with
			// (LABEL) parameters, so three plain pieces become one label. Empty labels are
			// dropped, and each label is wrapped in [000000]...[-] so its text defaults to black.
			// Other entries are copied as they are.
			this.descriptionObjectList.Clear();
			for (int l = 0; l < objectList.Count; l++)
			{
				TutorialPageManager.PageDescriptionBase.DescriptionObject descriptionObject = objectList[l];
				if (descriptionObject.objectType == TutorialPageManager.PageDescriptionBase.ObjectType.Label)
				{
					for (int m = l + 1; m < objectList.Count; m++)
					{
						TutorialPageManager.PageDescriptionBase.DescriptionObject nextObject = objectList[m];
						if (nextObject.objectType != TutorialPageManager.PageDescriptionBase.ObjectType.Label || nextObject.paramScripts != null)
						{
							break;
						}
						descriptionObject.labelString += nextObject.labelString;
						l++;
					}
					string labelString = descriptionObject.labelString;
					if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleIndention) && this.DescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleIndention) == "true")
					{
						labelString = descriptionObject.labelString.Trim();
					}
					if (string.IsNullOrEmpty(labelString))
					{
						continue;
					}
					StringBuilder builderInstance = TS.Utility.getBuilderInstance();
					builderInstance.Append("[000000]");
					builderInstance.Append(labelString);
					builderInstance.Append("[-]");
					descriptionObject.labelString = builderInstance.ToString();
				}
				this.descriptionObjectList.Add(descriptionObject);
			}
		}

		protected virtual void SetDiscriptionStyle(string[] _styleText)
		{
			this.descriptionStyle = CommonDescriptionTagScript.GetTagProperty(_styleText);
		}

		/// <summary>
		/// Creates one widget per entry according to its type and stores it back on the entry for
		/// layout.
		/// </summary>
		protected void CreateDescriptionObject(TutorialPageManager.DataDescriptionBase dataPageBase, List<TutorialPageManager.PageDescriptionBase.DescriptionObject> _descriptionList, TutorialPageManager.PageDescriptionBase.DisplayKind kind)
		{
			for (int i = 0; i < _descriptionList.Count; i++)
			{
				switch (_descriptionList[i].objectType)
				{
				case TutorialPageManager.PageDescriptionBase.ObjectType.Label:
					_descriptionList[i].gameObject = this.CreateLabel(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.Texture:
					_descriptionList[i].gameObject = this.CreateTexture(dataPageBase, _descriptionList[i], kind);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.Button:
					_descriptionList[i].gameObject = this.CreateButton(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.External:
					_descriptionList[i].gameObject = this.CreateTagScript(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.Space:
					_descriptionList[i].gameObject = this.CreateSpace(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.MultiButtons:
					_descriptionList[i].gameObject = this.CreateMultiButtons(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.CharaIcon:
					_descriptionList[i].gameObject = this.CreateCharaIcon(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.TicketIcons:
					_descriptionList[i].gameObject = this.CreateTicketIcons(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.EvolveMaterialIcon:
					_descriptionList[i].gameObject = this.CreateEvolveMaterialIcon(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.ItemIcon:
					_descriptionList[i].gameObject = this.CreateItemIcon(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.LimitedGemIcons:
					_descriptionList[i].gameObject = this.CreateLimitedGemIcons(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.SPRule:
					_descriptionList[i].gameObject = this.CreateSPRuleList(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.Text:
					_descriptionList[i].gameObject = this.CreateText(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.YesButton:
					_descriptionList[i].gameObject = this.CreateYesButton(dataPageBase, _descriptionList[i]);
					break;
				case TutorialPageManager.PageDescriptionBase.ObjectType.YesOrNoButton:
					_descriptionList[i].gameObject = this.CreateYesOrNoButton(dataPageBase, _descriptionList[i]);
					break;
				}
			}
		}

		/// <summary>
		/// Instantiates the label prefab under rootParent and attaches the link if there is one.
		/// With (LABEL) parameters and a baseObject, the label is placed by SetLabelWidget at size
		/// 22 with spacing 10 and its text formatted with value1. Otherwise it spans the panel at
		/// the clip centre with the raw text. Style alignment and font size apply last.
		/// </summary>
		protected GameObject CreateLabel(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			TutorialPageManager.PageDescriptionBase.LabelParameter labelParameter = null;
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionLabelPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			if (!string.IsNullOrEmpty(description.linkScripts))
			{
				DescriptionClickURL clickUrl = gameObject.GetComponent<DescriptionClickURL>();
				if (clickUrl != null)
				{
					clickUrl.SetUrlText(description.linkScripts, false);
				}
			}
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			UILabel label = gameObject.GetComponent<UILabel>();
			if (description.paramScripts != null)
			{
				labelParameter = this.SetLabelWidget(description.paramScripts);
			}
			string formattedText = string.Empty;
			// Formatting errors are caught, leaving formattedText empty; only the positioned
			// branch uses it.
			try
			{
				formattedText = string.Format(description.labelString, this.dataBeginnerAchievement.achievementData.value1);
			}
			catch (Exception)
			{
			}
			if (labelParameter != null && this.baseObject != null)
			{
				label.transform.localPosition = labelParameter.position;
				label.width = labelParameter.width;
				label.fontSize = 22;
				label.spacingY = 10;
				label.text = formattedText;
			}
			else
			{
				label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				label.width = (int)panel.width;
				label.text = description.labelString;
			}
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleAlignment))
			{
				string alignment = this.descriptionStyle[TutorialPageManager.PageDescriptionBase.StyleAlignment];
				if (alignment != null)
				{
					// Only Left, Center and Right are recognised; any other value keeps the
					// prefab's alignment.
					if (!(alignment == "Left"))
					{
						if (!(alignment == "Center"))
						{
							if (alignment == "Right")
							{
								label.alignment = NGUIText.Alignment.Right;
							}
						}
						else
						{
							label.alignment = NGUIText.Alignment.Center;
						}
					}
					else
					{
						label.alignment = NGUIText.Alignment.Left;
					}
				}
			}
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleFontSize))
			{
				label.fontSize = this.intDescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleFontSize);
			}
			return gameObject;
		}

		/// <summary>
		/// Like CreateLabel, but the parameters are read by position: colour, font size, alignment
		/// and replacement text. A non-empty replacement replaces the label text entirely. The same
		/// array also goes to SetLabelWidget, which reads its first three entries as x, y and
		/// width.
		/// </summary>
		protected GameObject CreateText(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			TutorialPageManager.PageDescriptionBase.LabelParameter labelParameter = null;
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionLabelPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			if (!string.IsNullOrEmpty(description.linkScripts))
			{
				DescriptionClickURL clickUrl = gameObject.GetComponent<DescriptionClickURL>();
				if (clickUrl != null)
				{
					clickUrl.SetUrlText(description.linkScripts, false);
				}
			}
			string colorParam = null;
			string fontSizeParam = null;
			string alignmentParam = null;
			string replaceText = null;
			if (description.paramScripts != null)
			{
				if (description.paramScripts.Length > 0)
				{
					colorParam = description.paramScripts[0];
				}
				if (description.paramScripts.Length > 1)
				{
					fontSizeParam = description.paramScripts[1];
				}
				if (description.paramScripts.Length > 2)
				{
					alignmentParam = description.paramScripts[2];
				}
				if (description.paramScripts.Length > 3)
				{
					replaceText = description.paramScripts[3];
				}
			}
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			UILabel label = gameObject.GetComponent<UILabel>();
			if (description.paramScripts != null)
			{
				labelParameter = this.SetLabelWidget(description.paramScripts);
			}
			if (labelParameter != null && this.baseObject != null)
			{
				label.transform.localPosition = labelParameter.position;
				label.width = labelParameter.width;
				label.fontSize = 22;
				label.spacingY = 10;
				label.text = string.Format(description.labelString, this.dataBeginnerAchievement.achievementData.value1);
			}
			else
			{
				label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				label.width = (int)panel.width;
				label.text = description.labelString;
			}
			if (!string.IsNullOrEmpty(replaceText))
			{
				label.text = replaceText;
			}
			if (!string.IsNullOrEmpty(colorParam))
			{
				label.color = colorParam.ToColor();
			}
			int fontSize = 22;
			// The font size changes only when the second parameter parses as an integer.
			if (int.TryParse(fontSizeParam, out fontSize))
			{
				label.fontSize = fontSize;
			}
			if (!string.IsNullOrEmpty(alignmentParam) && alignmentParam != null)
			{
				if (!(alignmentParam == "Left"))
				{
					if (!(alignmentParam == "Center"))
					{
						if (alignmentParam == "Right")
						{
							label.alignment = NGUIText.Alignment.Right;
						}
					}
					else
					{
						label.alignment = NGUIText.Alignment.Center;
					}
				}
				else
				{
					label.alignment = NGUIText.Alignment.Left;
				}
			}
			return gameObject;
		}

		/// <summary>
		/// Returns width 0 at position zero when there is no baseObject. Otherwise the width is
		/// param[2] or the base width, and with two or more parameters the label is lined up with
		/// the base's left edge and then offset. With a base 400 wide at x 0 and parameters 10, 20,
		/// 200: alignedX = 100 - 200 + 0 = -100, x = -90, y = -20.
		/// </summary>
		protected TutorialPageManager.PageDescriptionBase.LabelParameter SetLabelWidget(string[] param)
		{
			TutorialPageManager.PageDescriptionBase.LabelParameter labelParameter = new TutorialPageManager.PageDescriptionBase.LabelParameter();
			if (this.baseObject != null)
			{
				int baseWidth = this.baseObject.GetComponent<UIWidget>().width;
				if (param.Length > 2)
				{
					// A width that does not parse becomes 0.
					int.TryParse(param[2], out labelParameter.width);
				}
				else
				{
					labelParameter.width = baseWidth;
				}
				if (param.Length > 1)
				{
					float offsetX;
					float alignedX = (float)(labelParameter.width / 2) - (float)(baseWidth / 2) + this.baseObject.transform.localPosition.x;
					float x = (!float.TryParse(param[0], out offsetX)) ? alignedX : (alignedX + offsetX);
					float offsetY;
					float y = (!float.TryParse(param[1], out offsetY)) ? 0f : (-offsetY);
					labelParameter.position = new Vector3(x, y);
				}
				else
				{
					labelParameter.position = Vector3.zero;
				}
			}
			return labelParameter;
		}

		/// <summary>
		/// For achievement displays the first texture becomes baseObject. The texture comes from
		/// the description or achievement cache according to kind; ExceedLimit has no case, so it
		/// stays null. When found, the widget takes its size, a new material and the parsed colour.
		/// </summary>
		protected GameObject CreateTexture(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description, TutorialPageManager.PageDescriptionBase.DisplayKind kind)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionTexturePrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			string fileName = description.fileName;
			if (kind == TutorialPageManager.PageDescriptionBase.DisplayKind.Achievement && this.baseObject == null)
			{
				this.baseObject = gameObject;
			}
			// With placement parameters, the first must be the horizontal word and the second the
			// vertical word, so paramScripts needs two entries.
			string horizontal = null;
			string vertical = null;
			if (description.paramScripts != null)
			{
				horizontal = description.paramScripts[0];
				vertical = description.paramScripts[1];
			}
			if (!string.IsNullOrEmpty(description.linkScripts))
			{
				DescriptionClickURL clickUrl = gameObject.GetComponent<DescriptionClickURL>();
				if (clickUrl != null)
				{
					clickUrl.SetUrlText(description.linkScripts, false);
				}
			}
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			UITexture uiTexture = gameObject.GetComponent<UITexture>();
			Texture2D texture2D = null;
			switch (kind)
			{
			case TutorialPageManager.PageDescriptionBase.DisplayKind.Description:
			case TutorialPageManager.PageDescriptionBase.DisplayKind.LotteryTicket:
			case TutorialPageManager.PageDescriptionBase.DisplayKind.CutomMessage:
			case TutorialPageManager.PageDescriptionBase.DisplayKind.Help:
				texture2D = this.mpb.ed.rm.GetDescriptionTexture(fileName);
				break;
			case TutorialPageManager.PageDescriptionBase.DisplayKind.Achievement:
				texture2D = this.mpb.ed.rm.GetAchievementsTexture(fileName);
				break;
			}
			if (texture2D != null)
			{
				uiTexture.mainTexture = texture2D;
				uiTexture.material = ResourceManager.CreateMaterial(texture2D);
				uiTexture.width = texture2D.width;
				uiTexture.height = texture2D.height;
				uiTexture.color = description.objectColor;
			}
			// x starts at the clip centre and shifts by half the base width minus half the texture
			// width: with a base of 400, a texture of 100 and "left", x = centre - 150. "down"
			// puts y at texture height - base height, "center" at half of that, and "up" at 0.
			// Words match case-insensitively as substrings, and a later match wins.
			if (this.baseObject != null && horizontal != null && vertical != null)
			{
				UIWidget baseWidget = this.baseObject.GetComponent<UIWidget>();
				float x = panel.finalClipRegion.x;
				if (horizontal.IndexOf("left", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					x -= baseWidget.localSize.x / 2f - (float)(texture2D.width / 2);
				}
				if (horizontal.IndexOf("right", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					x += baseWidget.localSize.x / 2f - (float)(texture2D.width / 2);
				}
				float y = 0f;
				if (vertical.IndexOf("up", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					y = 0f;
				}
				if (vertical.IndexOf("down", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					y = -baseWidget.localSize.y + texture2D.height;
				}
				if (vertical.IndexOf("center", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					y = -(baseWidget.localSize.y / 2f) + (float)(texture2D.height / 2);
				}
				gameObject.transform.localPosition = new Vector3(x, y);
			}
			else
			{
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			}
			return gameObject;
		}

		/// <summary>
		/// One button at the clip centre, coloured by the first parameter and linked if a link was
		/// given, with 0 margin above and 10 below.
		/// </summary>
		protected GameObject CreateButton(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionButtonPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			string labelString = description.labelString;
			string buttonColor = null;
			if (description.paramScripts != null)
			{
				buttonColor = description.paramScripts[0];
			}
			// Markup buttons are set up without the pop-up flag; the yes and yes/no rows pass
			// true.
			this.SetCommonButtonSetting(gameObject, labelString, buttonColor, description.linkScripts, false);
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// Sets up the button, sets its label, applies one of four named colours (any other name
		/// keeps the prefab colour) and attaches the link with the given pop-up flag. A link that
		/// counts as closing sets isExistCloseButton. Returns null and does nothing when obj has no
		/// CommonButtonSetting.
		/// </summary>
		protected CommonButtonSetting SetCommonButtonSetting(GameObject obj, string buttonLabel, string buttonColor, string linkScripts, bool _isPOP_UPAction = false)
		{
			CommonButtonSetting buttonSetting = obj.GetComponent<CommonButtonSetting>();
			if (buttonSetting != null)
			{
				buttonSetting.Setup();
				buttonSetting.SetLabelText(buttonLabel);
				if (!string.IsNullOrEmpty(buttonColor) && buttonColor != null)
				{
					if (!(buttonColor == "orange"))
					{
						if (!(buttonColor == "yellow"))
						{
							if (!(buttonColor == "green"))
							{
								if (buttonColor == "blueGray")
								{
									buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.blueGray, false, null);
								}
							}
							else
							{
								buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.green, false, null);
							}
						}
						else
						{
							buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.yellow, false, null);
						}
					}
					else
					{
						buttonSetting.SetButtonType(CommonButtonSetting.ButtonType.orange, false, null);
					}
				}
				if (!string.IsNullOrEmpty(linkScripts))
				{
					DescriptionClickURL clickUrl = obj.GetComponent<DescriptionClickURL>();
					if (clickUrl != null)
					{
						clickUrl.SetUrlText(linkScripts, _isPOP_UPAction);
					}
					if (this.IsCloseButton(linkScripts))
					{
						this.isExistCloseButton = true;
					}
				}
			}
			return buttonSetting;
		}

		/// <summary>
		/// A link counts as closing if it contains "close" anywhere. It also counts if its query
		/// parses to a TransitParam equal to previousScene; the query is the segment after the
		/// first '?', or the whole link when there is no '?'.
		/// </summary>
		private bool IsCloseButton(string linkScripts)
		{
			if (linkScripts.Contains("close"))
			{
				return true;
			}
			string[] parts = linkScripts.Split(new char[]
			{
				'?'
			});
			string query = (parts.Length <= 1) ? parts[0] : parts[1];
			TransitParam transitParam = TransitParam.DeployURLParam(query);
			return transitParam != null && transitParam.Equals(this.previousScene);
		}

		/// <summary>
		/// Loads the prefab from Resources at the tag script asset path plus the file name and
		/// places it at the clip centre. If the instance has a CommonDescriptionTagScript, the
		/// script receives the current descriptionData and the parameters.
		/// </summary>
		protected GameObject CreateTagScript(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(CommonDescriptionTagScript.GetAssetPath() + description.fileName)) as GameObject;
			if (gameObject != null)
			{
				gameObject.transform.parent = dataPageBase.rootParent.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				CommonDescriptionTagScript tagScript = gameObject.GetComponent<CommonDescriptionTagScript>();
				if (tagScript != null)
				{
					tagScript.parentDescription = this.descriptionData;
					tagScript.Create(description.paramScripts);
				}
			}
			return gameObject;
		}

		/// <summary>
		/// An empty widget as wide as the panel, with its height taken from the first parameter, so
		/// "(SPACE)30" gives a 30-pixel gap. The parameter must be an integer, because int.Parse
		/// throws otherwise.
		/// </summary>
		protected GameObject CreateSpace(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = new GameObject("Space");
			if (gameObject != null)
			{
				gameObject.transform.parent = dataPageBase.rootParent.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				UIWidget widget = gameObject.AddComponent<UIWidget>();
				if (widget != null)
				{
					widget.width = (int)panel.width;
					widget.height = int.Parse(description.paramScripts[0]);
				}
			}
			return gameObject;
		}

		/// <summary>
		/// Creates a row 86 high and as wide as the panel, with one button per definition. Each
		/// button is resized to row width / count - 20, and its centre is at step/2 + step × i -
		/// row/2, where step is its width + 20. A row of 600 with three buttons of width 180 puts
		/// them at x = -200, 0 and 200.
		/// </summary>
		protected GameObject CreateMultiButtons(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = new GameObject("MultiButtons");
			if (description == null)
			{
				return null;
			}
			if (gameObject != null)
			{
				string labelString = string.Empty;
				string buttonColor = string.Empty;
				string linkScripts = string.Empty;
				gameObject.transform.parent = dataPageBase.rootParent.transform;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				UIWidget rowWidget = gameObject.AddComponent<UIWidget>();
				if (rowWidget != null)
				{
					rowWidget.width = (int)panel.width;
					rowWidget.height = 86;
				}
				int spacing = 20;
				for (int i = 0; i < description.paramScripts.Length; i++)
				{
					string[] parts = description.paramScripts[i].Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					labelString = string.Empty;
					buttonColor = string.Empty;
					linkScripts = string.Empty;
					labelString = parts[0];
					// Each definition is a label followed by properties. A Link property becomes
					// the link, and any other property value becomes the colour, with the last one
					// winning.
					string[] properties = new string[parts.Length - 1];
					Array.Copy(parts, 1, properties, 0, properties.Length);
					Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(properties);
					foreach (KeyValuePair<string, string> property in tagProperty)
					{
						if (property.Key == "Link")
						{
							linkScripts = property.Value;
						}
						else
						{
							buttonColor = property.Value;
						}
					}
					GameObject button = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionButtonPrefab);
					CommonButtonSetting buttonSetting = button.GetComponent<CommonButtonSetting>();
					if (buttonSetting != null)
					{
						buttonSetting.ResetSize(rowWidget.width / description.paramScripts.Length - spacing, rowWidget.height);
					}
					float step = buttonSetting.width + spacing;
					float x = step / 2f + step * i - (float)(rowWidget.width / 2);
					button.transform.parent = gameObject.transform;
					button.transform.localScale = Vector3.one;
					button.transform.localPosition = new Vector3(x, 0f);
					this.SetCommonButtonSetting(button, labelString, buttonColor, linkScripts, false);
				}
			}
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// Same row layout as CreateMultiButtons, but the row is parented under
		/// rootPageDescriptionDisplay rather than rootParent and its buttons get the pop-up flag.
		/// It is registered as a held object so DestoryChildObjects still removes it.
		/// ResizeDescriptionObject later moves it under closeBtnParent.
		/// </summary>
		protected GameObject CreateYesButton(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = new GameObject("YesButton");
            if (description == null)
            {
                return null;
            }
			if (gameObject != null)
			{
				string labelString = string.Empty;
				string buttonColor = string.Empty;
				string linkScripts = string.Empty;
				gameObject.transform.parent = this.tutorial.tpm.rootPageDescriptionDisplay;
				gameObject.transform.localScale = Vector3.one;
				gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
				UIWidget rowWidget = gameObject.AddComponent<UIWidget>();
				if (rowWidget != null)
				{
					rowWidget.width = (int)panel.width;
					rowWidget.height = 86;
				}
				int spacing = 20;
				for (int i = 0; i < description.paramScripts.Length; i++)
				{
					string[] parts = description.paramScripts[i].Split(new string[]
					{
						","
					}, StringSplitOptions.RemoveEmptyEntries);
					labelString = string.Empty;
					buttonColor = string.Empty;
					linkScripts = string.Empty;
					labelString = parts[0];
					string[] properties = new string[parts.Length - 1];
					Array.Copy(parts, 1, properties, 0, properties.Length);
					Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(properties);
					foreach (KeyValuePair<string, string> property in tagProperty)
					{
						if (property.Key == "Link")
						{
							linkScripts = property.Value;
						}
						else
						{
							buttonColor = property.Value;
						}
					}
					GameObject button = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionButtonPrefab);
					CommonButtonSetting buttonSetting = button.GetComponent<CommonButtonSetting>();
					if (buttonSetting != null)
					{
						buttonSetting.ResetSize(rowWidget.width / description.paramScripts.Length - spacing, rowWidget.height);
					}
					float step = buttonSetting.width + spacing;
					float x = step / 2f + step * i - (float)(rowWidget.width / 2);
					button.transform.parent = gameObject.transform;
					button.transform.localScale = Vector3.one;
					button.transform.localPosition = new Vector3(x, 0f);
					this.SetCommonButtonSetting(button, labelString, buttonColor, linkScripts, true);
				}
			}
			description.marginUp = 0;
			description.marginDown = 10;
			dataPageBase.AddHoldPositionObjCache(gameObject);
			return gameObject;
		}

		/// <summary>
		/// Same as CreateYesButton; only the object name differs.
		/// </summary>
		protected GameObject CreateYesOrNoButton(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = new GameObject("YesOrNoButton");
			if (description == null)
			{
				return null;
			}
            if (gameObject != null)
            {
                string labelString = string.Empty;
                string buttonColor = string.Empty;
                string linkScripts = string.Empty;
                gameObject.transform.parent = this.tutorial.tpm.rootPageDescriptionDisplay;
                gameObject.transform.localScale = Vector3.one;
                gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
                UIWidget rowWidget = gameObject.AddComponent<UIWidget>();
                if (rowWidget != null)
                {
                    rowWidget.width = (int)panel.width;
                    rowWidget.height = 86;
                }
                int spacing = 20;
                for (int i = 0; i < description.paramScripts.Length; i++)
                {
                    string[] parts = description.paramScripts[i].Split(new string[]
                    {
                        ","
                    }, StringSplitOptions.RemoveEmptyEntries);
                    labelString = string.Empty;
                    buttonColor = string.Empty;
                    linkScripts = string.Empty;
                    labelString = parts[0];
                    string[] properties = new string[parts.Length - 1];
                    Array.Copy(parts, 1, properties, 0, properties.Length);
                    Dictionary<string, string> tagProperty = CommonDescriptionTagScript.GetTagProperty(properties);
                    foreach (KeyValuePair<string, string> property in tagProperty)
                    {
                        if (property.Key == "Link")
                        {
                            linkScripts = property.Value;
                        }
                        else
                        {
                            buttonColor = property.Value;
                        }
                    }
                    GameObject button = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionButtonPrefab);
                    CommonButtonSetting buttonSetting = button.GetComponent<CommonButtonSetting>();
                    if (buttonSetting != null)
                    {
                        buttonSetting.ResetSize(rowWidget.width / description.paramScripts.Length - spacing, rowWidget.height);
                    }
                    float step = buttonSetting.width + spacing;
                    float x = step / 2f + step * i - (float)(rowWidget.width / 2);
                    button.transform.parent = gameObject.transform;
                    button.transform.localScale = Vector3.one;
                    button.transform.localPosition = new Vector3(x, 0f);
                    this.SetCommonButtonSetting(button, labelString, buttonColor, linkScripts, true);
                }
            }
			description.marginUp = 0;
			description.marginDown = 10;
			dataPageBase.AddHoldPositionObjCache(gameObject);
			return gameObject;
		}

		/// <summary>
		/// The first parameter is the character id. SetCharaIconSetting ignores it unless it parses
		/// as an unsigned integer.
		/// </summary>
		protected GameObject CreateCharaIcon(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionCharaIconPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			string charaId = null;
			if (description.paramScripts != null)
			{
				charaId = description.paramScripts[0];
			}
			this.SetCharaIconSetting(gameObject, charaId);
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// Duplicate ticket ids are dropped, keeping the order in which they first appear.
		/// </summary>
		protected GameObject CreateTicketIcons(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionTicketIconsPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			List<string> ticketIds = new List<string>();
			if (description.paramScripts != null)
			{
				foreach (string item in description.paramScripts)
				{
					if (!ticketIds.Contains(item))
					{
						ticketIds.Add(item);
					}
				}
			}
			this.SetTicketIconsSetting(gameObject, ticketIds);
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// The first parameter is the id passed to SetMaterial, and it is used only if it parses as
		/// an unsigned integer.
		/// </summary>
		protected GameObject CreateEvolveMaterialIcon(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionMaterialIconPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			string charaId = null;
			if (description.paramScripts != null)
			{
				charaId = description.paramScripts[0];
			}
			this.SetEvolveMaterialIconSetting(gameObject, charaId);
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// Leaves the icon unchanged when the id is empty or not an unsigned integer. Returns null
		/// when obj has no DescriptionCharaIcon.
		/// </summary>
		protected DescriptionCharaIcon SetCharaIconSetting(GameObject obj, string _charaId)
		{
			DescriptionCharaIcon charaIcon = obj.GetComponent<DescriptionCharaIcon>();
			if (charaIcon != null)
			{
				uint idIndex = 0u;
				if (!string.IsNullOrEmpty(_charaId) && uint.TryParse(_charaId, out idIndex))
				{
					charaIcon.SetCharaIconData(idIndex);
				}
			}
			return charaIcon;
		}

		protected DescriptionTicketIcons SetTicketIconsSetting(GameObject obj, List<string> _ticketIdList)
		{
			DescriptionTicketIcons ticketIcons = obj.GetComponent<DescriptionTicketIcons>();
			if (ticketIcons != null)
			{
				ticketIcons.SetTicketIcons(_ticketIdList);
			}
			return ticketIcons;
		}

		protected DescriptionEvolveMaterial SetEvolveMaterialIconSetting(GameObject obj, string _charaId)
		{
			DescriptionEvolveMaterial evolveMaterial = obj.GetComponent<DescriptionEvolveMaterial>();
			if (evolveMaterial != null)
			{
				uint idIndex = 0u;
				if (!string.IsNullOrEmpty(_charaId) && uint.TryParse(_charaId, out idIndex))
				{
					evolveMaterial.SetMaterial(idIndex);
				}
			}
			return evolveMaterial;
		}

		/// <summary>
		/// Reads type, id and count by position, so all three must be present. SetItemIconSetting
		/// applies them only when each parses as an unsigned integer.
		/// </summary>
		protected GameObject CreateItemIcon(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionItemIconPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			string itemType = null;
			string itemId = null;
			string itemNum = null;
			if (description.paramScripts != null)
			{
				itemType = description.paramScripts[0];
				itemId = description.paramScripts[1];
				itemNum = description.paramScripts[2];
			}
			this.SetItemIconSetting(gameObject, itemType, itemId, itemNum);
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		/// <summary>
		/// Duplicate gem ids are dropped, keeping first-seen order.
		/// </summary>
		protected GameObject CreateLimitedGemIcons(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionLimitedIconsPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			List<string> limitedGemIds = new List<string>();
			if (description.paramScripts != null)
			{
				foreach (string item in description.paramScripts)
				{
					if (!limitedGemIds.Contains(item))
					{
						limitedGemIds.Add(item);
					}
				}
			}
			this.SetLimitedGemIconsSetting(gameObject, limitedGemIds);
			description.marginUp = 0;
			description.marginDown = 10;
			return gameObject;
		}

		protected DescriptionLimitedGemIcons SetLimitedGemIconsSetting(GameObject obj, List<string> _limitedGemIdList)
		{
			DescriptionLimitedGemIcons limitedGemIcons = obj.GetComponent<DescriptionLimitedGemIcons>();
			if (limitedGemIcons != null)
			{
				limitedGemIcons.SetLimitedGemIcons(_limitedGemIdList);
			}
			return limitedGemIcons;
		}

		protected DescriptionItemIcon SetItemIconSetting(GameObject obj, string _itemType, string _itemId, string _num)
		{
			DescriptionItemIcon itemIcon = obj.GetComponent<DescriptionItemIcon>();
			if (itemIcon != null)
			{
				uint itemType = 0u;
				uint itemId = 0u;
				uint itemNum = 0u;
				if (!string.IsNullOrEmpty(_itemType) && uint.TryParse(_itemType, out itemType) && uint.TryParse(_itemId, out itemId) && uint.TryParse(_num, out itemNum))
				{
					itemIcon.SetItemData((GameConfig.PresentItemType)itemType, itemId, itemNum);
				}
			}
			return itemIcon;
		}

		/// <summary>
		/// Creates a label whose text comes from GetLinkSpecialRuleString rather than from the
		/// markup. The parameters are colour, font size and alignment, and the colour is applied
		/// without a null test.
		/// </summary>
		protected GameObject CreateSPRuleList(TutorialPageManager.DataDescriptionBase dataPageBase, TutorialPageManager.PageDescriptionBase.DescriptionObject description)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionLabelPrefab);
			gameObject.transform.parent = dataPageBase.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			string colorParam = null;
			string fontSizeParam = null;
			string alignmentParam = null;
			if (description.paramScripts != null)
			{
				if (description.paramScripts.Length > 0)
				{
					colorParam = description.paramScripts[0];
				}
				if (description.paramScripts.Length > 1)
				{
					fontSizeParam = description.paramScripts[1];
				}
				if (description.paramScripts.Length > 2)
				{
					alignmentParam = description.paramScripts[2];
				}
			}
			UIPanel panel = dataPageBase.rootParent.GetComponent<UIPanel>();
			UILabel label = gameObject.GetComponent<UILabel>();
			label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			label.width = (int)panel.width;
			// The rule text is also stored back on the entry.
			description.labelString = this.mpb.ed.GetLinkSpecialRuleString();
			label.text = description.labelString;
			label.color = colorParam.ToColor();
			int fontSize = 22;
			if (int.TryParse(fontSizeParam, out fontSize))
			{
				label.fontSize = fontSize;
			}
			if (!string.IsNullOrEmpty(alignmentParam) && alignmentParam != null)
			{
				if (!(alignmentParam == "Left"))
				{
					if (!(alignmentParam == "Center"))
					{
						if (alignmentParam == "Right")
						{
							label.alignment = NGUIText.Alignment.Right;
						}
					}
					else
					{
						label.alignment = NGUIText.Alignment.Center;
					}
				}
				else
				{
					label.alignment = NGUIText.Alignment.Left;
				}
			}
			return gameObject;
		}

		/// <summary>
		/// Runs in three passes. The first waits frame by frame until every label reports its
		/// language font change done. The second makes labels and textures pixel-perfect and fits
		/// their box colliders. The third stacks the objects, shows the panel, marks layout done
		/// and calls cm.ConnectClose to pair with the ConnectOpen made when the display started.
		/// </summary>
		protected IEnumerator ResizeDescriptionObject(TutorialPageManager.DataDescriptionBase _dataDescription)
		{
			int i;
			for (i = 0; i < this.descriptionObjectList.Count; i++)
			{
				UILabel uiLabel = null;
				if (this.descriptionObjectList[i].gameObject != null)
				{
					uiLabel = this.descriptionObjectList[i].gameObject.GetComponent<UILabel>();
				}
				if (uiLabel != null)
				{
					while (uiLabel != null && !uiLabel.isOnChangedLanguageFont())
					{
						yield return null;
					}
				}
			}
			for (i = 0; i < this.descriptionObjectList.Count; i++)
			{
				if (!(this.descriptionObjectList[i].gameObject == null))
				{
					float objectHeight = 0f;
					UILabel label = null;
					UITexture texture = null;
					switch (this.descriptionObjectList[i].objectType)
					{
					case TutorialPageManager.PageDescriptionBase.ObjectType.Label:
					case TutorialPageManager.PageDescriptionBase.ObjectType.SPRule:
					case TutorialPageManager.PageDescriptionBase.ObjectType.Text:
						label = this.descriptionObjectList[i].gameObject.GetComponent<UILabel>();
						if (label != null)
						{
							// A first label that is only a newline shrinks to font size 1 with no
							// spacing, so it takes almost no height.
							if (i == 0 && label.text == "\n")
							{
								label.fontSize = 1;
								label.spacingY = 0;
							}
							label.MakePixelPerfect();
							objectHeight = label.localSize.y;
						}
						break;
					case TutorialPageManager.PageDescriptionBase.ObjectType.Texture:
						texture = this.descriptionObjectList[i].gameObject.GetComponent<UITexture>();
						if (texture != null)
						{
							texture.MakePixelPerfect();
							objectHeight = texture.localSize.y;
						}
						else
						{
							label = this.descriptionObjectList[i].gameObject.GetComponentInChildren<UILabel>();
							if (label != null)
							{
								objectHeight = label.localSize.y;
							}
						}
						break;
					case TutorialPageManager.PageDescriptionBase.ObjectType.Button:
					case TutorialPageManager.PageDescriptionBase.ObjectType.External:
					case TutorialPageManager.PageDescriptionBase.ObjectType.Space:
					case TutorialPageManager.PageDescriptionBase.ObjectType.MultiButtons:
					case TutorialPageManager.PageDescriptionBase.ObjectType.CharaIcon:
					case TutorialPageManager.PageDescriptionBase.ObjectType.ItemIcon:
					case TutorialPageManager.PageDescriptionBase.ObjectType.EvolveMaterialIcon:
					case TutorialPageManager.PageDescriptionBase.ObjectType.TicketIcons:
					case TutorialPageManager.PageDescriptionBase.ObjectType.LimitedGemIcons:
					case TutorialPageManager.PageDescriptionBase.ObjectType.YesButton:
					case TutorialPageManager.PageDescriptionBase.ObjectType.YesOrNoButton:
						// Other object types keep their own size and collider.
						continue;
					}
					BoxCollider boxCollider = this.descriptionObjectList[i].gameObject.GetComponent<BoxCollider>();
					if (boxCollider != null)
					{
						// With a baseObject, only that object keeps a collider, fitted to the
						// panel width and the object height with its centre half a height down;
						// other colliders are disabled. Without a baseObject every collider is
						// fitted this way.
						if (this.baseObject != null && this.baseObject != this.descriptionObjectList[i].gameObject)
						{
							boxCollider.enabled = false;
						}
						else
						{
							boxCollider.center = new Vector3(0f, -objectHeight / 2f, 0f);
							boxCollider.size = new Vector3(_dataDescription.rootParent.GetComponent<UIPanel>().width, objectHeight, 1f);
						}
					}
				}
			}
			UIPanel panel = _dataDescription.rootParent.GetComponent<UIPanel>();
			float height = 0f;
			for (i = 0; i < this.descriptionObjectList.Count; i++)
			{
				if (!(this.descriptionObjectList[i].gameObject == null))
				{
					switch (this.descriptionObjectList[i].objectType)
					{
					case TutorialPageManager.PageDescriptionBase.ObjectType.YesButton:
					case TutorialPageManager.PageDescriptionBase.ObjectType.YesOrNoButton:
					{
						// Yes and yes/no rows move to the close button parent at its origin and
						// take no space in the scrolling list.
						Transform transform = this.descriptionObjectList[i].gameObject.transform;
						transform.parent = _dataDescription.closeBtnParent;
						transform.localPosition = Vector3.zero;
						transform.localScale = Vector3.one;
						continue;
					}
					}
					// An object without its own widget borrows one from a known child component;
					// when none is found it adds no height.
					UIWidget widget = this.descriptionObjectList[i].gameObject.GetComponent<UIWidget>();
					if (widget == null)
					{
						DescriptionCharaIcon descriptionCharaIcon = this.descriptionObjectList[i].gameObject.GetComponentInChildren<DescriptionCharaIcon>();
						if (descriptionCharaIcon != null)
						{
							widget = descriptionCharaIcon.GetUIWidget();
						}
						DescriptionEvolveMaterial descriptionEvolveMaterial = this.descriptionObjectList[i].gameObject.GetComponentInChildren<DescriptionEvolveMaterial>();
						if (descriptionEvolveMaterial != null)
						{
							widget = descriptionEvolveMaterial.GetUIWidget();
						}
						DescriptionItemIcon descriptionItemIcon = this.descriptionObjectList[i].gameObject.GetComponentInChildren<DescriptionItemIcon>();
						if (descriptionItemIcon != null)
						{
							widget = descriptionItemIcon.GetUIWidget();
						}
						CommonDescriptionTagScript commonDescriptionTagScript = this.descriptionObjectList[i].gameObject.GetComponentInChildren<CommonDescriptionTagScript>();
						if (commonDescriptionTagScript != null)
						{
							widget = commonDescriptionTagScript.GetUIWidget();
						}
					}
					// Without a baseObject, each object after the first is placed at y = -(height
					// so far + its height × (1 - pivot y) + marginUp). A first widget 40 high with
					// zero margins and a top-pivot second widget (pivot y 1) puts the second at
					// -40. With a baseObject, objects stay where they are and only get depth i.
					if (i > 0)
					{
						if (this.baseObject == null)
						{
							float y = height + widget.height * (1f - widget.pivotOffset.y) + this.descriptionObjectList[i].marginUp;
							this.descriptionObjectList[i].gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, -y, 0f);
						}
						else if (widget != null)
						{
							widget.depth = i;
						}
					}
					if (widget != null)
					{
						height += widget.height + this.descriptionObjectList[i].marginUp + this.descriptionObjectList[i].marginDown;
					}
				}
			}
			// Shows the content that InitDescriptionObject hid, and lets UpdateScrollView perform
			// its reset.
			panel.alpha = 1f;
			this.isSetDescriptionObject = true;
			this.cm.ConnectClose();
			yield break;
		}

		/// <summary>
		/// File names of every Texture entry, used to decide which textures to load before building
		/// the body.
		/// </summary>
		protected List<string> GetDescriptionTextureFileNames()
		{
			List<string> fileNames = new List<string>();
			foreach (TutorialPageManager.PageDescriptionBase.DescriptionObject descriptionObject in this.descriptionObjectList)
			{
				TutorialPageManager.PageDescriptionBase.ObjectType objectType = descriptionObject.objectType;
				if (objectType == TutorialPageManager.PageDescriptionBase.ObjectType.Texture)
				{
					fileNames.Add(descriptionObject.fileName);
				}
			}
			return fileNames;
		}
	}

	/// <summary>
	/// Two window variants, each with its own description widgets and close button, plus the page
	/// counter.
	/// </summary>
	[Serializable]
	public class DataPageDescription
	{
		public GameObject window1;

		public GameObject window2;

		public TutorialPageManager.DataDescriptionBase dataDescription1;

		public TutorialPageManager.DataDescriptionBase dataDescription2;

		public UILabel pageLabel;

		public GameObject pageObject;

		public CommonButtonSetting closeBtn;

		public CommonButtonSetting closeBtn2;

		/// <summary>
		/// Normal sets closeBtn and Decoration sets closeBtn2; any other value does nothing.
		/// </summary>
		public void SetCloseButtonText(int _windowType, string _text)
		{
			TutorialPageManager.WindowType windowType = (TutorialPageManager.WindowType)_windowType;
			if (windowType != TutorialPageManager.WindowType.Normal)
			{
				if (windowType == TutorialPageManager.WindowType.Decoration)
				{
					this.closeBtn2.SetLabelText(_text);
				}
			}
			else
			{
				this.closeBtn.SetLabelText(_text);
			}
		}

		/// <summary>
		/// Activates the close button of the given window type, deactivates the other one and
		/// returns it. For other values it returns null without changing either button.
		/// </summary>
		public CommonButtonSetting GetCloseButton(int _windowType)
		{
			TutorialPageManager.WindowType windowType = (TutorialPageManager.WindowType)_windowType;
			if (windowType == TutorialPageManager.WindowType.Normal)
			{
				this.closeBtn.gameObject.SetActive(true);
				this.closeBtn2.gameObject.SetActive(false);
				return this.closeBtn;
			}
			if (windowType != TutorialPageManager.WindowType.Decoration)
			{
				return null;
			}
			this.closeBtn.gameObject.SetActive(false);
			this.closeBtn2.gameObject.SetActive(true);
			return this.closeBtn2;
		}
	}

	public enum WindowType
	{
		Normal,
		Decoration
	}

	/// <summary>
	/// General description window for description data, help, custom messages, exceed-limit notices
	/// and lottery results. It pages through several texts with a counter and offers two window
	/// styles chosen by the WindowType style key.
	/// </summary>
	public class PageDescriptionDisplay : TutorialPageManager.PageDescriptionBase
	{
		/// <summary>
		/// Selects which description widgets and close button are used; set by ChangeWindowBg.
		/// </summary>
		private TutorialPageManager.WindowType windowType;

		protected virtual TutorialPageManager.DataPageDescription dataPageDescription
		{
			get
			{
				return SingleObject<TutorialManager>.instance.tpm.dataPageDescription;
			}
		}

		protected virtual TutorialPageManager.DataDescriptionBase dataDescription
		{
			get
			{
				if (this.windowType == TutorialPageManager.WindowType.Normal)
				{
					return this.dataPageDescription.dataDescription1;
				}
				return this.dataPageDescription.dataDescription2;
			}
		}

		protected void ChangeWindowBg(TutorialPageManager.WindowType _windowType = TutorialPageManager.WindowType.Normal)
		{
			this.windowType = _windowType;
			this.dataPageDescription.window1.SetActive(_windowType == TutorialPageManager.WindowType.Normal);
			this.dataPageDescription.window2.SetActive(_windowType == TutorialPageManager.WindowType.Decoration);
		}

		/// <summary>
		/// True once the display root is inactive.
		/// </summary>
		public bool isSafeClosed
		{
			get
			{
				return !this.mpb.tutorialPageManager.rootPageDescriptionDisplay.gameObject.activeSelf;
			}
		}

		public PageDescriptionDisplay(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
			// While a common or network error dialog is open, every tutorial page is closed on
			// each frame.
			if (SingleObject<CommonManager>.isInstance && (this.cm.isOpenCommonDialogOpen || this.cm.isOpenNetworkErrorDialogOpen))
			{
				this.tutorial.tpm.AllClose();
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_DescriptionDisplay == transitMode;
		}

		/// <summary>
		/// Records the scene for close-button detection. Description, custom message, help and
		/// lottery kinds open the connecting state, pause tweens and load in a coroutine; its
		/// callback builds the body, resumes tweens and sets the close button. ExceedLimit builds
		/// straight away from raw text.
		/// </summary>
		public override void StartPage()
		{
			this.dataDescription.ResetWindowBg();
			this.previousScene = SingleObject<SceneManager>.instance.nowScene;
			switch (this.displayKind)
			{
			case TutorialPageManager.PageDescriptionBase.DisplayKind.Description:
			case TutorialPageManager.PageDescriptionBase.DisplayKind.CutomMessage:
				this.descriptionIdx = 0;
				this.cm.ConnectOpen(null);
				base.PauseTweens(true);
				SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.LoadDescriptionDisplayData(delegate
				{
					this.SetDescriptionDisplayData();
					base.PauseTweens(false);
					this.SetCloseButton();
				}));
				break;
			case TutorialPageManager.PageDescriptionBase.DisplayKind.Help:
				this.descriptionIdx = 0;
				this.cm.ConnectOpen(null);
				base.PauseTweens(true);
				SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.LoadHelpData(delegate
				{
					this.SetDescriptionDisplayData();
					base.PauseTweens(false);
					this.SetCloseButton();
				}));
				break;
			// Built synchronously, without ConnectOpen and without pausing tweens.
			case TutorialPageManager.PageDescriptionBase.DisplayKind.ExceedLimit:
				this.SetMaterialSourceDisplayData(this.titleLanguageId, this.descriptionLanguageId);
				break;
			case TutorialPageManager.PageDescriptionBase.DisplayKind.LotteryTicket:
				this.descriptionIdx = 0;
				this.cm.ConnectOpen(null);
				base.PauseTweens(true);
				SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.LoadLotteryDescriptionDisplayData(this.descriptionLanguageId, delegate
				{
					this.SetDescriptionDisplayData();
					// Under the message, the tickets the player holds for the lottery won.
					uint lotteryId = this.mpb.ed.getLotteryId;
					// The ticket counter is added after the body, as an extra child of the content
					// root.
					ResourceManager.CreateObject<LotteryTicketPlayerCount>(this.dataDescriptionCommon.lotteryTicketPlayerCountPrefab, this.dataDescription.rootParent.transform)
						.SetLotteryTicketData(this.mpb.ed.GetLotteryTicketName(lotteryId), (int)this.mpb.ed.GetLotteryTicketNum(lotteryId), GameConfig.itemValueIconNameList[GameConfig.PresentItemType.LotteryTicket]);
					base.PauseTweens(false);
					this.SetCloseButton();
				}));
				break;
			}
			if (SingleObject<CommonManager>.isInstance && SingleObject<CommonManager>.instance.pageManager != null)
			{
				SingleObject<CommonManager>.instance.pageManager.dataPageCommon.SystemColliderEnable(true);
			}
			this.descriptionScrollView = this.dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		public override void UpdatePage()
		{
			base.UpdatePage();
		}

		/// <summary>
		/// After the base clean-up, also destroys the generated children and clears cached
		/// description textures.
		/// </summary>
		protected override void TweensChangedClose()
		{
			base.TweensChangedClose();
			this.dataDescription.DestoryChildObjects();
			this.mpb.rm.ClearDescriptionTexture();
		}

		/// <summary>
		/// Records the description as played when it has a count limit (count &gt; 0), marks every
		/// id in withReadedIds as played too, then transits.
		/// </summary>
		public void Open(DescriptionDisplayData data)
		{
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.Description;
			this.descriptionData = data;
			if (data.count > 0)
			{
				this.mpb.ed.userInfo.SetPlayDescriptionNo(this.descriptionData.id);
			}
			if (data.withReadedIds != null && data.withReadedIds.Count > 0)
			{
				foreach (int readedId in data.withReadedIds)
				{
					this.mpb.ed.userInfo.SetPlayDescriptionNo(readedId);
				}
			}
			this.mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// Wraps the help entry's title and text ids as a single text page.
		/// </summary>
		public void OpenHelpDialog(HelpSubDirectory _helpSubDirectory)
		{
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.Help;
			this.descriptionData = new DescriptionDisplayData();
			List<DescriptionDisplayTextData> textData = new List<DescriptionDisplayTextData>();
			textData.Add(new DescriptionDisplayTextData(_helpSubDirectory.m_titleLangId, _helpSubDirectory.m_textLangId));
			this.descriptionData.textData = textData;
			this.mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		public void OpenCustomMessage(string _titleLangId, string _textLangId)
		{
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.CutomMessage;
			this.descriptionData = new DescriptionDisplayData();
			List<DescriptionDisplayTextData> textData = new List<DescriptionDisplayTextData>();
			textData.Add(new DescriptionDisplayTextData(_titleLangId, _textLangId));
			this.descriptionData.textData = textData;
			this.mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// The title and text are shown as given rather than looked up as language ids.
		/// </summary>
		public void OpenExceedLimit(string _title, string _textDescription)
		{
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.ExceedLimit;
			this.descriptionData = new DescriptionDisplayData();
			this.titleLanguageId = _title;
			this.descriptionLanguageId = _textDescription;
			this.mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// The text is a language id shown with no title.
		/// </summary>
		public void OpenLotteryWindow(string _textDescription)
		{
			this.displayKind = TutorialPageManager.PageDescriptionBase.DisplayKind.LotteryTicket;
			this.descriptionData = new DescriptionDisplayData();
			this.titleLanguageId = string.Empty;
			this.descriptionLanguageId = _textDescription;
			this.mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		/// <summary>
		/// Variant where the caller picks the display kind, which decides the StartPage branch.
		/// </summary>
		public void OpenLotteryWindow(string _textDescription, TutorialPageManager.PageDescriptionBase.DisplayKind _type)
		{
			this.displayKind = _type;
			this.descriptionData = new DescriptionDisplayData();
			this.titleLanguageId = string.Empty;
			this.descriptionLanguageId = _textDescription;
			this.mpb.TransitPage(TransitMode.Tutorial_DescriptionDisplay);
		}

		public bool IsOpen()
		{
			return this.mpb.transitMode == TransitMode.Tutorial_DescriptionDisplay;
		}

		public override void Close()
		{
			base.Close();
		}

		/// <summary>
		/// True on the last text page; with three pages, index 2 is the end.
		/// </summary>
		public bool isDescriptionEnd()
		{
			return this.descriptionIdx + 1 >= this.descriptionData.textData.Count;
		}

		/// <summary>
		/// Wraps from the first page to the last, and only reloads and rebuilds without pausing
		/// tweens.
		/// </summary>
		public void PreviousDescriptionPage()
		{
			this.cm.ConnectOpen(null);
			this.descriptionIdx--;
			if (this.descriptionIdx < 0)
			{
				this.descriptionIdx = this.descriptionData.textData.Count - 1;
			}
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.LoadDescriptionDisplayData(delegate
			{
				this.SetDescriptionDisplayData();
			}));
		}

		/// <summary>
		/// Wraps from the last page back to the first.
		/// </summary>
		public void NextDescriptionPage()
		{
			this.cm.ConnectOpen(null);
			this.descriptionIdx++;
			if (this.descriptionIdx >= this.descriptionData.textData.Count)
			{
				this.descriptionIdx = 0;
			}
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.LoadDescriptionDisplayData(delegate
			{
				this.SetDescriptionDisplayData();
			}));
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}

		/// <summary>
		/// Switches to the Normal window before parsing, so a WindowType style in the text can
		/// change it during the parse. It then loads each referenced Description texture one at a
		/// time before calling succeeded.
		/// </summary>
		private IEnumerator LoadDescriptionDisplayData(System.Action succeeded)
		{
			string titleLangId = this.descriptionData.textData[this.descriptionIdx].titleLangId;
			string textLangId = this.descriptionData.textData[this.descriptionIdx].textLangId;
			this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
			this.LoadDescriptionText(titleLangId, textLangId);
			List<string> fileNames = base.GetDescriptionTextureFileNames();
			List<int> imageIds = this.mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.Description);
			using (List<int>.Enumerator enumerator = imageIds.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int imageId = enumerator.Current;
					string path = this.mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.Description, imageId);
					string name = System.IO.Path.GetFileNameWithoutExtension(path);
					if (fileNames.Contains(name) && !this.mpb.rm.ContainsDescriptionTexture(name))
					{
						bool isDone = false;
						SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.mpb.abrm.LoadDescriptionTextureCoroutine(imageId, delegate(Texture2D texture)
						{
							this.mpb.rm.SetDescriptionTexture(name, texture);
							isDone = true;
						}));
						while (!isDone)
						{
							yield return null;
						}
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
			yield break;
		}

		/// <summary>
		/// Same as LoadDescriptionDisplayData, except textures come from the HomeHelp set through
		/// the help loader. They are still cached as description textures, which is where
		/// CreateTexture looks for them.
		/// </summary>
		private IEnumerator LoadHelpData(System.Action succeeded)
		{
			string titleLangId = this.descriptionData.textData[this.descriptionIdx].titleLangId;
			string textLangId = this.descriptionData.textData[this.descriptionIdx].textLangId;
			this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
			this.LoadDescriptionText(titleLangId, textLangId);
			List<string> fileNames = base.GetDescriptionTextureFileNames();
			List<int> imageIds = this.mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.HomeHelp);
			using (List<int>.Enumerator enumerator = imageIds.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int imageId = enumerator.Current;
					string path = this.mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.HomeHelp, imageId);
					string name = System.IO.Path.GetFileNameWithoutExtension(path);
					if (fileNames.Contains(name) && !this.mpb.rm.ContainsDescriptionTexture(name))
					{
						bool isDone = false;
						SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.mpb.abrm.LoadHelpTextureCoroutine(imageId, delegate(Texture2D texture)
						{
							this.mpb.rm.SetDescriptionTexture(name, texture);
							isDone = true;
						}));
						while (!isDone)
						{
							yield return null;
						}
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
			yield break;
		}

		/// <summary>
		/// Has no title and takes the text id directly.
		/// </summary>
		private IEnumerator LoadLotteryDescriptionDisplayData(string _textLangId, System.Action succeeded)
		{
			string titleLangId = string.Empty;
			string textLangId = _textLangId;
			this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
			this.LoadDescriptionText(titleLangId, textLangId);
			List<string> fileNames = base.GetDescriptionTextureFileNames();
			List<int> imageIds = this.mpb.rm.GetTextureIds(ResourceManager.TextureNamesType.Description);
			using (List<int>.Enumerator enumerator = imageIds.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int imageId = enumerator.Current;
					string path = this.mpb.rm.GetTextureAssetName(ResourceManager.TextureNamesType.Description, imageId);
					string name = System.IO.Path.GetFileNameWithoutExtension(path);
					if (fileNames.Contains(name) && !this.mpb.rm.ContainsDescriptionTexture(name))
					{
						bool isDone = false;
						SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.mpb.abrm.LoadDescriptionTextureCoroutine(imageId, delegate(Texture2D texture)
						{
							this.mpb.rm.SetDescriptionTexture(name, texture);
							isDone = true;
						}));
						while (!isDone)
						{
							yield return null;
						}
					}
				}
			}
			if (succeeded != null)
			{
				succeeded();
			}
			yield break;
		}

		/// <summary>
		/// Shows "n/total" when there are several pages, e.g. "2/3", and hides the counter for a
		/// single page. The close button label uses one entry on pages before the last and another
		/// on the last. The body is then rebuilt, using the window's close button for styling.
		/// </summary>
		protected override void SetDescriptionDisplayData()
		{
			if (this.descriptionData.textData.Count > 1)
			{
				this.dataPageDescription.pageObject.SetActive(true);
				StringBuilder builderInstance = TS.Utility.getBuilderInstance();
				builderInstance.Append((this.descriptionIdx + 1).ToString());
				builderInstance.Append("/");
				builderInstance.Append(this.descriptionData.textData.Count.ToString());
				this.dataPageDescription.pageLabel.text = builderInstance.ToString();
			}
			else
			{
				this.dataPageDescription.pageObject.SetActive(false);
			}
			if (this.descriptionIdx + 1 < this.descriptionData.textData.Count)
			{
				this.dataPageDescription.SetCloseButtonText((int)this.windowType, this.mpb.ed.GetLanguageData("common_name_395"));
			}
			else
			{
				this.dataPageDescription.SetCloseButtonText((int)this.windowType, this.mpb.ed.GetLanguageData("common_name_449"));
			}
			this.InitDescriptionObject();
			base.SetDescriptionBody(this.dataDescription, this.displayKind, this.dataPageDescription.GetCloseButton((int)this.windowType));
			this.descriptionScrollView = this.dataDescription.rootParent.GetComponent<UIScrollView>();
		}

		/// <summary>
		/// Builds from raw text, not language ids. Pieces equal to the next expected name become
		/// Texture entries, and the rest become black labels. An entry whose name is an integer
		/// becomes a stage banner, one whose part after '_' is an unsigned integer becomes an
		/// evolve material icon, and labels go through CreateLabel.
		/// </summary>
		protected void SetMaterialSourceDisplayData(string _title, string _textDescription)
		{
			this.InitDescriptionObject();
			this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
			this.dataPageDescription.pageObject.SetActive(false);
			this.dataDescription.headerLabel.text = ((_title == null) ? string.Empty : _title);
			string text = _textDescription;
			List<string> splitText = this.GetSplitDescriptionText(text);
			List<string> textureNameList = this.GetDescriptionTextureNameList(text);
			this.SetDescriptionObjectList(splitText, textureNameList);
			this.CreateDescriptionStageBannerObject(this.descriptionObjectList);
			this.dataPageDescription.SetCloseButtonText((int)this.windowType, this.mpb.ed.GetLanguageData("common_name_449"));
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.ResizeDescriptionObject(this.dataDescription));
		}

		/// <summary>
		/// Same parsing as SetMaterialSourceDisplayData, with an empty header.
		/// </summary>
		protected void SetLotterySourceDisplayData(string _textDescription)
		{
			this.InitDescriptionObject();
			this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
			this.dataPageDescription.pageObject.SetActive(false);
			this.dataDescription.headerLabel.text = string.Empty;
			string text = _textDescription;
			List<string> splitText = this.GetSplitDescriptionText(text);
			List<string> textureNameList = this.GetDescriptionTextureNameList(text);
			this.SetDescriptionObjectList(splitText, textureNameList);
			this.dataPageDescription.SetCloseButtonText((int)this.windowType, this.mpb.ed.GetLanguageData("common_name_449"));
			SingleObject<TutorialManager>.instance.tpm.StartCoroutine(this.ResizeDescriptionObject(this.dataDescription));
		}

		protected override void InitDescriptionObject()
		{
			base.InitDescriptionObject();
			UIPanel panel = this.dataDescription.rootParent.GetComponent<UIPanel>();
			panel.alpha = 0f;
			this.dataDescription.DestoryChildObjects();
		}

		/// <summary>
		/// Splits on "$(OBJECT)" and then on "$", keeping the non-empty pieces in order. "Clear
		/// $(OBJECT)101$ first" gives "Clear ", "101" and " first".
		/// </summary>
		private List<string> GetSplitDescriptionText(string text)
		{
			List<string> splitText = new List<string>();
			string[] objectSeparator = new string[]
			{
				"$(OBJECT)"
			};
			string[] pieceSeparator = new string[]
			{
				"$"
			};
			string[] objectParts = text.Split(objectSeparator, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < objectParts.Length; i++)
			{
				string[] pieces = objectParts[i].Split(pieceSeparator, StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < pieces.Length; j++)
				{
					splitText.Add(pieces[j]);
				}
			}
			return splitText;
		}

		/// <summary>
		/// Takes the first "$" piece of each part after a "$(OBJECT)" marker, plus the first part
		/// when the text starts with the marker. For the example above this gives only "101".
		/// </summary>
		private List<string> GetDescriptionTextureNameList(string text)
		{
			List<string> nameList = new List<string>();
			string[] objectSeparator = new string[]
			{
				"$(OBJECT)"
			};
			string[] pieceSeparator = new string[]
			{
				"$"
			};
			string[] objectParts = text.Split(objectSeparator, StringSplitOptions.RemoveEmptyEntries);
			if (text.IndexOf(objectSeparator[0]) == 0)
			{
				string item = objectParts[0].Split(pieceSeparator, StringSplitOptions.RemoveEmptyEntries)[0];
				nameList.Add(item);
			}
			for (int i = 1; i < objectParts.Length; i++)
			{
				string item = objectParts[i].Split(pieceSeparator, StringSplitOptions.RemoveEmptyEntries)[0];
				nameList.Add(item);
			}
			return nameList;
		}

		/// <summary>
		/// Entries without a file name become labels, integer names become stage banners, and names
		/// whose second '_' part is an unsigned integer become evolve material icons. Other names
		/// get no object.
		/// </summary>
		private void CreateDescriptionStageBannerObject(List<TutorialPageManager.PageDescriptionBase.DescriptionObject> _descriptionList)
		{
			for (int i = 0; i < _descriptionList.Count; i++)
			{
				if (_descriptionList[i].fileName == null)
				{
					_descriptionList[i].gameObject = this.CreateLabel(this.dataDescription, _descriptionList[i]);
				}
				else
				{
					int stageId = 0;
					if (int.TryParse(_descriptionList[i].fileName, out stageId))
					{
						_descriptionList[i].gameObject = this.CreateStageBannerObject(stageId);
						_descriptionList[i].marginUp = 0;
						_descriptionList[i].marginDown = 10;
					}
					else
					{
						string[] nameParts = _descriptionList[i].fileName.Split(new char[]
						{
							'_'
						});
						if (nameParts.Length > 1)
						{
							uint chara_id = 0u;
							if (uint.TryParse(nameParts[1], out chara_id))
							{
								_descriptionList[i].gameObject = this.CreateEvolveMaterialIconObject(chara_id);
								_descriptionList[i].marginUp = 10;
								_descriptionList[i].marginDown = 20;
							}
						}
					}
				}
			}
		}

		private GameObject CreateStageBannerObject(int _stageId)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.dataDescriptionCommon.descriptionBannerEventStageBasePrefab);
			gameObject.transform.parent = this.dataDescription.rootParent.transform;
			gameObject.transform.localScale = Vector3.one;
			UIPanel panel = this.dataDescription.rootParent.GetComponent<UIPanel>();
			gameObject.GetComponent<BannerEventStageBase>().InitializeBanner(_stageId);
			gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			return gameObject;
		}

		private GameObject CreateCharaIconObject(uint _chara_id)
		{
			DescriptionCharaIcon descriptionCharaIcon = ResourceManager.CreateObject<DescriptionCharaIcon>(this.dataDescriptionCommon.descriptionCharaIconPrefab, this.dataDescription.rootParent.transform);
			descriptionCharaIcon.transform.localScale = Vector3.one;
			UIPanel panel = this.dataDescription.rootParent.GetComponent<UIPanel>();
			descriptionCharaIcon.SetCharaIconData(_chara_id);
			descriptionCharaIcon.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			return descriptionCharaIcon.gameObject;
		}

		private GameObject CreateEvolveMaterialIconObject(uint _chara_id)
		{
			DescriptionEvolveMaterial descriptionEvolveMaterial = ResourceManager.CreateObject<DescriptionEvolveMaterial>(this.dataDescriptionCommon.descriptionMaterialIconPrefab, this.dataDescription.rootParent.transform);
			descriptionEvolveMaterial.transform.localScale = Vector3.one;
			UIPanel panel = this.dataDescription.rootParent.GetComponent<UIPanel>();
			descriptionEvolveMaterial.SetMaterial(_chara_id);
			descriptionEvolveMaterial.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			return descriptionEvolveMaterial.gameObject;
		}

		private GameObject CreateItemIconObject(GameConfig.PresentItemType _itemType, uint _itemId, uint _num)
		{
			DescriptionItemIcon descriptionItemIcon = ResourceManager.CreateObject<DescriptionItemIcon>(this.dataDescriptionCommon.descriptionItemIconPrefab, this.dataDescription.rootParent.transform);
			descriptionItemIcon.transform.localScale = Vector3.one;
			UIPanel panel = this.dataDescription.rootParent.GetComponent<UIPanel>();
			descriptionItemIcon.SetItemData(_itemType, _itemId, _num);
			descriptionItemIcon.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			return descriptionItemIcon.gameObject;
		}

		/// <summary>
		/// Same splitting scheme as GetSplitDescriptionText, with "[(2D)" and "]" as the markers.
		/// </summary>
		protected List<string> GetSplitText(string text)
		{
			List<string> splitText = new List<string>();
			string[] textureSeparator = new string[]
			{
				"[(2D)"
			};
			string[] closeSeparator = new string[]
			{
				"]"
			};
			string[] textureParts = text.Split(textureSeparator, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < textureParts.Length; i++)
			{
				string[] pieces = textureParts[i].Split(closeSeparator, StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < pieces.Length; j++)
				{
					splitText.Add(pieces[j]);
				}
			}
			return splitText;
		}

		/// <summary>
		/// Same scheme as GetDescriptionTextureNameList, with "[(2D)" and "]" as the markers.
		/// </summary>
		protected List<string> GetTextureNameList(string text)
		{
			List<string> nameList = new List<string>();
			string[] textureSeparator = new string[]
			{
				"[(2D)"
			};
			string[] closeSeparator = new string[]
			{
				"]"
			};
			string[] textureParts = text.Split(textureSeparator, StringSplitOptions.RemoveEmptyEntries);
			if (text.IndexOf(textureSeparator[0]) == 0)
			{
				string item = textureParts[0].Split(closeSeparator, StringSplitOptions.RemoveEmptyEntries)[0];
				nameList.Add(item);
			}
			for (int i = 1; i < textureParts.Length; i++)
			{
				string item = textureParts[i].Split(closeSeparator, StringSplitOptions.RemoveEmptyEntries)[0];
				nameList.Add(item);
			}
			return nameList;
		}

		/// <summary>
		/// Matches pieces against texture names in order. A piece equal to the next expected name
		/// becomes a Texture, so a piece that equals a later name is still treated as text. Text
		/// pieces have CR and LF trimmed from both ends and are wrapped in black.
		/// </summary>
		protected void SetDescriptionObjectList(List<string> parseText, List<string> textureNameList)
		{
			this.descriptionObjectList.Clear();
			int textureIndex = 0;
			for (int i = 0; i < parseText.Count; i++)
			{
				TutorialPageManager.PageDescriptionBase.DescriptionObject descriptionObject = new TutorialPageManager.PageDescriptionBase.DescriptionObject();
				if (textureIndex < textureNameList.Count && parseText[i].Equals(textureNameList[textureIndex]))
				{
					descriptionObject.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.Texture;
					descriptionObject.fileName = textureNameList[textureIndex];
					textureIndex++;
				}
				else
				{
					StringBuilder builderInstance = TS.Utility.getBuilderInstance();
					string value = parseText[i].Trim(new char[]
					{
						'\r',
						'\n'
					});
					builderInstance.Append("[000000]");
					builderInstance.Append(value);
					builderInstance.Append("[-]");
					descriptionObject.labelString = builderInstance.ToString();
					descriptionObject.objectType = TutorialPageManager.PageDescriptionBase.ObjectType.Label;
				}
				this.descriptionObjectList.Add(descriptionObject);
			}
		}

		/// <summary>
		/// After storing the style, WindowType 2 switches to the Decoration window and any other
		/// value, including an unparsable one, selects Normal. Without the key the window is left
		/// as it was.
		/// </summary>
		protected override void SetDiscriptionStyle(string[] _styleText)
		{
			base.SetDiscriptionStyle(_styleText);
			if (this.isDescriptionStyleContainsKey(TutorialPageManager.PageDescriptionBase.StyleWindowType))
			{
				int styleWindowType = this.intDescriptionStyleValue(TutorialPageManager.PageDescriptionBase.StyleWindowType);
				if (styleWindowType != 0)
				{
					if (styleWindowType != 1)
					{
						if (styleWindowType != 2)
						{
							this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
						}
						else
						{
							this.ChangeWindowBg(TutorialPageManager.WindowType.Decoration);
						}
					}
					else
					{
						this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
					}
				}
				else
				{
					this.ChangeWindowBg(TutorialPageManager.WindowType.Normal);
				}
			}
		}

		/// <summary>
		/// Hides the window's own close button when the markup supplied a close button.
		/// </summary>
		protected void SetCloseButton()
		{
			this.dataPageDescription.GetCloseButton((int)this.windowType).gameObject.SetActive(!base.isExistCloseButton);
		}
	}

	/// <summary>
	/// Transit-only page for the left navigator window. TutorialPageManager fills its content
	/// through NaviMessageWindow.
	/// </summary>
	public class PageNaviCharaMessageLeft : PageBase
	{
		public PageNaviCharaMessageLeft(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_NaviMessageLeft == transitMode;
		}

		public void Open()
		{
			this.mpb.TransitPage(TransitMode.Tutorial_NaviMessageLeft);
		}

		public void Close()
		{
			this.mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}

	/// <summary>
	/// Right-hand counterpart of PageNaviCharaMessageLeft.
	/// </summary>
	public class PageNaviCharaMessageRight : PageBase
	{
		public PageNaviCharaMessageRight(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		public override void Start()
		{
		}

		public override void End()
		{
			base.End();
		}

		public override void Update()
		{
			base.Update();
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return TransitMode.Tutorial_NaviMessageRight == transitMode;
		}

		public void Open()
		{
			this.mpb.TransitPage(TransitMode.Tutorial_NaviMessageRight);
		}

		public void Close()
		{
			this.mpb.TransitPage(TransitMode.Tutorial_None);
		}

		protected override void OnChange(bool isOn)
		{
			base.OnChange(isOn);
		}
	}

	[Serializable]
	public class DataTutorialCommon
	{
		public UILabel debugTutorialProgress;

		public NaviMessageWindow naviMessageWindowLeft;

		public NaviMessageWindow naviMessageWindowRight;
	}

	/// <summary>
	/// Remembers the ids already shown during one transit mode, so each description or news item
	/// opens at most once per visit. Changing to another mode clears the list.
	/// </summary>
	public class PreviousInfo
	{
		public TransitMode transitMode;

		public List<int> noList = new List<int>();

		public PreviousInfo()
		{
			this.transitMode = TransitMode.Common_None;
			this.noList = new List<int>();
		}

		public bool IsDifferentTransit(TransitMode _transitMode)
		{
			return this.transitMode != _transitMode;
		}

		/// <summary>
		/// Clears the ids only when the mode differs, then records the mode, so repeated calls with
		/// the same mode keep the list.
		/// </summary>
		public void CheckTransitAndClear(TransitMode _transitMode)
		{
			if (this.IsDifferentTransit(_transitMode))
			{
				this.noList.Clear();
			}
			this.transitMode = _transitMode;
		}
	}
}
