/*
 * Kinds of provider purpose; None, value zero, is the default.
 */
namespace LorreNor.DocumentFlow
{
	public enum DocumentFlowProviderPurpose
	{
		None = 0,
		Document = 2,
		Attach = 3,
		Task = 4,
		Signature = 5
	}
}
