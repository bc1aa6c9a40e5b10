using UnityEngine;

public class TutorialEventButton : LanguageUtil
{

	/// <summary>移動先のシーン名</summary>
	public string eventId = string.Empty;
	public int tutorialId = 0;
	public TutorialData tutorialData;
	public bool isSetting = false;

	static public TutorialEventButton last;

	public void Start()
	{
		// ヘッダーボタンだったら消しちゃう
		if (gameObject.layer == (int)Layers.Header)
		{
			// Header and Window buttons, and objects marked with TutorialEventDelete, never
			// advance the tutorial.
			Object.DestroyObject(this);
			return;
		}
		if (gameObject.layer == (int)Layers.Window)
		{
			Object.DestroyObject(this);
			return;
		}
		if (GetComponent<TutorialEventDelete>())
		{
			Object.DestroyObject(this);
			return;
		}
	}

	public void OnClick()
	{		
		// A second tap on the same button is ignored until Reset clears last, which stops one
		// button from skipping several steps.
		if(last == this)
		{
			return;
		}

		this.tutorialData = SingleObject<SceneManager>.instance.getNowPlayTutorialData;

		if(this.tutorialData == null || SingleObject<TutorialManager>.instance.isTutorialPlay ==false )
		{
			return;
		}

		// ネットワークエラー中だったら飛ばない
		if( SingleObject<NetworkManager>.instance.IsFailed == true )
		{
			return;
		}

		// ネットワークエラー中だったら飛ばない
		if( cm.isOpenNetworkErrorDialog == true )
		{
			return;
		}

		// The page advances only after every guard has passed; only then does this button count
		// as the last one tapped, so a tap that returns early leaves it free for the next.
		last = this;
		SingleObject<TutorialManager>.instance.PlayNextPage();

		if (GetComponent<UnitIconBase> ()) 
		{
			// ユニットの遷移だったらチュートリアル終了フラグ
			SingleObject<TutorialManager>.instance.PlayTutorialEvent (false);
			// Ending the tutorial here also clears last so buttons work again next time.
			Reset ();
		}
	}

	/// <summary>
	/// チュートリアルが終了するとstatic変数クリア
	/// </summary>
	static public void Reset()
	{
		TutorialEventButton.last = null;
	}
}
