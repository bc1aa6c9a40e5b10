using UnityEngine;

/// <summary>
/// Holds the in-app web view (wvpm), the page manager of the news, event and custom web pages.
/// </summary>
public class WebViewManager : SingleObject<WebViewManager>
{
	public WebviewPageManager wvpm;

	private void Awake()
	{
		if (wvpm == null)
		{
			GameObject go = new GameObject("WebviewPageManager");
			go.transform.parent = transform;
			wvpm = go.AddComponent<WebviewPageManager>();
		}
	}
}
