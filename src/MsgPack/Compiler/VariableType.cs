/*
 * Tells a local variable from a method argument: Local is 0 and Arg is 1.
 */
namespace MsgPack.Compiler
{
	public enum VariableType
	{
		Local,
		Arg,
	}
}
