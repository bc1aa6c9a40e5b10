/*
 * Shows a highlight frame around a focus hole: SetFocus adds a sliced frame sprite sized to the
 * hole plus an offset on each side, and SetFocusScaling or SetFocusAlpha add ping-pong tweens that
 * pulse its scale or fade it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// フォーカスの表示
public class TutorialFocus : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	// チュートリアルの設定をする
	public void SetFocus(Rect hole, UIAtlas focusAtlas ,float offset)
	{
		UISprite sprite =  this.gameObject.AddComponent<UISprite> ();
		sprite.atlas = focusAtlas;
		sprite.spriteName = "00_frame_light";
		sprite.MakePixelPerfect ();
		sprite.type = UIBasicSprite.Type.Sliced;
		// Offset pads both sides, e.g. a 100-wide hole with offset 35 gives a 170-pixel frame; the
		// cast drops fractions.
		sprite.width = (int)(hole.width + offset * 2f ) ;
		sprite.height = (int)(hole.height + offset * 2f ) ;

		sprite.depth = 1;


	}

	// フォーカスが拡縮
	public void SetFocusScaling(float w , float h)
	{
		//Type設定
		TweenScale tween = this.gameObject.AddComponent<TweenScale> ();
		tween.style = UITweener.Style.PingPong;
		tween.from = new Vector3 (1f,1f);
		tween.to = new Vector3 (w,h);

		List<Keyframe> new_keys = new List<Keyframe>();
		// Two keys with default zero tangents give an ease-in-out curve between from and to.
		Keyframe k1 = new Keyframe(0f, 0f);
		Keyframe k3 = new Keyframe(1f, 1f);
		new_keys.Add(k1);
		new_keys.Add(k3);
		tween.animationCurve = new AnimationCurve(new_keys.ToArray());
	}

	// フォーカスが点滅
	public void SetFocusAlpha(float to)
	{
		TweenAlpha Tween = this.gameObject.AddComponent<TweenAlpha> ();
		Tween.style = UITweener.Style.PingPong;
		Tween.from = 1f;
		Tween.to = to;

		List<Keyframe> new_keys = new List<Keyframe>();
		// Same eased two-key curve as the scaling tween, here driving alpha between 1 and the
		// given value.
		Keyframe k1 = new Keyframe(0f, 0f);
		Keyframe k3 = new Keyframe(1f, 1f);
		new_keys.Add(k1);
		new_keys.Add(k3);
		Tween.animationCurve = new AnimationCurve(new_keys.ToArray());
	}



}
