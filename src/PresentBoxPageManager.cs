using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The present box (scene ScenePresentBox): the gifts the server holds for the player, newest
/// first; one gift or all of them (as far as ed.getAllPresentBoxList lets a bulk claim take) are
/// received on the server, and what the caps leave behind stays in the box with a message.
/// </summary>
public class PresentBoxPageManager : ScenePageManagerBase
{
	public Transform rootPageTop;
	public InfiniteScrollPresentBoxList scrollList;
	public UILabel noListLabel;
	public UILabel errorLabel;

	protected override SceneList sceneName { get { return SceneList.ScenePresentBox; } }

	protected override TransitMode startMode { get { return TransitMode.PresentBox_Top; } }

	protected override void AddPages()
	{
		pages.AddPage(new ModePage(this, rootPageTop, mode => mode == TransitMode.PresentBox_Top));
		errorLabel.text = string.Empty;
		SetList();
	}

	// Coming back to the cached scene shows the box as it is now.
	protected override void OnEnable()
	{
		base.OnEnable();
		if (pages.list.Count > 0)
		{
			errorLabel.text = string.Empty;
			SetList();
		}
	}

	private void SetList()
	{
		List<Net.BoxData> boxes = ed.userInfo.boxListData == null || ed.userInfo.boxListData.u_box == null ? new List<Net.BoxData>()
			: ed.userInfo.boxListData.u_box.Values.OrderByDescending(b => b.create_date).ThenBy(b => b.box_no).ToList();
		scrollList.Initialize(boxes, OnReceive);
		noListLabel.gameObject.SetActive(boxes.Count == 0);
		noListLabel.text = ed.GetLanguageData(LanguageConfig.DialogText.PresentBox_NoList);
	}

	// One gift; when the server's caps keep it in the box, the message says it could not be received.
	private void OnReceive(Net.BoxData box)
	{
		Receive(new List<ulong> { box.box_no }, () => ed.userInfo.boxListData.u_box.ContainsKey(box.box_no.ToString())
			? string.Format(ed.GetLanguageData("system_276"), ed.GetItemLanguage(box.type, box.type == (uint)GameConfig.PresentItemType.GashaTicket ? box.g_ticket_id : 0)) : string.Empty);
	}

	// The receive-all button: the gifts the bulk claim rule takes, with its messages for those it leaves.
	public void OnClickReceiveAll()
	{
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		GetAllPresentBoxData claim = ed.getAllPresentBoxList;
		Receive(claim.getList, () => claim.error.ToString().Trim());
	}

	private void Receive(List<ulong> boxNos, System.Func<string> error)
	{
		if (boxNos.Count == 0)
		{
			errorLabel.text = error();
			return;
		}
		cm.ConnectOpen();
		nm.BoxGet(boxNos, res =>
		{
			cm.ConnectClose();
			if (nm.IsFailed)
			{
				cm.OpenConfirmDialog(CommonManager.ConfirmDialogType.NetworkConflict, close => close());
				return;
			}
			SetList();
			errorLabel.text = error();
		});
	}
}
