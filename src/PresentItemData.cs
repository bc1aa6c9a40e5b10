/// <summary>
/// An item that a present icon shows: its type, its id within the type (gem, ticket, lottery)
/// and how many.
/// </summary>
public class PresentItemData
{
	public GameConfig.PresentItemType type;
	public uint id;
	public uint num;

	public PresentItemData(GameConfig.PresentItemType type, uint id, uint num = 0)
	{
		this.type = type;
		this.id = id;
		this.num = num;
	}
}
