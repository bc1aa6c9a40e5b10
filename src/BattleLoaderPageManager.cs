/*
 * Loads into the next scene once the battle loader is shown. Start waits for the shared scene
 * setup, then registers the single top page and fades the scene out. After the fade it transitions
 * to that page. When the page turns on, it asks for the selected mission's prologue story mode.
 * The two callbacks then load either the story player or the battle scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * バトルローディング画面
 * ページ管理スクリプト
 */
public class BattleLoaderPageManager : ManagerPageBase {
	public Transform rootPageBattleLoaderTop;

	// ローディングトップページクラス
	[System.Serializable]
	private class PageBattleLoaderTop : PageBase {
		public PageBattleLoaderTop (ManagerPageBase mpb, Transform root) : base(mpb, root) { }

		public override void Start () {
			base.Start();
		}

		public override void End () {
		}

		public override void Update () {
			base.Update();
			// Acts only while both isOnChanged and isOn are set. The mask collider is switched off
			// before any scene load is requested.
			if (isOnChanged && isOn) { // ページ切り替え：イン開始
				cm.SetTransitMaskCollider(false);
				// ※アドベンチャーストーリー用
				mpb.ed.SetMissionStoryMode((uint)mpb.ed.userInfo.selectMissionData.mission_id,
					GameConfig.StoryMode.Prologue,
					() => {
						// In the first callback, the userInfo.isStoryPlay flag picks between the
						// story player and the battle scene. The second callback always goes
						// straight to battle.
						if (mpb.ed.userInfo.isStoryPlay) {
							mpb.sm.LoadScene(SceneList.SceneStoryPlayer, TransitMode.StoryPlayer_Top);
						} else {
							mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
						}
					},
					() => {
						mpb.sm.LoadScene(SceneList.SceneBattle, TransitMode.Battle_Main);
					}
				);
			}
		}

		/// <summary>
		/// The page answers only to BattleLoader_PageTop.
		/// </summary>
		public override bool isOnTransitMode (TransitMode transitMode) {
			return (TransitMode.BattleLoader_PageTop == transitMode);
		}

	}

	private IEnumerator Start () {
		// The coroutine yields one frame at a time until common initialisation is done. Page
		// registration and the first transition must not run before that.
		while (!SceneManager.isInitializeCommon) { yield return null; } // シーン：初期化完了まで待機

		// ページャーにページを登録
		pages.AddPage(new PageBattleLoaderTop(this, rootPageBattleLoaderTop));

		cm.SceneFadeOut(() => {
			// CheckStartTransitMode gets BattleLoader_PageTop as the default along with
			// ed.transitParam. isReady turns true only after the transition request, inside the
			// fade callback.
			TransitPage(CheckStartTransitMode(TransitMode.BattleLoader_PageTop, ed.transitParam));
			isReady = true;
		});
	}

	private void OnEnable () {
		// On a later enable, once common setup is done, this repeats the fade and transition.
		// Before that, Start's coroutine handles the first entry.
		if (SceneManager.isInitializeCommon) {
			cm.SceneFadeOut(() => {
				TransitPage(CheckStartTransitMode(TransitMode.BattleLoader_PageTop, ed.transitParam));
				isReady = true;
			});
		}
	}

	public override void Awake () {
		base.Awake();

		// シーンを登録
		SetParam(SceneList.SceneBattleLoader);
	}

	protected override void Update () {
		base.Update();
	}

}
