using UnityEngine;

/// <summary>
/// A horizontal carousel: a clipped scroll view (scrollView) whose items stand itemSize apart;
/// SetCenterChild springs the view onto an item, target is the centred item's index.
/// </summary>
public class RollListAdviser : MonoBehaviour
{
	public Transform scrollView;
	// The items' parent inside the scroll view.
	public Transform contents;
	public float itemSize = 600f;
	public int max;
	[HideInInspector]
	public int target;
	[HideInInspector]
	public UIScrollView scrollViewScript;
	[HideInInspector]
	public UIPanel panel;
	[HideInInspector]
	public SpringPanel springPanel;
	[HideInInspector]
	public UICenterOnChild centerOnChild;
	// Set once Initialize has laid out the items.
	[HideInInspector]
	public bool initFlag;

	protected ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public virtual void Awake()
	{
		if (scrollView == null)
		{
			scrollView = transform;
		}
		if (contents == null)
		{
			contents = scrollView;
		}
		scrollViewScript = scrollView.GetComponent<UIScrollView>() ?? scrollView.gameObject.AddComponent<UIScrollView>();
		panel = scrollView.GetComponent<UIPanel>() ?? scrollView.gameObject.AddComponent<UIPanel>();
		springPanel = scrollView.GetComponent<SpringPanel>() ?? scrollView.gameObject.AddComponent<SpringPanel>();
		springPanel.enabled = false;
		centerOnChild = scrollViewScript.centerOnChild;
		if (centerOnChild == null)
		{
			centerOnChild = scrollView.GetComponentInChildren<UICenterOnChild>(true) ?? contents.gameObject.AddComponent<UICenterOnChild>();
			scrollViewScript.centerOnChild = centerOnChild;
		}
	}

	public virtual void Start()
	{
	}

	// Puts the view on item _setIndex at once.
	public virtual void Initialize(int _setIndex = 0)
	{
		target = _setIndex;
		Vector3 position = scrollView.localPosition;
		position.x = -_setIndex * itemSize;
		scrollView.localPosition = position;
		panel.clipOffset = new Vector2(_setIndex * itemSize, panel.clipOffset.y);
		springPanel.target = position;
	}

	// Springs the view onto item _setIndex.
	public virtual void SetCenterChild(int _setIndex = 0)
	{
		target = _setIndex;
		springPanel.target = new Vector3(-_setIndex * itemSize, scrollView.localPosition.y, scrollView.localPosition.z);
		springPanel.enabled = true;
	}
}
