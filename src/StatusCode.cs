// The status codes of the game server's answers (status_code): HTTP codes and the game's own.
public enum StatusCode
{
	OK = 200,
	BadRequest = 400,
	NotFound = 404,
	Conflict = 409,
	ServiceUnavailable = 503,
	FullStamina = 461,
	ExceedStoneLimit = 462,
	ExceedPurchaseLimit = 463,
	ClosedJewelShopItem = 464,
	ClosedPvp = 465,
	AlreadyFriend = 470,
	AlreadyFriendRequest = 471,
	FullMyFriendList = 472,
	FullMyFriendRequestList = 473,
	FullPartnerFriendList = 474,
	FullPartnerFriendAcceptList = 475,
	ServiceUnavailableShopPurchase = 480,
	ServiceUnavailableRtpvp2 = 481,
}
