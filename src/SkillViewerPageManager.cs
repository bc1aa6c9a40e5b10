/*
 * Two pages of one class, each bound to its own root and transit mode, share the manager's three
 * labels. Whichever mode is entered starts its page, and the page refills those labels for
 * ed.skillViewerUnitData. startMode picks the special page only for that exact mode; any other
 * ed.skillViewerMode opens the plain skill page.
 */
using UnityEngine;

/// <summary>
/// The skill viewer (scene SceneSkillViewer): the skill (SkillViewer_PageSkillView) or the special
/// skill (SkillViewer_PageSSkillView) of ed.skillViewerUnitData, with its name and description.
/// </summary>
public class SkillViewerPageManager : ScenePageManagerBase
{
	public class PageSkillView : PageBase
	{
		private readonly TransitMode mode;

		public PageSkillView(ManagerPageBase mpb, Transform root, TransitMode mode) : base(mpb, root)
		{
			this.mode = mode;
		}

		public override void Start()
		{
			base.Start();
			SkillViewerPageManager svpm = (SkillViewerPageManager)mpb;
			Unit unit = ed.skillViewerUnitData;
			// The special page reads sskillId and the plain page reads skillId. A missing unit
			// gives id 0, and 0 counts as no skill, so GetSkill is not called and the skill labels
			// are cleared.
			uint skillId = unit == null ? 0u : mode == TransitMode.SkillViewer_PageSSkillView ? unit.sskillId : unit.skillId;
			Skill skill = skillId > 0u ? ed.GetSkill(skillId) : null;
			// A missing unit or skill blanks its label, so text left from the other page does not
			// stay on screen.
			svpm.unitNameLabel.text = unit == null ? string.Empty : ed.GetLanguageData(unit.langId);
			svpm.skillNameLabel.text = skill == null ? string.Empty : ed.GetLanguageData(skill.langNameID);
			svpm.skillInfoLabel.text = skill == null ? string.Empty : ed.GetSkillInfoText(skill);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			// Each instance answers only for the mode it was built with, so exactly one of the two
			// pages is on at a time.
			return transitMode == mode;
		}
	}

	public Transform rootPageSkillView;
	public Transform rootPageSSkillView;
	public UILabel unitNameLabel;
	public UILabel skillNameLabel;
	public UILabel skillInfoLabel;

	protected override SceneList sceneName { get { return SceneList.SceneSkillViewer; } }

	protected override TransitMode startMode { get { return ed.skillViewerMode == TransitMode.SkillViewer_PageSSkillView ? TransitMode.SkillViewer_PageSSkillView : TransitMode.SkillViewer_PageSkillView; } }

	protected override void AddPages()
	{
		pages.AddPage(new PageSkillView(this, rootPageSkillView, TransitMode.SkillViewer_PageSkillView));
		pages.AddPage(new PageSkillView(this, rootPageSSkillView, TransitMode.SkillViewer_PageSSkillView));
	}
}
