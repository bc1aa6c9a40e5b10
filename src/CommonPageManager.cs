/*
 * Several nested pages of the common page manager live here: a multi-select dialog with a count
 * selector, a battle multi-stamp page, a network error dialog, a scrolling help description page,
 * and the settings window. Every page class here except the settings window answers
 * isOnTransitMode for its own transit mode; their Open methods ask the manager to transit to that
 * mode, and their Close methods transit back to Common_In. The multi-select dialog builds its
 * window from a prefab once, then Open binds callbacks, SetState stores texts and the UpdateUI
 * coroutine lays out the labels and counter. The help page loads its text, fetches each referenced
 * texture in turn, then builds label and texture objects and stacks them vertically. Several pages
 * switch the shared system mask collider on in Start and off in End.
 */
using System.Collections;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UserCaching;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

using UD = UserData;
using UR = UserRequest;
using ED = ExternalData;

using LevelInfo = UserRankData.UserLevelInfo;
using LevelMaxCheck = UserRankData.UserLevelMaxCheck;

public partial class CommonPageManager : ManagerPageBase
{

	public partial class PageMultiSelectWindow : PageBase
	{
		// --------------------------------------------------------------------------------
		// メソッド
		// --------------------------------------------------------------------------------

		private void Initialize()
		{
			// Height starts from the background height captured on the first CreateWindow and
			// grows by each non-empty body label's rendered height plus 175 for the counter area.
			// With a 400 original height, a 60 high first label and an empty second body, 400 + 60
			// + 175 = 635. It needs CreateWindow and SetState to have run first.
			int height = originalHeight;

			// タイトル名.
			headerLabel.text = headerText;
			headerLabel.ProcessText();

			// Runs only on the first call, before any text is set, so these hold the label heights
			// the prefab was created with.
			if (!isInitialize)
			{
				bodyLabel1stOneLineHeight = bodyLabel1st.height;
				bodyLabel2ndOneLineHeight = bodyLabel2nd.height;
				isInitialize = true;
			}

			// A null update function shows the stored text as is; otherwise it gets the current
			// count and the colour-prefixed text and returns the text to show.
			bodyLabel1st.text = updateBody1st == null ? bodyText1st : updateBody1st(count, bodyText1st);
			bodyLabel1st.ProcessText();

			bodyLabel2nd.text = updateBody2nd == null ? bodyText2nd : updateBody2nd(count, bodyText2nd);
			bodyLabel2nd.ProcessText();

			// Stored so UpdateUI can place the counter below the first label. The emptiness flags
			// come from the raw input, because the stored text always carries a colour prefix and
			// is never empty.
			height += bodyLabel1stHeight = isNullOrEmptyBody1st ? 0 : bodyLabel1st.height;

			// bodyLabel1stとbodyLabel2ndの間は widget にカウンターが含まれているのを、 Area.height から算出
			height += 175;

			height += isNullOrEmptyBody2nd ? 0 : bodyLabel2nd.height;

			windowBg.height = height;
			// The hidden scene background is kept at the same height as the visible prefab
			// background.
			originalBg.height = height;

			// タイトル.
			headerLabel.UpdateAnchors();
			titleBg.UpdateAnchors();

			//宴追加: 回数指定できるな〜らばここで初期化ー！
			multiSelectCounter.Initialize(maxPossibleCnt, 1);
		}

		/// <summary>
		/// Runs as a coroutine and waits one frame before filling in the button texts and laying
		/// out the dialog.
		/// </summary>
		private IEnumerator UpdateUI()
		{
			yield return null;

			// ボタンの文字列.
			if (yesButtonLabel != null)
			{
				yesButtonLabel.text = yesButtonLabelText;
			}
			if (noButtonLabel != null)
			{
				noButtonLabel.text = noButtonLabelText;
			}

			Initialize();

			// コントローラ調整
			// 上記で設定しているのでラベルに合わせて動的にこちらの位置を調整しておく。
			bodyLabel1st.transform.localPosition = bodyLabel1st.transform.localPosition.SetY(headerLabel.transform.localPosition.y - 70);
			// The first body sits 70 below the header, the counter 60 below the first body's
			// bottom, and the second body 103 below the counter. With the header at y 200 and a
			// first body 60 high, the first body lands at 130, the counter at 10 and the second
			// body at -93.
			multiSelectCounter.transform.localPosition = multiSelectCounter.transform.localPosition.SetY(bodyLabel1st.transform.localPosition.y - bodyLabel1stHeight - 60);
			bodyLabel2nd.transform.localPosition = bodyLabel2nd.transform.localPosition.SetY(multiSelectCounter.transform.localPosition.y - 103);

			// Heights were measured with ResizeHeight, set in CreateWindow. Switching to
			// ShrinkContent afterwards makes later text changes shrink the text instead of growing
			// the labels.
			bodyLabel1st.overflowMethod = UILabel.Overflow.ShrinkContent;
			bodyLabel2nd.overflowMethod = UILabel.Overflow.ShrinkContent;
		}

		/// <summary>
		/// Builds or reuses the window, lets the body labels grow to fit their text so Initialize
		/// can measure them, adds the buttons and copies the layer of the dialog root onto the
		/// whole window.
		/// </summary>
		public MultiSelectDialog CreateWindow(Transform root, Action onYesClick, Action onNoClick, UILabel label1st, UILabel label2nd)
		{
			CreateWindow(root, label1st, label2nd);

			bodyLabel1st.overflowMethod = UILabel.Overflow.ResizeHeight;
			bodyLabel2nd.overflowMethod = UILabel.Overflow.ResizeHeight;

			CreateButton(onYesClick, onNoClick);

			// レイヤー設定
			windowObject.gameObject.SetLayerRecursively(cpm.rootPageMultiSelectWindow.gameObject.layer);

			return windowObject;
		}

		/// <summary>
		/// Returns null when the prefab or background is missing or instantiation fails. When a
		/// window already exists it is returned unchanged, so the window is built only once per
		/// page instance.
		/// </summary>
		public MultiSelectDialog CreateWindow(Transform root, UILabel label1st, UILabel label2nd)
		{
			if (windowPrefab == null)
			{
				return null;
			}

			if (windowBg == null)
			{
				return null;
			}

			if (windowObject != null)
			{
				// オーバーレイの駄目押しの初期化.
				return windowObject;
			}

			windowObject = ResourceManager.CreateObject<MultiSelectDialog>(windowPrefab.gameObject, root);
			if (windowObject == null)
			{
				return null;
			}

			// pageMultiSelectWindow生成前に生成したwindowBgを非表示に
			if (originalBg == null)
			{
				originalBg = windowBg;
				
				originalWidth = originalBg.width;
				originalHeight = originalBg.height;

				// ここでイベント画像の DialogBase_0001 A.origial の非表示を行わない場合
				// 動的生成される MultiSelectDialog の prefab 上のもので二重表示されてしまう.
				originalBg.enabled = false;
			}
			// The prefab background copies the original's position, size and depth. The contents
			// are drawn one depth above it so they appear on top.
			windowBg = windowObject.baseBg;
			windowBg.transform.localPosition = originalBg.transform.localPosition;
			windowBg.width = originalWidth;
			windowBg.height = originalHeight;
			windowBg.depth = originalBg.depth;

			windowObject.contents.gameObject.layer = windowBg.gameObject.layer;
			windowObject.contents.depth = windowBg.depth + 1;

			titleBg = windowObject.titleBg;
			headerLabel = windowObject.titleLabel;

			// ここでの追加が遅かった場合はコード上の追加で
			if( pageDialogWindow.pageTween != null && pageDialogWindow.pageTween.isAutoColors )
			{
				pageDialogWindow.pageTween.AddAlphaList( windowBg );

				UILabel[] labels = windowObject.contents.transform.GetComponentsInChildren<UILabel>( true );
				for (int i = 0; i < labels.Length; i++)
				{
					pageDialogWindow.pageTween.AddAlphaList( labels[i] );
				}

				UISprite[] sprites = windowObject.contents.transform.GetComponentsInChildren<UISprite>( true );
				for (int i = 0; i < sprites.Length; i++)
				{
					pageDialogWindow.pageTween.AddAlphaList( sprites[i] );
				}
			}

			titleBg = windowObject.titleBg;
			headerLabel = windowObject.titleLabel;
			bodyLabel1st = windowObject.bodyLabel;
			bodyLabel2nd = windowObject.bodyLabel2nd;

			multiSelectCounter = windowObject.multiSelectCounter;

			return windowObject;
		}

		/// <summary>
		/// Only stores values; it does not touch the window. Each body gets the NGUI black colour
		/// tag prepended, and empty or null button texts fall back to language data.
		/// </summary>
		public void SetState(string _headerText, string _bodyText1st, string _bodyText2nd, string _yesButtonLabelText, string _noButtonLabelText, 
			Func<int, string, string> updateBody1st, Func<int, string, string> updateBody2nd, int maxPossibleCnt)
		{
			headerText = _headerText;

			StringBuilder sb = TS.Utility.getBuilderInstance();

			isNullOrEmptyBody1st = string.IsNullOrEmpty( _bodyText1st );
			sb.Append("[000000]").Append(_bodyText1st);
			bodyText1st = sb.ToString();
			// Clears the shared builder so the second body does not start with the first body's
			// text.
			sb.Length = 0;

			isNullOrEmptyBody2nd = string.IsNullOrEmpty( _bodyText2nd );
			sb.Append("[000000]").Append(_bodyText2nd);
			bodyText2nd = sb.ToString();

			this.maxPossibleCnt = maxPossibleCnt;
			this.updateBody1st = updateBody1st;
			this.updateBody2nd = updateBody2nd;

			// 未指定なら汎用値を設定しておく.
			if (string.IsNullOrEmpty(_yesButtonLabelText))
			{
				// ボタンの文字列は多言語化テキストに持たせるようだ
				yesButtonLabelText = mpb.ed.GetLanguageData("common_name_372");
			}
			else
			{
				yesButtonLabelText = _yesButtonLabelText;
			}

			if (string.IsNullOrEmpty(_noButtonLabelText))
			{
				// ボタンの文字列は多言語化テキストに持たせるようだ
				noButtonLabelText = mpb.ed.GetLanguageData("ui_other_0052");
			}
			else
			{
				noButtonLabelText = _noButtonLabelText;
			}
		}

		/// <summary>
		/// Does nothing without a window. Buttons are created only when the window has none yet and
		/// a button prefab exists; index 0 is the green "no" button and index 1 the orange "yes"
		/// button.
		/// </summary>
		public void CreateButton(Action onYesClick, Action onNoClick)
		{
			if (windowObject == null)
			{
				return;
			}

			// ボタンの動的生成
			if (windowObject.buttons.Length == 0 && windowObject.buttonPrefab != null)
			{
				buttons = windowObject.CreateButton(2);
				
				// （意味）「いいえ」ボタン
				buttons[0].setting.SetButtonType(CommonButtonSetting.ButtonType.green);
				noButtonLabel = buttons[0].label;
				
				// （意味）「はい」ボタン
				buttons[1].setting.SetButtonType(CommonButtonSetting.ButtonType.orange);
				yesButtonLabel = buttons[1].label;

				// ここでの追加が遅かった場合はコード上の追加で
				if( pageDialogWindow.pageTween != null && pageDialogWindow.pageTween.isAutoColors )
				{
					for ( int i = 0; i < windowObject.buttons.Length; i++ )
					{
						pageDialogWindow.pageTween.AddAlphaList( windowObject.buttons[i].baseBg );
						pageDialogWindow.pageTween.AddAlphaList( windowObject.buttons[i].pattern );
						pageDialogWindow.pageTween.AddAlphaList( windowObject.buttons[i].shadow );
						pageDialogWindow.pageTween.AddAlphaList( windowObject.buttons[i].frame );
						pageDialogWindow.pageTween.AddAlphaList( windowObject.buttons[i].lightFrame );
						pageDialogWindow.pageTween.AddAlphaList( windowObject.buttons[i].label );
					}
				}
			}

			// Both buttons are anchored to the bottom of the dialog window and mirrored about its
			// centre. With a 200 wide button and a spacing of 20 the offset is 120, so "no" sits
			// at -120 and "yes" at +120.
			int buttonOffsetX = (buttons[0].baseBg.width / 2) + buttonSspanX;
			CommonDialogSetting.SetAnchorPoint(buttons[0].baseBg, pageDialogWindow.windowBg.transform, buttons[0].originalWidth, buttons[0].originalHeight, CommonDialogSetting.verticalPoint.bottom, -buttonOffsetX, windowObject.buttonOffsetY);
			CommonDialogSetting.SetAnchorPoint(buttons[1].baseBg, pageDialogWindow.windowBg.transform, buttons[1].originalWidth, buttons[1].originalHeight, CommonDialogSetting.verticalPoint.bottom, buttonOffsetX, windowObject.buttonOffsetY);

			// Callbacks are assigned on every call, so each Open binds the current handlers.
			buttons[0].callback = onNoClick;
			buttons[1].callback = onYesClick;
		}

		public override void End()
		{
			base.End();

			// マスクのコライダーを切る
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_MultiselectWindow;
		}

		/// <summary>
		/// Each callback is wrapped so that it plays a sound and clears the back key handler before
		/// calling the caller's callback. The back key acts as "no". The yes lambda reads
		/// this.count when it is clicked, so the caller gets the count as it is at that moment.
		/// </summary>
		public void Open(	string _title,
							string _body1st,
							string _body2nd,
							string yesButton,
							string noButton,
							System.Action<int> _yesCallback,
							System.Action _noCallback,
							Func<int, string, string> updateBody1st,
							Func<int, string, string> updateBody2nd, 
							int maxPossibleCnt)
		{
			Action<int> yesCallback = (count) =>
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ED>.instance.getSEVolume);
				mpb.sm.ClearBackKeyCallback();
				_yesCallback(count);
			};

			Action noCallback = () =>
			{
				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ED>.instance.getSEVolume);
				mpb.sm.ClearBackKeyCallback();
				_noCallback();
			};

			// The back key runs the same wrapped handler as the "no" button.
			SingleObject<SceneManager>.instance.SetBackKeyCallback(noCallback);

			// 文言を用いて、ウィンドウ生成.
			CreateWindow(cpm.rootPageMultiSelectWindow, 
			() => yesCallback(this.count),
			noCallback, bodyLabel1st, bodyLabel2nd);

			// ウィンドウにデータを差し込む.
			SetState(_title, _body1st, _body2nd, yesButton, noButton, updateBody1st, updateBody2nd, maxPossibleCnt);


			// Transits only after the window exists and the state is stored, so the page's later
			// layout works on current data.
			mpb.TransitPage(TransitMode.Common_MultiselectWindow);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	// --------------------------------------------------------------------------------
	// 宴での新マルチスタンプ用.
	// --------------------------------------------------------------------------------

	[Serializable]
	public class DataPageMultiStamp
	{
		/// <summary>
		/// Its BoxCollider is switched by SetActiveMenuCloseTrigger; the collider is looked up on
		/// first use and cached.
		/// </summary>
		public UIEventTrigger multiStampMenuCloseTrigger;

		private BoxCollider collider;

		public void SetActiveMenuCloseTrigger(bool _active)
		{
			if (collider == null)
			{
				collider = multiStampMenuCloseTrigger.GetComponent<BoxCollider>();
			}

			collider.enabled = _active;
		}
	}

	/// <summary>
	/// イベント画面で戦闘中に表示するマルチスタンプ.
	/// </summary>
	public class PageMultiStamp : PageBase
	{
		public PageMultiStamp(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataPageMultiStamp dataMultiStamp
		{
			get { return cpm.dataPageMultiStamp; }
		}

		public override void Start()
		{
			base.Start();
		}

		public override void End()
		{
			base.End();
		}

		/// <summary>
		/// On the frame the page turns on, the battle stamp is initialized. After that, every frame
		/// keeps the close trigger collider off while the menu window is open, so a tap does not
		/// close the menu. The bool cast skips this when no live GameManager exists.
		/// </summary>
		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
				cm.battleMultiStamp.Initialize();
			}

			// マルチスタンプを表示している場合、スタンプページのタッチパネルを表示する。
			// メニューが開いている場合はコライダーを切って、メニューウィンドウが閉じてしまうのを回避する。 
			if ((bool)GameManager.instance)
			{
				dataMultiStamp.SetActiveMenuCloseTrigger(!GameManager.instance.isOpenMenuWindow);
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_MultiStamp;
		}

		public void Open()
		{
			mpb.TransitPage(TransitMode.Common_MultiStamp);
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}
	}

	// --------------------------------------------------------------------------------
	// ネットワークエラー画面.
	// --------------------------------------------------------------------------------

	[Serializable]
	public class DataPageNetworkError : CommonDialogSetting
	{
		public Action retryCallback;
	}

	[Serializable]
	public class PageNetworkError : PageBase
	{
		public PageNetworkError(ManagerPageBase mpb, Transform root) : base(mpb, root) { }
		public ED ed { get { return SingleObject<ED>.instance; } }

		private DataPageNetworkError pageNetworkError
		{
			get
			{
				return cpm.dataPageNetworkError;
			}
		}

		/// <summary>
		/// The error window is created once and reused. The mask collider is turned on so that
		/// input behind the dialog is blocked.
		/// </summary>
		public override void Start()
		{
			base.Start();
			if( pageNetworkError.window == null )
			{
				// ウィンドウをそのまま生成する＆共通ダイアログにするので、CommonDialogSetting.CreateWindow をそのまま利用する
				pageNetworkError.CreateWindow(cpm.rootPageNetworkError, cpm.OnClickErrorWindow);
			}

			// エラータイトル、エラー文章に関して表示を行います
			if (AssetBundleCaching.errorCode == AssetBundleCaching.ErrorCode.NoSpace)
			{
				// The install size is divided by 1024 twice with integer division. For example,
				// 3,500,000 gives 3417 and then 3.
				int sizeMb = SingleObject<AssetBundleCaching>.instance.GetInstallSize() / 1024 / 1024;
				pageNetworkError.SetState(ed.GetLanguageData("ui_title_0073"),
					string.Format(ed.GetLanguageData("ui_title_0074"), sizeMb),
					string.Empty,
					null
				);
			}
			else 
			{
				pageNetworkError.SetState(ed.GetLanguageData("system_99"),
					ed.GetLanguageData("system_64"), string.Empty, null);
			}
			pageNetworkError.UpdateUI();

			// マスクのコライダーを戻す
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		/// <summary>
		/// The mask collider stays on while the tutorial's description page is open.
		/// </summary>
		public override void End()
		{
			base.End();

			if(SingleObject<TutorialManager>.isInstance && 
				SingleObject<TutorialManager>.instance.IsOpenDescriptionPage())
			{
				return;
			}

			// マスクのコライダーを切る
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		public override void Update()
		{
			base.Update();

			if (isOnChanged && isOn)
			{
			}

			if (isTweensOnChanged && !isTweensOn())
			{
			}
		}

		public override bool isOnTransitMode(TransitMode transitMode)
		{
			if( transitMode == TransitMode.Common_NetworkError )
				return true;
			
			return false;
		}

		/// <summary>
		/// The retry callback is stored on the shared data, replacing any earlier one. A call with
		/// no argument stores null.
		/// </summary>
		public void Open( Action _retryCallback = null )
		{
			pageNetworkError.retryCallback = _retryCallback;
			mpb.TransitPage( TransitMode.Common_NetworkError );
		}

		/// <summary>
		/// Moves to the connecting page; the stored retry callback is not invoked here.
		/// </summary>
		public void Retry()
		{
			mpb.TransitPage( TransitMode.Common_Connecting );
		}
	}


	[Serializable]
	public class DataDescription
	{
		public GameObject rootParent;
		public UILabel title;
		public GameObject descriptionLabelPrehab;
		public GameObject helpTexturePrehab;
	}

	[Serializable]
	/// <summary>
	/// その他説明ページ
	/// </summary>
	public class PageOtherMenuHelpDescription : PageBase
	{
		public PageOtherMenuHelpDescription(ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		private DataDescription dataDescription
		{
			get { return cpm.dataDescription; }
		}

		private List<HelpDescriptionObject> HelpDescriptionObjectList = new List<HelpDescriptionObject>();

		private List<string> parseText = new List<string>();
		private List<string> textureNameList = new List<string>();

		public override void Start()
		{
			base.Start();
			cpm.dataPageCommon.SystemColliderEnable(true);
		}

		public override void End()
		{
			base.End();
			cpm.dataPageCommon.SystemColliderEnable(false);
		}

		/// <summary>
		/// When the page turns on, its tweens pause while the text and textures load, then the
		/// objects are built and the tweens resume. When the tweens finish after the page is turned
		/// off, the built objects and cached help textures are removed.
		/// </summary>
		public override void Update()
		{
			base.Update();
			if (isOnChanged && isOn)
			{
				PauseTweens( true );

				GlobalCoroutine.Go( LoadDisplayData(() => 
							{
								SetDisplayData();
								PauseTweens( false );
							}
						)
					);
			}
			if (isTweensOnChanged && !isTweensOn())
			{
				// このページを抜ける際にシーンの所持しているものを削除する
				// NOTE:	このタイミングで行う必要性が見つからなかったのでアニメーション終了時に
				//			削除するようにしました
				NGUITools.DestroyChildren(dataDescription.rootParent.transform);
				mpb.rm.ClearHelpTextureList();
			}
		}
		
		public override bool isOnTransitMode(TransitMode transitMode)
		{
			return transitMode == TransitMode.Common_OtherMenu_HelpDescription;
		}

		public void Open(Action _okCallback)
		{
			Action okCallback = () =>
			{
				SingleObject<SceneManager>.instance.ClearBackKeyCallback();
				_okCallback();
			};

			SingleObject<SceneManager>.instance.SetBackKeyCallback(okCallback);
			mpb.TransitPage( TransitMode.Common_OtherMenu_HelpDescription );
		}

		public void Close()
		{
			mpb.TransitPage(TransitMode.Common_In);
		}

		/// <summary>
		/// Sets the page's on state, clears prevTween and sets each tween's isOn to the same state.
		/// </summary>
		protected override void OnChange(bool isOn)
		{
			this.isOn = isOn;
			prevTween = false;
			if (tweens != null)
			{
				foreach (Tween t in tweens)
				{
					t.isOn = this.isOn;
				}
			}
		}

		/// <summary>
		/// Resets the scroll position and clip offset so the page opens at the top. It then reads
		/// the title and body from language data and splits the body. Only HomeHelp textures whose
		/// file name, without extension, appears in the text and is not already cached are loaded.
		/// They load one at a time, because the loop waits for each callback before moving on.
		/// </summary>
		private IEnumerator LoadDisplayData(Action succeeded)
		{
			dataDescription.rootParent.transform.localPosition = new Vector3(-1f, 80f, 0f);
			dataDescription.rootParent.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);

			HelpSubDirectory hsDir = mpb.ed.GetHelpSubData();
			dataDescription.title.text = SingleObject<ExternalData>.instance.GetLanguageData(hsDir.TitleLangId);

			string descriptionText = SingleObject<ExternalData>.instance.GetLanguageData(hsDir.LangId);
			parseText = GetSplitText(descriptionText);
			textureNameList = GetTextureNameList(descriptionText);

			var imageIds = mpb.rm.GetTextureIds( ResourceManager.TextureNamesType.HomeHelp );
			foreach( var imageId in imageIds )
			{
				var path = mpb.rm.GetTextureAssetName( ResourceManager.TextureNamesType.HomeHelp, imageId );

				var name = Path.GetFileNameWithoutExtension( path );
				if( !textureNameList.Contains( name ) ) continue;
				if( mpb.rm.ContainsHelpTexture( name ) ) continue;

				bool isDone = false;
            	GlobalCoroutine.Go
            	(
                	mpb.abrm.LoadHomeHelpTextureCoroutine
                	(
                    	imageId,
                    	( texture ) =>
                    	{
			                mpb.rm.SetHelpTexture( name, texture );
			                isDone = true;
                    	}
                	)
            	);
				while( !isDone ) yield return null;
			}

			if (succeeded != null)
			{
				succeeded();
			}
			yield break;
		}

		/// <summary>
		/// Pieces are matched to texture names in order. For "Intro[(2D)map]Outro" the pieces are
		/// Intro, map, Outro and the names are map, so the entries become Label, Sprite, Label.
		/// </summary>
		protected void SetDisplayData()
		{
			HelpDescriptionObjectList.Clear();

			int textureCount = 0;
			for (int i = 0; i < parseText.Count; i++)
			{
				HelpDescriptionObject list = new HelpDescriptionObject();
				if (textureCount < textureNameList.Count &&
					parseText[i].Equals(textureNameList[textureCount]))
				{
					list.objectType = ObjectType.Sprite;
					list.textureName = textureNameList[textureCount];
					textureCount++;
				}
				else
				{
					list.labelString = parseText[i];
					list.objectType = ObjectType.Label;
				}

				HelpDescriptionObjectList.Add(list);
			}

			CreateHelpDescriptionObject(HelpDescriptionObjectList);

			GlobalCoroutine.Go(ResizeHelpDescriptionObject());
		}

		/// <summary>
		/// [(2DTexture)（画像のパス）]が含まれている場合に（画像のパス）でsplitします
		/// </summary>
		/// <param name="text"></param>
		private List<string> GetSplitText(string text)
		{
			// Splitting on "[(2D)" and then on "]" turns each image reference into a piece of its
			// own. Any "]" in plain text also splits it, and empty pieces are dropped.
			List<string> list = new List<string>();
            string[]     delimiter  = new string[] { "[(2D)" };
			string[] tDelimiter = new string[] { "]" };
			foreach (string textSplit in text.Split(delimiter, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] tStrArray = textSplit.Split(tDelimiter, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < tStrArray.Length; i++)
				{
					list.Add(tStrArray[i]);
				}
            }
			return list;
		}

		/// <summary>
		/// テキスト内の[(2DTexture)（テクスチャのパス）]から（テクスチャのパス）を取得したリストを返します。
		/// </summary>
		private List<string> GetTextureNameList(string text)
		{
			List<string> list = new List<string>();
			string[] delimiter = new string[] { "[(2D)" };
			string[]     tDelimiter = new string[] { "]" };
			// The piece before the first "[(2D)" is the leading text, so it is skipped and the
			// scan starts at index 1. Each later piece is cut at its first "]" to get the name.
			// With RemoveEmptyEntries on the inner split, a piece such as "]" yields an empty
			// array, which makes [0] throw.
			string[] texTextSplit = text.Split( delimiter, StringSplitOptions.None );
			for( int i = 1; i < texTextSplit.Length; i++ )
			{
				string texName = texTextSplit[i].Split( tDelimiter, StringSplitOptions.RemoveEmptyEntries )[0];
				list.Add( texName );
			}

			return list;
		}

		/// <summary>
		/// オブジェクトを生成する形になります
		/// </summary>
		/// <param name="_helpDescriptionList"></param>
		private void CreateHelpDescriptionObject(List<HelpDescriptionObject> _helpDescriptionList)
		{
			// The kind of object is chosen by whether textureName is null, which holds exactly for
			// label entries.
			for (int i = 0; i < _helpDescriptionList.Count; i++)
			{
				if (_helpDescriptionList[i].textureName == null)
				{
					_helpDescriptionList[i].gameObject = CreateHelpLabel(_helpDescriptionList[i].labelString);
				}
				else
				{
					_helpDescriptionList[i].gameObject = CreateHelpTexture(_helpDescriptionList[i].textureName);
				}
			}
		}

		/// <summary>
		/// Waits until every label reports its language font change, sizes each item, fits its
		/// collider to that size and then stacks the items.
		/// </summary>
		private IEnumerator ResizeHelpDescriptionObject()
		{
			int itemSizeSum = 0;

			{// ラベルの長さ確定を待つ
				for (int i = 0; i < HelpDescriptionObjectList.Count; i++)
				{
					UILabel label = HelpDescriptionObjectList[i].gameObject.GetComponent<UILabel>();
					if (label != null)
					{// 条件分岐(changedをrefで渡して確かめてもいいのですが、使われ方が用途に合っていないので、処理を書かないことを優先します...)
						while (!label.isOnChangedLanguageFont()) { yield return null; }
					}
				}
			}

			for (int i = 0; i < HelpDescriptionObjectList.Count; i++)
			{// UIに合わせて大きさを決定
				float y = 0f;
				if (HelpDescriptionObjectList[i].gameObject.GetComponent<UILabel>() != null)
				{
					UILabel label = HelpDescriptionObjectList[i].gameObject.GetComponent<UILabel>();
					LabelTextWrap.UILabelWrap(label);
					label.MakePixelPerfect();
					Vector2 localSize = label.localSize;
					y = localSize.y;
				}
				if (HelpDescriptionObjectList[i].gameObject.GetComponent<UITexture>() != null)
				{
					UITexture texture = HelpDescriptionObjectList[i].gameObject.GetComponent<UITexture>();
					texture.MakePixelPerfect();
					y = texture.localSize.y;
				}

				BoxCollider collider = HelpDescriptionObjectList[i].gameObject.GetComponent<BoxCollider>();
				// The collider hangs down from the item's top, so its centre is half the height
				// below. Its width spans the whole panel.
				collider.center = new Vector3(0f, -y / 2, 0f);
				collider.size = new Vector3(dataDescription.rootParent.GetComponent<UIPanel>().width, y, 1f);

				itemSizeSum += (int)(HelpDescriptionObjectList[i].gameObject.GetComponent<BoxCollider>().size.y);
			}

			if (itemSizeSum < dataDescription.rootParent.GetComponent<UIPanel>().baseClipRegion.w)
			{
				// 全部のオブジェクトがパネルの大きさより小さかったらコライダーを削除して
				// スクロールを不可能にする
				for (int i = 0; i < HelpDescriptionObjectList.Count; i++)
				{
					Destroy(HelpDescriptionObjectList[i].gameObject.GetComponent<BoxCollider>());
				}
			}

			// Each item is placed below the summed widget heights of the items before it, and the
			// first stays at 0. With heights 40 and 120, the second item goes to -40 and the third
			// to -160.
			int height = 0;
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			for (int i = 1; i < HelpDescriptionObjectList.Count; i++)
			{
				height += HelpDescriptionObjectList[i - 1].gameObject.GetComponent<UIWidget>().height;
				HelpDescriptionObjectList[i].gameObject.transform.localPosition = new Vector3(panel.finalClipRegion.x, -height, 0f);
			}

			yield break;
		}

		/// <summary>
		/// The y position is left at 0 here; ResizeHelpDescriptionObject sets it later.
		/// </summary>
		private GameObject CreateHelpLabel(string description)
		{
			GameObject newObj = (GameObject)Instantiate(dataDescription.descriptionLabelPrehab);
			newObj.transform.parent = dataDescription.rootParent.transform;
			newObj.transform.localScale = Vector3.one;

			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			UILabel label = newObj.GetComponent<UILabel>();
			label.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);
			label.text = description;

			return newObj;
		}
		private GameObject CreateHelpTexture(string texName)
		{
			GameObject newObj = (GameObject)Instantiate(dataDescription.helpTexturePrehab);
			newObj.transform.parent = dataDescription.rootParent.transform;
			newObj.transform.localScale = Vector3.one;

			HelpTexture helpTexture = newObj.GetComponent<HelpTexture>();
			UIPanel panel = dataDescription.rootParent.GetComponent<UIPanel>();
			helpTexture.GetTexture(texName);
			newObj.transform.localPosition = new Vector3(panel.finalClipRegion.x, 0f);

			return newObj;
		}

		/// <summary>
		/// One entry per text piece. gameObject is filled in by CreateHelpDescriptionObject.
		/// </summary>
		public class HelpDescriptionObject
		{
			public ObjectType objectType;
			public GameObject gameObject;
			public string labelString;
			public string textureName;
		}

		public enum ObjectType
		{
			Label,
			Sprite,
		}
	}

	[Serializable]
	public class DataPageOtherMenuSetting : CommonDialogSetting
	{
		public GameObject pageContents;
		
		public GameObject modeChangeObject;

		public CommonButtonSetting systemButton;
		public CommonButtonSetting languageButton;

		public GameObject SystemObject;
		public GameObject LanguageObject;
		
		public UISlider BgmSlider;
		public UISlider SeSlider;
		public UISlider VoiceSlider;

		public GameObject pushObject;
		public CommonButtonSetting pushOnButton;		// 通知を受け取る.
		public CommonButtonSetting pushOffButton;		// 通知を受け取らない.
		public PushNoficationSettingSliderButton pushSliderButton;	// The push switch.
		
		public GameObject storyObject;
		public CommonButtonSetting storyPlayOnButton;   // 宴ストーリーを再生する(再生する/しない).
		public CommonButtonSetting storyPlayOffButton; 
		
		public GameObject pvpNoticeObject;
		public CommonButtonSetting pvpNoticeOnButton;	// 対人対戦の通知をON.
		public CommonButtonSetting pvpNoticeOffButton;	// 対人対戦の通知をOFF.

		public bool isAdjust;

		public InfiniteScrollSelectLanguageList languageList;
		public BoxCollider maskCollider;

		[HideInInspector] public float originalWindowY;
		[HideInInspector] public bool isLanguage;
		[HideInInspector] public bool isPushEnable;

		/// <summary>
		/// Computes the settings window height and positions from the base height. Hide mode
		/// applies on a Japanese build or with fewer than two languages. It removes 1.4 system
		/// button heights and moves the contents up by half that amount: a button 80 high removes
		/// 112 and puts the contents at -53 + 56 = 3.
		/// </summary>
		public void SetWindowMode(bool _isLanguage, bool _isPushEnable)
		{
			Vector3 winObjPos = window.baseBg.transform.localPosition;
			Vector3 pageContObjPos = pageContents.transform.localPosition;

			int languageCnt = ed.rm.getLanguageList.Count();
			// 日本以外であったとしてもローカライズの言語の個数が2つ未満のときはモード切替タグを非表示で動作.
			bool isHideMode = SystemConfig.isJapanRom || languageCnt < 2;

			const float startYpos = -53;
			if (isHideMode)
			{
				modeChangeObject.SetActive( false );
				int reduceValue = (int)(systemButton.height * 1.4f);
				window.baseBg.height = originalHeight - reduceValue;

				winObjPos.y = startYpos;
				pageContObjPos.y = startYpos + (reduceValue * 0.5f);
			}
			else
			{
				modeChangeObject.SetActive( true );
				window.baseBg.height = originalHeight;

				winObjPos.y = startYpos;
				pageContObjPos.y = startYpos;
			}

			isLanguage = _isLanguage;
			languageButton.ChangeGrayOutMode( isLanguage );
			isPushEnable = _isPushEnable;

			// 押して通知するON/OFFがOFFになっているとき.
			pushObject.gameObject.SetActive(isPushEnable);
			storyObject.gameObject.SetActive(isPushEnable);
			// With push disabled, the push and story rows are hidden and 2.5 button heights are
			// removed in integer steps. A button 60 high removes 120 + 30 = 150.
			if (!isPushEnable)
			{
				int reduceValue = pushOnButton.height * 2 + pushOnButton.height / 2;
				window.baseBg.height -= reduceValue;
			}

			// PvPはバトル中かそうでないかで表示を変更.
			pvpNoticeObject.gameObject.SetActive(ed.transitParamScene != SceneList.SceneBattle.ToStringFromEnum());
			// The PvP row height is added whether or not the row is shown. Then 11 × (1 + 2 + 3) =
			// 66 is taken away.
			int pvpNoticeHeight = pvpNoticeOnButton.height;
			window.baseBg.height += pvpNoticeHeight;

			int buttonSpaceSum = 0;
			for (int i = 0; i < 3; i++) { buttonSpaceSum += i + 1; }
			int pvpNoticeReduceValue = 11 * buttonSpaceSum;
			// isAdjust makes the OK button anchors shift only once, because each shift adds to the
			// last. RoundToInt rounds 16.5 to the even value 16.
			if (!isAdjust)
			{
				// 設定OKボタンの座標を微調整する.
				var okButton = window.buttons[0];
				okButton.baseBg.topAnchor.absolute -= Mathf.RoundToInt( 16.5f );
				okButton.baseBg.bottomAnchor.absolute -= Mathf.RoundToInt( 16.5f );

				isAdjust = true;
			}
			window.baseBg.height -= pvpNoticeReduceValue;
			pageContObjPos.y += 11f;

			// The dialog's own background follows the final computed height.
			windowBg.height = window.baseBg.height;

			window.baseBg.transform.localPosition = winObjPos;
			pageContents.transform.localPosition = pageContObjPos;
		}
	}

	[Serializable]
	public partial class PageOtherMenuSetting : PageBase
	{
		public enum SettingMode
		{
			System,
			Language,
		}

		private SettingMode settingMode;

		private DataPageOtherMenuSetting pageOtherMenuSetting
		{
			get
			{
				return cpm.dataPageOtherMenuSetting;
			}
		}

		private float startBgmValue;
		private float startSeValue;
		private float startVoiceValue;

		private bool startIsPush;
		private bool startIsStoryPlay;
		private bool startIsLocalPush;

		private float currentBgmValue;
		private float currentSeValue;
		private float currentVoiceValue;

		private bool currentIsPush;
		private bool currentIsStoryPlay;
		private bool currentIsLocalPush;
		
#region 設定反映フラグ
		[HideInInspector] public bool isOkClick;
		[HideInInspector] public Action callback;
#endregion

		/// <summary>
		/// Set by the constructor and again at the end of Start. Start resets the mode to System
		/// only while it is true, so clearing it before an open keeps the previous mode for that
		/// one opening.
		/// </summary>
		private bool doModeReset;

		public PageOtherMenuSetting(ManagerPageBase mpb, Transform root) : base(mpb, root)
		{
			SetVolumeSlider();
			doModeReset = true;
		}

		#region 初期化

		/// <summary>
		/// Turns the footer collider on, fills the language list with the user's current language
		/// selected, sets up the window for the current mode, disables the mask collider and clears
		/// isOkClick for this session.
		/// </summary>
		public override void Start()
		{
			base.Start();

			cpm.dataPageCommon.FooterColliderEnable(true);

			if (doModeReset)
			{
				settingMode = SettingMode.System;
			}

			pageOtherMenuSetting.languageList.Initialize(mpb.ed.rm.getLanguageList, mpb.ed.userInfo.language);
			pageOtherMenuSetting.languageList.SetActiveScrollBar( true );

			SetSettingWindow();
			pageOtherMenuSetting.maskCollider.enabled = false;
			isOkClick = false;
			doModeReset = true;
		}

		#endregion
	}
}
