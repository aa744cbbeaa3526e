/*
 * Declares an empty sealed marker attribute; only its presence on a type matters.
 */
namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// Allowed once per class, delegate, enum, interface or struct; derived types don't inherit it.
	/// </summary>
	[global::System.Runtime.CompilerServices.CompilerGenerated]
	[global::System.Diagnostics.DebuggerNonUserCode]
	[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
	internal sealed class EmbeddedAttribute : global::System.Attribute
	{
	}
}
