/*
 * Drives one icon on the battle speed bar: a symbol sprite carrying a cloned character icon, a
 * frame, an option sprite and a number, animated through several CLerp timers. Every instance
 * registers in a static list on Awake. That list is kept sorted by a priority that SetSide and
 * SetEffect change, and its order sets each panel's render queue, so later icons get higher
 * queues. Initialize must run before the timers are used. SetSide and SetUpper position the icon,
 * SetEffect switches between None, Bind and Finish, and LostUpdate fades it out and returns true
 * once the fade has ended.
 */
using UnityEngine;

public class BattleSpeedIcon : MonoBehaviour, GameManager.ILostData
{
	public enum EffectType
	{
		None,
		Bind,
		Finish,
	}

	/// <summary>
	/// All registered icons, ordered by ascending _priority; each icon's index field mirrors its
	/// slot and must be kept in step on every insert, swap and removal.
	/// </summary>
	private static BetterList<BattleSpeedIcon> containsList = new BetterList<BattleSpeedIcon>();

	public interface IconAccessor
	{
		UIWidget getIcon { get; }
	}

	private const float ICON_SIDE_DEPTH = 100f;
	private const float BIND_SHAKE_WIDTH = 10f;

	[SerializeField] private UIPanel panel;
	[SerializeField] private UISprite symbol;
	[SerializeField] private UITexture addSymbol;
	[SerializeField] private UITexture addIcon;
	[SerializeField] private UISprite frame;
	[SerializeField] private UISprite option;
	[SerializeField] private UISprite number;

	/// <summary>
	/// Local y the symbol takes when the bar is fully closed; SymbolUpdate lerps from here to the y
	/// captured in Initialize.
	/// </summary>
	[SerializeField] private float closeY;
	/// <summary>
	/// Target size for cloned icons; 0 or less means the symbol's own width and height are used.
	/// </summary>
	[SerializeField] private int iconSize;
	/// <summary>
	/// Added to t in SetSide when the sort priority is computed.
	/// </summary>
	[SerializeField] private int basePriority;

	/// <summary>
	/// Slot in containsList, or -1 once Reset has detached the icon; OnDestroy and Sort skip
	/// detached icons.
	/// </summary>
	private int index = -1;

	private EffectType effect = EffectType.None;
	private UIWidget icon = null;
	private IconAccessor iconUser = null;
	private float timer = 0f;

	private GameBattle.GameUtility.CLerp lostT;
	private string goalSE = string.Empty;

	public void SetSE(string goalSE)
	{
		this.goalSE = goalSE;
	}

	private System.Func<BattleSpeedIcon, SpriteEffectController> arrivalCall = null;
	private SpriteEffectController arrival = null;
	
	private System.Func<BattleSpeedIcon, SpriteEffectController> exCall = null;
	private SpriteEffectController exEf = null;

	public void SetArrivalCallBack( System.Func<BattleSpeedIcon, SpriteEffectController> callback ) { arrivalCall = callback; }
	public void SetExCallBack( System.Func<BattleSpeedIcon, SpriteEffectController> callback ) { exCall = callback; }

	private Transform _cachedTransform;
	public new Transform cachedTransform
	{
		get
		{
			if(!_cachedTransform)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	private GameObject _cachedGameObject;
	public new GameObject cachedGameObject
	{
		get
		{
			if(!_cachedGameObject)
			{
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}
	
	private int _startingRenderQueue = 3000;
	public int startingRenderQueue{
		get{ return _startingRenderQueue; }
		set{ _startingRenderQueue = value; }
	}

	private float _priority = 0f;
	/// <summary>
	/// Setting a different value re-sorts this icon at once; an equal value does nothing.
	/// </summary>
	private float priority
	{
		set
		{
			if( _priority == value )
				return;

			_priority = value;
			
			Sort( this );
		}
	}

	public void SetLocalScale( float scale )
	{
		// Maps the input onto the symbol scale: 0 gives 1 and 1 gives 1.5. scaleTop then adds 100
		// to the priority computed in the next SetSide.
		UpdateScale( 1f + scale * 0.5f );
		scaleTop = true;
	}

	public void ResetLocalScale()
	{
		UpdateScale( 1f );
		scaleTop = false;
	}
	
	private void UpdateScale( float scale )
	{
		var scl = Vector3.one * scale;
		if( symbol )
			symbol.cachedTransform.localScale = scl;
	}
	
	public void PlayGoalSE()
	{
		// Plays nothing when no sound was set with SetSE or no AudioManager exists.
		if( string.IsNullOrEmpty(goalSE) || !SingleObject<AudioManager>.isInstance) return;
		SingleObject<AudioManager>.instance.SEPlay(goalSE, SingleObject<ExternalData>.instance.getSEVolume);
	}

	void Awake()
	{
		// Appends at the end, so index equals the list size before the add.
		index = containsList.size;
		containsList.Add( this );
	}

	/// <summary>
	/// Removes this icon from the shared list by shifting later entries down one slot, renumbering
	/// them and clearing the vacated last slot. When it was the last icon, the whole list is
	/// released instead.
	/// </summary>
	void OnDestroy()
	{
		if( index < 0 )
			return;

		BetterList<BattleSpeedIcon> __containsList__;
		BattleSpeedIcon[] __buffer__;
		if( --(__containsList__ = containsList).size <= 0 )
			__containsList__.Release();
		else
		{
			__buffer__ = containsList.buffer;
			for( int i = index; i < containsList.size; ++i )
			{
				__buffer__[i] = __buffer__[i + 1];
				__buffer__[i].index = i;
			}
			__buffer__[containsList.size] = null;
		}
	}

	private bool scaleTop = false;

	public void Initialize()
	{
		// Captures the symbol's open position before anything moves it; SymbolUpdate lerps toward
		// it.
		symbolY = symbol.cachedTransform.localPosition.y;

		lostT = 0.5f;
		lostT.easing = GameBattle.GameUtility.EaseOutQuad;
		lostT.start = 1f;

		wakeUpT = 0.5f;
		wakeUpT.start = 0f;

		optionT = 0.5f;
		optionT.start = 0f;
		optionT.next = 1f;
		optionT.easing = GameBattle.GameUtility.EaseCircle;

		frameT = 0.5f;
		frameT.start = 0f;
		frameT.easing = GameBattle.GameUtility.EaseOutCubic;

		if( option ) option.enabled = false;

		if( addSymbol )
		{
			GameBattle.GameUtility.SetAddTextureChild( symbol, addSymbol );
			addSymbol.alpha = 0f;
		}
	}

	void Start()
	{
		GameBattle.GameUtility.ReattachUIPanel( symbol, panel );
		GameBattle.GameUtility.ReattachUIPanel( addSymbol, panel );
		GameBattle.GameUtility.ReattachUIPanel( addIcon, panel );
		GameBattle.GameUtility.ReattachUIPanel( frame, panel );
		GameBattle.GameUtility.ReattachUIPanel( option, panel );
		GameBattle.GameUtility.ReattachUIPanel( number, panel );
		panel.SortWidgets();
	}

	/// <summary>
	/// Returns false when the same accessor is already shown, and otherwise replaces the previous
	/// clone. A Finish effect is cleared first even when the accessor is unchanged.
	/// </summary>
	public bool SetIcon( IconAccessor iconUser, int numberId = 0 )
	{
		if( effect == EffectType.Finish )
			SetEffect( EffectType.None );

		if( this.iconUser == iconUser )
			return false;

		if( icon )
			Destroy( icon.cachedGameObject );
		
		icon = (this.iconUser = iconUser).getIcon;
		if( icon != null )
		{
			Texture tmp;
			// A UITexture's texture is read before cloning and set again on the clone.
			if( icon is UITexture )
			{
				tmp = icon.mainTexture;
				icon = Instantiate(icon);
				icon.mainTexture = tmp;
			}
			else icon = Instantiate(icon);
			icon.depth = symbol.depth + 1;
			// The clone is scaled uniformly to fit inside the target box. Example: iconSize 0, a
			// symbol of 80x80 and an icon of 40x60 after MakePixelPerfect give ratios 2 and 1.33,
			// so the scale is 1.33.
			float width = 0 >= iconSize ? symbol.width : iconSize;
			float height = 0 >= iconSize ? symbol.height : iconSize;
			icon.MakePixelPerfect();
			icon.alpha = 1f;
			icon.cachedGameObject.SetActive(true);

			float sclWidth = width / icon.width;
			float sclHeight = height / icon.height;
			if( addIcon )
			{
				if( icon is UITexture ) GameBattle.GameUtility.SetAddTextureChild( icon as UITexture, addIcon );
				else if( icon is UISprite ) GameBattle.GameUtility.SetAddTextureChild( icon as UISprite, addIcon );
			}

			icon.cachedTransform.parent = symbol.cachedTransform;
			icon.cachedTransform.localPosition = Vector3.zero;
			icon.cachedTransform.localScale = Vector3.one * Mathf.Min( sclWidth, sclHeight );
			icon.cachedTransform.localRotation = Quaternion.identity;
			GameBattle.GameUtility.ReattachUIPanel( icon, panel );
			panel.SortWidgets();
		}

		if( number )
		{
			// numberId 0 selects the sprite ending in _01.
			number.spriteName = string.Format( "ninkai_spd_num_{0:D2}", numberId + 1 );
		}

		return true;
	}

	private GameBattle.GameUtility.CLerp wakeUpT;
	private GameBattle.GameUtility.CLerp optionT;
	private GameBattle.GameUtility.CLerp frameT;
	private Transform goalRoot = null;

	public void SetGoalRoot( Transform goalRoot )
	{
		this.goalRoot = goalRoot;
	}

	public void WakeUp()
	{
		// Starts the grow-in on the symbol scale, which LateUpdate advances only once lostT has
		// ended; the optional extra effect comes from the callback on each call.
		wakeUpT.next = 1f;
		if( exCall != null )
		{
			exEf = exCall(this);
			if( exEf ) exEf.PlayEffect();
		}
	}

	/// <summary>
	/// Leaving Finish hides the arrival effect; entering Finish creates it once through the
	/// callback, places it at goalRoot and plays it. The frame timer targets 1 only for Finish, and
	/// the option sprite is enabled only for Bind.
	/// </summary>
	public void SetEffect( EffectType type )
	{
		if( effect == type )
			return;

		if( addIcon )
			addIcon.alpha = 0f;

		if( arrival && effect == EffectType.Finish )
			arrival.cachedGameObject.SetActive(false);

		effect = type;
		switch( effect )
		{
		case EffectType.None:
			frameT.next = 0f;
			break;

		case EffectType.Bind:
			frameT.next = 0f;
			break;

		case EffectType.Finish:
			if( !arrival && arrivalCall != null ) arrival = arrivalCall( this );
			if( arrival )
			{
				if( goalRoot ) arrival.cachedTransform.position = goalRoot.position;
				arrival.cachedGameObject.SetActive(true);
				arrival.PlayEffect();
			}
			frameT.next = 1f;
			priority = BIND_SHAKE_WIDTH;//このEffectTypeを優先する
			break;
		}

		if( option ) option.enabled = effect == EffectType.Bind;
	}

	private bool symbolUpdate = false;
	private float symbolY = 0f;
	private float upperT = 0f;

	public void SetUpper( float t )
	{
		upperT = t;
		symbolUpdate = true;
	}

	private Vector3 symbolPos = Vector3.zero;

	public void SetSide( float t, float width, float offset )
	{
		Vector3 pos;
		pos.x = t * width + offset;
		pos.y = 0f;
		pos.z = 0f;
		// Priority grows with the position along the bar, plus basePriority, plus 100 while
		// SetLocalScale is active; a change re-sorts the static list.
		priority = t + (float)basePriority + (scaleTop ? 100f : 0f);
		cachedTransform.localPosition = pos;
	}

	void LateUpdate()
	{
		if( panel )
		{
			// Each icon's queue starts after the draw calls of all icons before it in the list.
			// Example: a start of 3000 with two earlier panels of 2 and 3 draw calls gives 3005.
			int queue = _startingRenderQueue;
			for( int i = 0; i < index; ++i )
			{
				var ic = containsList[i];
				queue += ic.panel ? ic.panel.drawCalls.Count : 0;
			}
			panel.startingRenderQueue = queue;
		}

		switch( effect )
		{
		case EffectType.None:
			SymbolUpdate();
			break;

		case EffectType.Bind:
			if( option )
			{
				optionT.repeat = 1f;
				option.alpha = (float)optionT;
			}
			SymbolUpdate();
			break;

		case EffectType.Finish:
			if( addIcon )
			{
				// Pulses the additive icon: its alpha is half the eased value of a timer that
				// wraps between 0 and 1.
				timer = Mathf.Repeat( timer + Time.deltaTime, 1f );
				addIcon.alpha = GameBattle.GameUtility.EaseCircle( timer ) * 0.5f;
			}
			if( goalRoot ) symbol.cachedTransform.position = goalRoot.position;
			break;
		}

		// The frame fades as it grows: at an eased value of 1, alpha is 0 and scale is 2.
		if( !frameT.isEnd && frame )
		{
			frameT.time = 1f;
			float eased = frameT;
			frame.alpha = 1f - frameT;
			frame.cachedTransform.localScale = Vector3.one * (1f + eased );
		}

		// The wake-up scale waits until lostT reports its end.
		if( !wakeUpT.isEnd && lostT.isEnd )
		{
			wakeUpT.time = 1f;
			symbol.cachedTransform.localScale = GameBattle.GameUtility.RankUpLerpToVec3( wakeUpT );
		}
	}

	private void SymbolUpdate()
	{
		// Moves the symbol only after SetUpper has marked a change.
		if( !symbolUpdate )
			return;

		symbolPos.y = Mathf.Lerp( closeY, symbolY, upperT );
		symbol.cachedTransform.localPosition = symbolPos;
		symbolUpdate = false;
	}

	public void UpdateReset()
	{
	}

	/// <summary>
	/// The first call after lostT has ended retargets it to 0 and forces wakeUpT to 1. As the value
	/// falls from 1 to 0, alpha follows it and the icon scales from 1 to 1.5. With a panel only the
	/// panel alpha is set, otherwise each widget's alpha is. Returns true once the fade ends.
	/// </summary>
	public bool LostUpdate()
	{
		if( lostT.isEnd )
		{
			lostT.next = 0f;
			wakeUpT.lerp = 1f;
		}
		lostT.time = 1f;

		switch( effect )
		{
		case EffectType.Finish:
			if( goalRoot )
				symbol.cachedTransform.position = goalRoot.position;
			break;
		}

		var point = (float)lostT;
		symbol.alpha = point;
		if( panel ) panel.alpha = point;
		else
		{
			if( frame ) frame.alpha = point;
			if( icon ) icon.alpha = point;
			if( number ) number.alpha = point;
			if( option ) option.alpha = point;
		}
		cachedTransform.localScale = Vector3.one * (1f + (1f - point) * 0.5f);

		return lostT.isEnd;
	}

	public void Trash()
	{
		// Also destroys the extra effect created in WakeUp.
		if( exEf ) Destroy( exEf.cachedGameObject );
		Destroy(cachedGameObject);
	}

	/// <summary>
	/// Moves the icon one slot at a time toward where its priority belongs, recursing until neither
	/// neighbour is out of order; this restores ascending order when only this icon's priority
	/// changed.
	/// </summary>
	private static void Sort( BattleSpeedIcon icon )
	{
		if( icon.index < 0 )
			return;

		if( 0 < icon.index && icon._priority < containsList[icon.index - 1]._priority )
		{
			Change( icon.index, icon.index - 1 );
			Sort( icon );
		}
		else if( icon.index + 1 < containsList.size && containsList[icon.index + 1]._priority < icon._priority )
		{
			Change( icon.index, icon.index + 1 );
			Sort( icon );
		}
	}
	
	private static void Change( int i1, int i2 )
	{
		var item1 = containsList[i1];
		var item2 = containsList[i2];
		item1.index = i2;
		item2.index = i1;
		containsList[i1] = item2;
		containsList[i2] = item1;
	}

	/// <summary>
	/// Detaches every icon by setting its index to -1 before the list is released, so later
	/// OnDestroy and Sort calls on those icons do nothing.
	/// </summary>
	public static void Reset()
	{
		for( int i = containsList.size - 1; 0 <= i; --i )
		{
			var icon = containsList[i];
			if( icon )
				icon.index = -1;
		}

		containsList.Release();
	}
}
