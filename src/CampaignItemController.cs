/*
 * Shows campaign items one at a time in rotation. Init shows the first item and hides the others.
 * When an item's fade finishes, TweenAlphaOnFinished hides it, shows the next item and restarts
 * that item's tweens. The cycle keeps running through these callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class CampaignItemController : MonoBehaviour {
	[System.NonSerialized]	public int currentIdx;
	private int campaignCnt;
	[System.NonSerialized]	public List<CampaignItemBase> campaignItemList = new List<CampaignItemBase>();

	/// <summary>
	/// Wraps around the cached count and skips one rookie item while rookie products are not
	/// released. For example, with three items and currentIdx 2, next is 0, and if item 0 is rookie
	/// it becomes 1.
	/// </summary>
	private int getNextIndex {
		get {
			int nextIdx = (currentIdx + 1) % campaignCnt;
			if (campaignItemList[nextIdx].isRookieCampaign && !NetworkManager.instance.isRookieProductRelease) {
				nextIdx = (nextIdx + 1) % campaignCnt;
			}
			return nextIdx;
		}
	}

	public void TweenAlphaOnFinished() {
		int nextIdx = getNextIndex;

		campaignItemList[currentIdx].gameObject.SetActive(false);
		currentIdx = nextIdx;
		campaignItemList[currentIdx].gameObject.SetActive(true);

		campaignItemList[currentIdx].RestartTweenAlpha();
		campaignItemList[currentIdx].RestartTweenScale();
	}

	/// <summary>
	/// Adds the item to the list and parents it under this controller at its origin, using the
	/// controller's layer.
	/// </summary>
	public void SetItem<T>(T _campaignItem) where T : CampaignItemBase {
		campaignItemList.Add(_campaignItem);
		CampaignUIManager.SetInfo(_campaignItem, this.transform);
	}

	/// <summary>
	/// Caches the count used by the index math and by Clear, so it must run after every SetItem
	/// call.
	/// </summary>
	public void Init() {
		campaignCnt = campaignItemList.Count;
		currentIdx = 0;

		for (int i = 0; i < campaignCnt; i++) {
			// The callback is bound by method name, so renaming TweenAlphaOnFinished silently
			// breaks the rotation.
			campaignItemList[i].SetOnFinished(new EventDelegate(this, "TweenAlphaOnFinished"));

			if (i == 0) {
				campaignItemList[i].gameObject.SetActive(true);
				campaignItemList[i].RestartTweenScale();
				campaignItemList[i].RestartTweenAlpha();
			} else {
				campaignItemList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Destroys the item objects and resets the count; new items need SetItem and Init again.
	/// </summary>
	public void Clear() {
		for (int i = 0; i < campaignCnt; i++) {
			Destroy(campaignItemList[i].gameObject);
		}
		campaignItemList.Clear();
		campaignCnt = 0;
	}
}
