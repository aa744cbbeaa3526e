namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Indicates which version of the C# compiler semantics was followed when generating this assembly
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
	internal sealed class RefSafetyRulesAttribute : System.Attribute
	{
		/// <summary>
		/// The ref-safety rules version that the module was compiled with.
		/// </summary>
		public readonly int Version;

		public RefSafetyRulesAttribute(int a) => this.Version = a;
	}
}
