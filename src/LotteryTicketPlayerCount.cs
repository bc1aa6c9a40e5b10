/*
 * Fills a row with a name, a count formatted through the ui_other_0073 language entry, and an icon
 * sprite.
 */
using UnityEngine;

public class LotteryTicketPlayerCount : LanguageUtil 
{
	public UILabel nameLabel;
	public UILabel countLabel;
	public UISprite iconSprite;

	public void SetLotteryTicketData(string _nameLabeText,int _count,string _spriteName)
	{
		nameLabel.text = _nameLabeText;
		countLabel.text = string.Format(ed.GetLanguageData("ui_other_0073"),_count);
		iconSprite.spriteName = _spriteName;
	}
}
