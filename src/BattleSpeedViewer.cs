/*
 * Animates the speed bar open and closed and positions the speed icons it holds. Open and Close
 * set the target of one CLerp and a phase. BattleUpdate advances the lerp, scales the background,
 * moves background and bar together and passes the eased value to every icon through SetUpper.
 * When the lerp ends, it switches to the matching idle phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSpeedViewer : MonoBehaviour
{
	private enum Phase
	{
		Open,
		OpenIdle,
		Close,
		CloseIdle,
	}
	
	public bool isIdle	{ get { return phase == Phase.CloseIdle || phase == Phase.OpenIdle; } }
	public bool isOpen	{ get { return phase == Phase.OpenIdle; } }
	public bool isClose	{ get { return phase == Phase.CloseIdle; } }

	public const int OPEN_HEIGHT_BAR = 42;

	[SerializeField] private UISprite bg;
	[SerializeField] private UISprite bar;
	[SerializeField] private float upper;
	[SerializeField] private int leftBorder;
	[SerializeField] private int rightBorder;

	[SerializeField] private Transform goalRoot;

	private Phase phase = Phase.CloseIdle;
	private GameBattle.GameUtility.CLerp lerp;
	private List<BattleSpeedIcon> speedIconList = new List<BattleSpeedIcon>();

	public void Initialize()
	{
		// The lerp starts at 1 and Close sets its target to 0, so the bar begins closing and
		// reports isClose only after BattleUpdate finishes.
		lerp = 0.5f;
		lerp.easing = GameBattle.GameUtility.EaseOutQuad;
		lerp.start = 1f;
		
		var border = bar.border;
		// Sprite borders replace the serialized values only when positive; x is the left border
		// and z the right.
		if( 0f < border.x ) leftBorder = (int)border.x;
		if( 0f < border.z ) rightBorder = (int)border.z;
		
		Close();
	}
	
	public void BattleUpdate()
	{
		if( lerp.isEnd )
			return;

		lerp.time = 1f;
		float t = (float)lerp;
		bg.cachedTransform.localScale = new Vector3( 1f, t, 1f );
		float y = upper * t;
		Vector3 pos;
		pos = bg.cachedTransform.localPosition;
		pos.y = y;
		bg.cachedTransform.localPosition = pos;
		pos = bar.cachedTransform.localPosition;
		pos.y = y;
		bar.cachedTransform.localPosition = pos;
		foreach( var speedIcon in speedIconList )
		{
			speedIcon.SetUpper( t );
		}

		if( lerp.isEnd )
			switch( phase )
			{
			case Phase.Open:	phase = Phase.OpenIdle; break;
			case Phase.Close:	phase = Phase.CloseIdle; break;
			}
	}

	/// <summary>
	/// Example: a bar width of 300 with borders 10 and 20 gives 270, and an offset of -10.
	/// </summary>
	public int getIconWidth { get { return bar.width - leftBorder - rightBorder; } }
	public float getOffset { get { return leftBorder - rightBorder; } }
	
	public void AddSpeedIcon( BattleSpeedIcon bsIcon )
	{
		// Ignores null and duplicate icons; new ones are parented to the bar and given the current
		// open amount.
		if( !bsIcon || speedIconList.Contains( bsIcon ) )
			return;

		GameBattle.GameUtility.SetTransIdentity( bsIcon.cachedTransform, bar.cachedTransform );
		speedIconList.Add( bsIcon );
		bsIcon.SetGoalRoot( goalRoot );
		bsIcon.SetUpper( lerp );
	}

	public void RemoveSpeedIcon( BattleSpeedIcon bsIcon )
	{
		if( !bsIcon || !speedIconList.Contains( bsIcon ) )
			return;

		speedIconList.Remove( bsIcon );
		// Removed icons are handed to GameManager's lost-data list rather than destroyed here.
		GameManager.instance.AddLostData(bsIcon);
	}

	public void Open()
	{
		lerp.next = 1f;
		phase = Phase.Open;
	}
	
	public void Close()
	{
		lerp.next = 0f;
		phase = Phase.Close;
	}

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
}
