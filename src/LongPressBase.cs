/*
 * Detects a long press. OnPressEvent stamps the realtime clock, and Update fires OnLongPress once
 * when more than longTapDuration seconds pass before OnRelease clears the flag. Enabling the
 * component resets this state, and release also removes any attached Rigidbody.
 */
using UnityEngine;

public abstract class LongPressBase : LanguageUtil {
	
	private float lastTap = 0;
	private bool tapFlg = false;
	public float longTapDuration = 0.25f;
	
	void ResetPressInfo() 
	{
		tapFlg = false;
		lastTap = 0;
	}
	
	void OnEnable ()
	{
		ResetPressInfo();
	}

	public virtual void OnPressEvent ()
	{
		lastTap = Time.realtimeSinceStartup;
		tapFlg = true;
	}

	public virtual void OnRelease ()
	{
		lastTap = 0;
		tapFlg = false;
		if(GetComponent<Rigidbody>())
		{
			DestroyObject(GetComponent<Rigidbody>());
		}
	}
	
	protected virtual void OnLongPress()
	{
		
	}
	
	void Update() {
		if(tapFlg && Time.realtimeSinceStartup-lastTap > longTapDuration) {
			tapFlg = false;
			OnLongPress();
		}
	}
}
