/*
 * Declares an internal attribute class with only an empty constructor.
 */
using System;

namespace Microsoft.CodeAnalysis {
	internal sealed class EmbeddedAttribute : Attribute {
		public EmbeddedAttribute() {
		}
	}
}
