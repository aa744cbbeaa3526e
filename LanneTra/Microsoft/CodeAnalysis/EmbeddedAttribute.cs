namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// Indicates that the compiler generated the target member and that it should be excluded from analysis tools.
	/// Specifically, tools that are imbued with knowledge of particular compilers should exclude such members.
	/// </summary>
	internal sealed class EmbeddedAttribute : System.Attribute
	{
	}
}
