// How a multi-play host opens its room: a room id to share (isRoom) and an optional password,
// with the guest-side search word.
[System.Serializable]
public class RoomSettingData
{
	public bool isRoom;
	public string roomId;
	public bool isPassword;
	public string password;
	public string comment;

	public RoomSettingData(bool isRoom, string roomId, bool isPassword, string password, string comment)
	{
		this.isRoom = isRoom;
		this.roomId = roomId;
		this.isPassword = isPassword;
		this.password = password;
		this.comment = comment;
	}
}
