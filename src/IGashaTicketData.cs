// What the gacha ticket helpers read from a ticket's master entry.
public interface IGashaTicketData
{
	string GetNameLangId();
	int GetIconId();
	string GetStringTextureName();
	string GetStringDialogName();
}
