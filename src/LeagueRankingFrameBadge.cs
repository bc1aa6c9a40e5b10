/*
 * Clicking the badge opens the frame-badge confirm window, whose callback only closes it.
 */
using UnityEngine;

public class LeagueRankingFrameBadge : LanguageUtil {
	public UISprite frameBadge;

	public void OnClickLeagueFrameBadge () {
		cm.OpenConfirmFrameWindow (CommonManager.ConfirmFrameWindowType.FrameBadgeConfirm, delegate(System.Action close) {
			close ();
		});
	}
}
