// The places a unit's card picture is shown, each with its own trimming (DataCardTrimming).
public enum TrimmingCardType
{
	CharaDetail,
}
