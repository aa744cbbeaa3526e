/*
 * Orders semantic versions field by field: Major first, then Minor, then Patch. Only when all
 * three are equal does it compare the PreRelease and then the BuildMetadata strings, using ordinal
 * comparison. Two private comparers share this order, one over the ISemanticVersion interface with
 * null handling and one over SemanticVersion.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration
{
	public interface ISemanticVersion
	{
		int Major { get; }
		int Minor { get; }
		int Patch { get; }

		string PreRelease { get; }
		string BuildMetadata { get; }
	}

	internal static class SemanticVersionExtensions
	{
		private sealed class SimpleISemanticVersionComparer : IComparer<ISemanticVersion>
		{
#pragma warning disable CA1062 // Validate arguments of public methods
			public int Compare(ISemanticVersion x, ISemanticVersion y)
			{
				// The same reference, including both null, counts as equal, and a null version
				// sorts before any non-null one.
				if (ReferenceEquals(x, y)) return 0;
				if (ReferenceEquals(null, y)) return 1;
				if (ReferenceEquals(null, x)) return -1;
				var majorComparison = x.Major.CompareTo(y.Major);
				if (majorComparison != 0) return majorComparison;
				var minorComparison = x.Minor.CompareTo(y.Minor);
				if (minorComparison != 0) return minorComparison;
				var patchComparison = x.Patch.CompareTo(y.Patch);
				if (patchComparison != 0) return patchComparison;
				// string.Compare treats null as less than any string, so a missing PreRelease
				// sorts before one such as alpha, and alpha against beta gives a negative result.
				var preReleaseComparison = string.Compare(x.PreRelease, y.PreRelease, StringComparison.Ordinal);
				if (preReleaseComparison != 0) return preReleaseComparison;
				return string.Compare(x.BuildMetadata, y.BuildMetadata, StringComparison.Ordinal);
			}
#pragma warning restore CA1062 // Validate arguments of public methods
		}


		private sealed class SimpleSemanticVersionComparer : IComparer<SemanticVersion>
		{
			public int Compare(SemanticVersion x, SemanticVersion y)
			{
				var majorComparison = x.Major.CompareTo(y.Major);
				if (majorComparison != 0) return majorComparison;
				var minorComparison = x.Minor.CompareTo(y.Minor);
				if (minorComparison != 0) return minorComparison;
				var patchComparison = x.Patch.CompareTo(y.Patch);
				if (patchComparison != 0) return patchComparison;
				var preReleaseComparison = string.Compare(x.PreRelease, y.PreRelease, StringComparison.Ordinal);
				if (preReleaseComparison != 0) return preReleaseComparison;
				return string.Compare(x.BuildMetadata, y.BuildMetadata, StringComparison.Ordinal);
			}
		}




	}

}
