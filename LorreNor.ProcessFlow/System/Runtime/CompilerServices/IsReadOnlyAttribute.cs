/*
 * Declares an empty sealed marker attribute that carries no data.
 */
namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Tagged with the Embedded marker attribute above.
	/// </summary>
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	[global::Microsoft.CodeAnalysis.Embedded]
	[global::System.Diagnostics.DebuggerNonUserCode]
	internal sealed class IsReadOnlyAttribute : global::System.Attribute
	{
	}
}
