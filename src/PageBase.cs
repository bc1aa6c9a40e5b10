using UnityEngine;

/// <summary>
/// One page of a page manager: a root object that is shown while isOnTransitMode says yes to the
/// manager's transit mode. The manager calls Start when the page turns on, End when it turns off,
/// and Update every frame while it is on or still fading.
/// </summary>
public class PageBase
{
	public ManagerPageBase mpb;
	public Transform root;
	public bool isOn;
	// Set by Update for the frame on which isOn changed.
	public bool isOnChanged;
	public bool isTweensOnChanged;
	protected bool prevTween;
	protected Tween[] tweens;
	private bool prevOn;

	public PageBase(ManagerPageBase mpb, Transform root)
	{
		this.mpb = mpb;
		this.root = root;
		if (root != null)
		{
			tweens = root.GetComponents<Tween>();
			if (tweens.Length == 0)
			{
				tweens = null;
			}
			root.gameObject.SetActive(false);
		}
	}

	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
	public CommonManager cm { get { return SingleObject<CommonManager>.instance; } }
	public TutorialManager tutorial { get { return SingleObject<TutorialManager>.instance; } }
	public PurchaseManager pm { get { return SingleObject<PurchaseManager>.instance; } }
	public CommonPageManager cpm { get { return SingleObject<CommonManager>.instance.pageManager; } }
	public ArenaPageManager apm { get { return mpb as ArenaPageManager; } }
	public BattlePageManager bpm { get { return mpb as BattlePageManager; } }
	public BattleResultPageManager brpm { get { return mpb as BattleResultPageManager; } }
	public GashaPageManager gpm { get { return mpb as GashaPageManager; } }
	public GashaResultPageManager grpm { get { return mpb as GashaResultPageManager; } }
	public LeaguePageManager lgpm { get { return mpb as LeaguePageManager; } }
	public MixPageManager mxpm { get { return mpb as MixPageManager; } }
	public NekobaaPageManager nbpm { get { return mpb as NekobaaPageManager; } }
	public ShopPageManager spm { get { return mpb as ShopPageManager; } }
	public FriendPageManager fpm { get { return mpb as FriendPageManager; } }

	public virtual void Start()
	{
	}

	public virtual void End()
	{
	}

	public virtual void Update()
	{
		isOnChanged = isOn != prevOn;
		prevOn = isOn;
		bool tweensOn = isTweensOn();
		isTweensOnChanged = tweensOn != prevTween;
		prevTween = tweensOn;
	}

	public virtual bool isOnTransitMode(TransitMode transitMode)
	{
		return false;
	}

	/// <summary>
	/// Shows or hides the page: its tweens play in or out (the root hides itself when a tween has
	/// played out); a page without tweens shows or hides its root at once.
	/// </summary>
	protected virtual void OnChange(bool isOn)
	{
		this.isOn = isOn;
		if (tweens == null)
		{
			if (root != null)
			{
				root.gameObject.SetActive(isOn);
			}
			return;
		}
		foreach (Tween tween in tweens)
		{
			tween.isOn = isOn;
		}
	}

	// Called by the manager: turns the page on or off for a new transit mode.
	public void ChangeTransitMode(TransitMode transitMode)
	{
		bool on = isOnTransitMode(transitMode);
		if (on == isOn)
		{
			return;
		}
		OnChange(on);
		if (on)
		{
			Start();
		}
		else
		{
			End();
		}
	}

	// True while the page shows something: on, or a tween has not played fully out.
	public bool isTweensOn()
	{
		if (tweens == null)
		{
			return isOn;
		}
		foreach (Tween tween in tweens)
		{
			if (tween.isOn || tween.getPhase > 0f)
			{
				return true;
			}
		}
		return false;
	}

	// Holds the page's tweens where they are (e.g. until its content is loaded).
	protected void PauseTweens(bool pause)
	{
		if (tweens == null)
		{
			return;
		}
		foreach (Tween tween in tweens)
		{
			tween.isPause = pause;
		}
	}

	public bool isTweenActive()
	{
		if (tweens == null)
		{
			return false;
		}
		foreach (Tween tween in tweens)
		{
			if (tween.IsActive)
			{
				return true;
			}
		}
		return false;
	}

	// On, and every tween has played fully in.
	public bool isPageIn
	{
		get
		{
			if (!isOn)
			{
				return false;
			}
			if (tweens != null)
			{
				foreach (Tween tween in tweens)
				{
					if (tween.getPhase < 1f)
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	// The manager updates a page while it is on, and for the frames in which it turns off or fades.
	public bool isUpdateNeeded
	{
		get { return isOn || prevOn || prevTween || isTweensOn(); }
	}
}
