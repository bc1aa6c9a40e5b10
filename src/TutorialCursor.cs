/*
 * Builds an animated finger cursor: SetCursor adds the finger sprite at the start point, then a
 * looping move tween toward the end point and a looping fade tween, each shaped by three
 * keyframes.
 */
using UnityEngine;
using System.Collections.Generic;

// カーソルの表示
public class TutorialCursor : MonoBehaviour 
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
	public void SetCursor(Vector2 from,Vector2 to,UIAtlas cursorAtlas)
	{
		UISprite sprite =  this.gameObject.AddComponent<UISprite> ();
		sprite.atlas = cursorAtlas;
		sprite.spriteName = "00_icon_finger";
		sprite.MakePixelPerfect ();
		sprite.depth = 2;

		this.transform.localPosition = new Vector3 (from.x,from.y);

		SetCursorMove (from,to);
		SetCursorAlpha ();

	}

	// カーソルを動かす
	public void SetCursorMove(Vector2 from,Vector2 to)
	{
		TweenPosition tween =  this.gameObject.AddComponent<TweenPosition> ();
		tween.style = UITweener.Style.Loop;
		tween.from = new Vector3 (from.x,from.y);
		tween.to = new Vector3 (to.x,to.y);

		List<Keyframe> new_keys = new List<Keyframe>();
		Keyframe k1 = new Keyframe(0f, 0f);
		// Movement finishes at 75% of each loop and holds at the end point for the last quarter.
		Keyframe k2 = new Keyframe(0.75f, 1f);
		Keyframe k3 = new Keyframe(1f, 1f);
		// k1's out slope is 1/0.75 ≈ 1.33 and k3's in slope is 0, keeping the hold flat.
		float k1_tangent = GetLinearTangent(k1, k2);
		float k2_tangent = GetLinearTangent(k2, k3);
		k1.outTangent = k1_tangent;
		k3.inTangent = k2_tangent;
		new_keys.Add(k1);
		new_keys.Add(k2);
		new_keys.Add(k3);
		tween.animationCurve = new AnimationCurve(new_keys.ToArray());
	}

	// カーソルのアルファ値設定
	public void SetCursorAlpha()
	{
		TweenAlpha alpha =  this.gameObject.AddComponent<TweenAlpha> ();
		alpha.style = UITweener.Style.Loop;
		alpha.from = 1;
		alpha.to = 0;
		List<Keyframe> new_keys = new List<Keyframe>();
		Keyframe k1 = new Keyframe(0f, 0f);
		// Fade factor stays 0 until 75%, so the cursor stays opaque while moving and fades out
		// during the hold.
		Keyframe k2 = new Keyframe(0.75f, 0f);
		Keyframe k3 = new Keyframe(1f, 1f);
		float k1_tangent = GetLinearTangent(k1, k2);
		float k2_tangent = GetLinearTangent(k2, k3);
		k1.outTangent = k1_tangent;
		k3.inTangent = k2_tangent;
		new_keys.Add(k1);
		new_keys.Add(k2);
		new_keys.Add(k3);
		alpha.animationCurve = new AnimationCurve(new_keys.ToArray());
	}

	// カーブ用のキーフレームの傾きを取得
	protected float GetLinearTangent(Keyframe from_keyframe, Keyframe to_keyframe)
	{

		// 分割
		Vector2 l  = new Vector2(from_keyframe.time, from_keyframe.value);
		Vector2 l2 = new Vector2(to_keyframe.time,   to_keyframe.value);

		// 傾き
		Vector2 len = l2 - l;

		// Slope between two keys as value change over time change; their times must differ or
		// len.x is zero.
		return len.y / len.x;
	}
}
