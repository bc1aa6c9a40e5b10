/*
 * Token kinds the JSON reader can meet; the enum is internal, so only this assembly can use it.
 */
namespace JsonFx.Json
{
	internal enum JsonToken
	{
		End,
		Undefined,
		Null,
		False,
		True,
		NaN,
		PositiveInfinity,
		NegativeInfinity,
		Number,
		String,
		ArrayStart,
		ArrayEnd,
		ObjectStart,
		ObjectEnd,
		NameDelim,
		ValueDelim,
		UnquotedName,
	}
}
