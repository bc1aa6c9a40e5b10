using UnityEngine;

// A line of the connect-skill notice: it slides in from the right to its goal x, waits, then rises
// and fades out once it is within the fade range of its goal.
public class ConnectSkillNoticeMove : MonoBehaviour
{
	public UILabel textLabel;
	public UISprite charaIcon;
	public TweenAlpha fadeTween;
	public float GoalPosition_X;
	public float LeftSpeed_Value;
	public float UpSpeed_Value;
	public float LeftMoveStopTime;
	public float TweenAlphaActive_RangeError;
	float goalY = float.NaN;
	float stopTime;
	bool fading;

	public void CharaListDataSet(ConnectSkillProducer.NoticeCharaSetData data, int textureScale)
	{
		charaIcon.spriteName = "unit_icon_" + data.chara_id;
		charaIcon.cachedTransform.localScale = Vector3.one * textureScale;
		textLabel.text = data.cSkillDetailText;
	}

	public void GetParameta(Vector3 goal, float leftSpeed, float upSpeed, float stopTime, float alphaRange)
	{
		GoalPosition_X = goal.x;
		goalY = goal.y;
		LeftSpeed_Value = leftSpeed;
		UpSpeed_Value = upSpeed;
		LeftMoveStopTime = stopTime;
		TweenAlphaActive_RangeError = alphaRange;
	}

	void Update()
	{
		Vector3 p = transform.localPosition;
		if (GoalPosition_X < p.x)
		{
			p.x = Mathf.Max(GoalPosition_X, p.x - LeftSpeed_Value * Time.deltaTime);
			transform.localPosition = p;
			return;
		}
		stopTime += Time.deltaTime;
		if (stopTime < LeftMoveStopTime)
			return;
		p.y += UpSpeed_Value * Time.deltaTime;
		transform.localPosition = p;
		if (!fading && !float.IsNaN(goalY) && goalY - TweenAlphaActive_RangeError <= p.y)
		{
			fading = true;
			fadeTween.PlayForward();
		}
	}
}
