namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Indicates that compiler support for a particular feature is required for the location where this attribute is applied.
	/// </summary>
	internal sealed class IsReadOnlyAttribute : Attribute
	{
	}
}
