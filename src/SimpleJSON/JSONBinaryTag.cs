/*
 * Enumerates binary node tags; only Array exists here, numbered 1.
 */
namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1
	}
}
