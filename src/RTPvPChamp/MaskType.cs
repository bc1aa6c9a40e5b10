/*
 * Ways a mask can filter: by attribute, by type, or joined with And or Or; None is 0.
 */
namespace RTPvPChamp
{
	public enum MaskType
	{
		None,
		Attribute,
		Type,
		And,
		Or,
	}
}
