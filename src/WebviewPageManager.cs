using System.Text;
using UnityEngine;

/// <summary>
/// The in-app web view window: shows one page of the game server's web pages (news list, event
/// news list, a news detail, or any other relative path) over the current scene. The window is on
/// in TransitMode.Webview_Webview_Redraw; a window opened from the home notice queue hands the
/// queue on when it closes.
/// </summary>
public class WebviewPageManager : ManagerPageBase
{
	public enum WebviewType
	{
		News,
		EventNews,
		Custom,
	}

	// State of the web view window, read by dialogs that must not open over it.
	public class DataWebviewCommonDialog
	{
		public bool isOpen;
	}

	public class PageWebview : PageBase
	{
		public PageWebview(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
		}

		private WebviewPageManager wvpm { get { return (WebviewPageManager)mpb; } }

		public override void Start()
		{
			base.Start();
			wvpm.wcd.isOpen = true;
			wvpm.urlLabel.text = wvpm.url;
		}

		public override void End()
		{
			base.End();
			wvpm.wcd.isOpen = false;
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Webview_Webview_Redraw;
		}
	}

	public static WebviewPageManager instance;

	public Transform rootPageWebview;
	public UILabel urlLabel;
	public DataWebviewCommonDialog wcd = new DataWebviewCommonDialog();
	[HideInInspector]
	public PageWebview pageWebview;
	[HideInInspector]
	public WebviewType webviewType;
	[HideInInspector]
	public string url = string.Empty;
	// True while a page opened by a scene transition (a news appeal) is showing.
	[HideInInspector]
	public bool isOpenTransitWebview;
	private bool isPopup;

	public bool isOpenWebviewActivePage
	{
		get { return pageWebview != null && pageWebview.isOn; }
	}

	public override void Awake()
	{
		base.Awake();
		instance = this;
		pages.AddPage(pageWebview = new PageWebview(this, rootPageWebview));
		TransitPage(TransitMode.Transit_NONE);
	}

	// The home notice: the news list (or the event news list) opens, and the queue goes on when it closes.
	public void POPUP_News()
	{
		isPopup = true;
		OnClickNewsButton();
	}

	public void POPUP_EventNews()
	{
		isPopup = true;
		OnClickEventNewsButton();
	}

	public void OnClickNewsButton()
	{
		webviewType = WebviewType.News;
		ed.SetPlayHomeNews(false);
		Open("webview/news/index.html");
	}

	public void OnClickEventNewsButton()
	{
		webviewType = WebviewType.EventNews;
		ed.SetPlayHomeNews(true);
		Open("webview/event/index.html");
	}

	// A news detail not opened by a transit is the home notice queue's news step: its close moves the queue on.
	public void OpenNewsDetailWebview(uint newsId)
	{
		webviewType = WebviewType.News;
		isPopup = !isOpenTransitWebview;
		ed.userInfo.AddPlayNewsCount(newsId);
		Open("webview/news/detail.html?news_id=" + newsId);
	}

	public void OpenNewsAppealWebview(uint newsId)
	{
		isOpenTransitWebview = true;
		OpenNewsDetailWebview(newsId);
	}

	public void OpenCustumWebview(string path)
	{
		webviewType = WebviewType.Custom;
		Open(path);
	}

	public void ResetWebviewType()
	{
		webviewType = WebviewType.News;
	}

	public void OnClickClose()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, ed.getSEVolume);
		TransitPage(TransitMode.Transit_NONE);
		isOpenTransitWebview = false;
		if (isPopup)
		{
			isPopup = false;
			um.DequeuePOPUP_Action();
		}
	}

	// Pages are relative paths on the game server.
	private void Open(string path)
	{
		StringBuilder builder = TS.Utility.getBuilderInstance();
		builder.Append(NetworkManager.serverUrl).Append('/').Append(path.TrimStart('/'));
		url = builder.ToString();
		urlLabel.text = url;
		TransitPage(TransitMode.Webview_Webview_Redraw);
	}
}
