// The wipe that covers the screen between maps.
public class BattleWipe
{
	public bool isWipeOutEnd = true;
}
