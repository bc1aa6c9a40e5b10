/// <summary>
/// A row of the trial map rewards: the reward's name and count, as the present box names it.
/// </summary>
public class InfiniteScrollMapRewardListItem : InfiniteScrollDataListItem
{
	public UILabel nameLabel;

	public void SetData(Net.EventInfoData _reward)
	{
		nameLabel.text = ed.GetPresentText(new Net.BoxData(_reward));
	}
}
