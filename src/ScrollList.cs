using UnityEngine;

public class ScrollList : MonoBehaviour
{
	public UIPanel panel;
	private Transform m_transform;
	public int count;
	public float size;

	public int max = 6;

	void Awake()
	{
		m_transform = this.transform;
	}

	private bool isInit;

	public void Init(int _count, float _size)
	{
		// One row is added to the count given by the caller.
		this.count = _count + 1;
		this.size = _size;
		this.isInit = true;
	}

	void Update()
	{
		if (!isInit) return;

		Vector3 _v3Pos = m_transform.localPosition;
		// Keeps the list from scrolling above the top; the clip offset is moved with it so the
		// view stays aligned.
		if (_v3Pos.y < 0f) {
			m_transform.localPosition = Vector3.zero;
			panel.clipOffset = Vector2.zero;
		}

		// The scroll limit counts at most max rows beyond the first max, minus 60 units. For
		// example, count 10 with max 6 gives 4*size - 60, never below 0.
		float _yMax = Mathf.Max((Mathf.Clamp(this.count - max, 0, max) * size) - 60, 0f);
		if (m_transform.localPosition.y > _yMax) {
			m_transform.localPosition = new Vector3(0f, _yMax, 0f);
			panel.clipOffset = (Vector2)(new Vector3(0f, -_yMax, 0f));
		}
	}

}
