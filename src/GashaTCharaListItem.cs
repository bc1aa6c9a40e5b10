/*
 * Fills a bonus character row. The base SetItem sets the unit and its bonus marks, then the stage
 * label lists the kinds of the given stages as language texts, one per line. Several kinds share
 * one text: Event and Boos, and each story kind with its All form.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A row of a gacha's bonus character list: the unit with its bonus marks and the kinds of stage
/// where the bonus counts.
/// </summary>
public class GashaTCharaListItem : TCharaListItem
{
	/// <summary>
	/// Stage kinds as the gacha list names them; the order is the display order.
	/// </summary>
	public enum GashaTokkouStageCategory
	{
		/// <summary>
		/// None marks a stage outside these kinds; SetItem drops it before naming.
		/// </summary>
		None,
		Extras,
		LimitedTimes,
		Event,
		Boos,
		Trial,
		Growth,
		Awake,
		GetCoin,
		Arena,
		RTPvPChamp,
		SRoad,
		StoryNormal,
		StoryNormalAll,
		StoryHard,
		StoryHardAll,
		SideStoryNormal,
		SideStoryNormalAll,
		SideStoryHard,
		SideStoryHardAll
	}

	public UILabel stageLabel;

	/// <summary>
	/// A null stage list counts as empty and leaves the label blank. OrderBy sorts kinds by their
	/// declared order, so stages of kinds Arena and Growth give the Growth text on the first line
	/// and the Arena text on the second.
	/// </summary>
	public void SetItem(Unit _unit, bool[] _validTokkou, List<ExternalData.TokkouStageInChara> _stages)
	{
		SetItem(_unit, _validTokkou);
		// One line per stage kind, each kind once.
		IEnumerable<string> names = (_stages ?? new List<ExternalData.TokkouStageInChara>())
			.Select(stage => stage.GetGashaTokkouStageCategory())
			.Where(category => category != GashaTokkouStageCategory.None)
			.Distinct()
			.OrderBy(category => category)
			.Select(category => GetCategoryName(category));
		stageLabel.text = string.Join("\n", names);
	}

	private string GetCategoryName(GashaTokkouStageCategory _category)
	{
		switch (_category)
		{
		case GashaTokkouStageCategory.Growth: return ed.GetLanguageData("common_name_791");
		case GashaTokkouStageCategory.Awake: return ed.GetLanguageData("common_name_792");
		case GashaTokkouStageCategory.GetCoin: return ed.GetLanguageData("common_name_790");
		case GashaTokkouStageCategory.Event:
		case GashaTokkouStageCategory.Boos: return ed.GetLanguageData("common_name_49");
		case GashaTokkouStageCategory.Extras: return ed.GetLanguageData("common_name_793");
		case GashaTokkouStageCategory.Trial: return ed.GetLanguageData("common_name_795");
		case GashaTokkouStageCategory.StoryNormal:
		case GashaTokkouStageCategory.StoryNormalAll: return ed.GetLanguageData("common_name_786");
		case GashaTokkouStageCategory.StoryHard:
		case GashaTokkouStageCategory.StoryHardAll: return ed.GetLanguageData("common_name_787");
		case GashaTokkouStageCategory.SideStoryNormal:
		case GashaTokkouStageCategory.SideStoryNormalAll: return ed.GetLanguageData("common_name_788");
		case GashaTokkouStageCategory.SideStoryHard:
		case GashaTokkouStageCategory.SideStoryHardAll: return ed.GetLanguageData("common_name_789");
		case GashaTokkouStageCategory.LimitedTimes: return ed.GetLanguageData("common_name_794");
		case GashaTokkouStageCategory.RTPvPChamp: return ed.GetLanguageData("common_name_633");
		case GashaTokkouStageCategory.Arena: return ed.GetLanguageData("common_name_55");
		case GashaTokkouStageCategory.SRoad: return ed.GetLanguageData("common_name_561");
		// Every kind but None has a case, and SetItem filters None out, so this branch gives no
		// line in practice.
		default: return string.Empty;
		}
	}
}
