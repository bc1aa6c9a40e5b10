using System.Collections;
using UnityEngine;

/// <summary>
/// The start of a scene's page manager: registers with SceneManager, waits for the common
/// managers, adds its pages, fades the scene in and switches to the transit mode the scene was
/// loaded with (else startMode). Coming back to the cached scene does the same again (SceneManager
/// ended its pages when the scene was left).
/// </summary>
public abstract class ScenePageManagerBase : ManagerPageBase
{
	protected abstract SceneList sceneName { get; }
	protected abstract TransitMode startMode { get; }

	protected abstract void AddPages();

	public override void Awake()
	{
		base.Awake();
		SetParam(sceneName);
	}

	private IEnumerator Start()
	{
		while (!SceneManager.isInitializeCommon)
		{
			yield return null;
		}
		AddPages();
		Enter();
	}

	protected virtual void OnEnable()
	{
		if (SceneManager.isInitializeCommon && pages.list.Count > 0)
		{
			Enter();
		}
	}

	// Fills a menu list: one row per entry, titled by the language text langId gives; a tap calls onSelect with the entry.
	protected static void SetMenuList<T>(InfiniteScrollList menuList, System.Collections.Generic.IEnumerable<T> entries, System.Func<T, string> langId, System.Action<T> onSelect)
	{
		InfiniteScrollDataList list = new InfiniteScrollDataList();
		foreach (T entry in entries)
		{
			list.AddData(langId(entry), MenuListItemData.RomType.All, new EventDelegate(() => onSelect(entry)));
		}
		menuList.Initialize(list);
	}

	private void Enter()
	{
		cm.SceneFadeOut(() =>
		{
			TransitPage(CheckStartTransitMode(startMode, ed.transitParam));
			isReady = true;
		});
	}
}

/// <summary>
/// A page that is on for every transit mode its test accepts.
/// </summary>
public class ModePage : PageBase
{
	private readonly System.Func<TransitMode, bool> isOnMode;

	public ModePage(ManagerPageBase mpb, Transform root, System.Func<TransitMode, bool> isOnMode) : base(mpb, root)
	{
		this.isOnMode = isOnMode;
	}

	public override bool isOnTransitMode(TransitMode transitMode)
	{
		return isOnMode(transitMode);
	}
}
