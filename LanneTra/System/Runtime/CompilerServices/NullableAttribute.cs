namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Indicates that compiler support for a particular feature is required for the location where this attribute is applied.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.GenericParameter | System.AttributeTargets.Parameter | System.AttributeTargets.Property | System.AttributeTargets.ReturnValue | System.AttributeTargets.Field | System.AttributeTargets.Event, AllowMultiple = false, Inherited = false)]
	internal sealed class NullableAttribute: System.Attribute
	{
		/// <summary>
		/// Per-type nullability flags, read by the compiler from metadata.
		/// </summary>
		public readonly byte[] NullableFlags;

		public NullableAttribute(byte a) => this.NullableFlags = new[] { a };

		/// <summary>
		/// Keeps the given array as it is.
		/// </summary>
		public NullableAttribute(byte[] a) => NullableFlags = a;
	}
}
