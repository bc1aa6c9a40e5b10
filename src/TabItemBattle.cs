/*
 * Shows one battle tab as active or inactive: SetActive applies the given depths, always enables
 * the frame, and picks the background colour and vertical position, 128 or 120 by default, by
 * state.
 */
using UnityEngine;

public class TabItemBattle : MonoBehaviour {
	
	/// ===============================================================
	/// <summary>
	/// スプライト
	/// </summary>
	
	//枠
    public UISprite frameSprite;

	public UISprite bgSprite;
	
	[SerializeField]
	private float activePosY = 128;
	[SerializeField]
	private float notActivePosY = 120;
	
	public static Color ActiveColor = new Color(0.6f,0.2f,0f,1);
	public static Color DisableColor = new Color(0.33333334f,0.46666667f,0.2f,1);

    public void SetActive(bool _isActive, int _frameDepth, int _bgDepth)
    {
		frameSprite.depth = _frameDepth;
		bgSprite.depth = _bgDepth;
        frameSprite.enabled = true;
		
		if(_isActive){
		
			bgSprite.color = ActiveColor;
			// The two-argument Vector3 leaves z at 0, so any local z offset is dropped.
			transform.localPosition = new Vector3(transform.localPosition.x,activePosY);
		}
		else {
		
			bgSprite.color = DisableColor;
			transform.localPosition = new Vector3(transform.localPosition.x,notActivePosY);
		}
    }
}
