/// <summary>
/// A row of the trial map rewards: the reward's name and count, as the present box names it.
/// </summary>
public class InfiniteScrollMapRewardListItem : InfiniteScrollDataListItem
{
	public UILabel nameLabel;

	public void SetData(Net.EventInfoData _reward)
	{
		Net.BoxData box = new Net.BoxData(_reward);
		nameLabel.text = ed.GetItemLanguage(box.type, box.chara_id != 0 ? box.chara_id : box.SeqId) + " " + ed.GetLanguageData(LanguageConfig.RewardFloorItem.Multiply) + box.num;
	}
}
