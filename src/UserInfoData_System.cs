// The system part of the player's local save: the events on which it is saved
// (ExternalData.UserInfo.Save takes one as an int).
public static class UserInfoData_System
{
	public enum Event
	{
		None = 0,
		CurrentShopItemUpdate = 1,
		SaveTransitPage = 2,
	}
}
