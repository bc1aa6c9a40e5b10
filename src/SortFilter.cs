/*
 * Abstract button base: subclasses implement Select and UnSelect, and SetFunc points the
 * UIButtonMessage at a target method.
 */
using UnityEngine;

/// <summary>
/// ボタン切り替えが楽になるクラス
/// </summary>
public abstract class SortFilter : MonoBehaviour
{
	#region function

	public abstract void Select();
	public abstract void UnSelect();

	#endregion

	#region protected

	protected void SetFunc(GameObject target, string funcName)
	{
		m_ButtonMessage.target = target;
		m_ButtonMessage.functionName = funcName;
	}

	protected void SetText(string text)
	{
		if (m_ButtonText == null) {
			return;
		}
		m_ButtonText.text = text;
	}

	public void SetEnable(bool isEnable)
	{
		gameObject.SetActive(isEnable);
	}
	/// <summary>
	/// m_Id is only read in this class, so subclasses must assign it for this comparison to mean
	/// anything.
	/// </summary>
	public bool CheckType(int type)
	{
		return (m_Id == type);
	}

	#endregion

	#region private

	[SerializeField]
	protected UISprite		    m_Bg;
	[SerializeField]
	protected UILabel		    m_ButtonText;
	[SerializeField]
	protected UIButtonMessage   m_ButtonMessage;

	protected int               m_Id;

	#endregion
}
