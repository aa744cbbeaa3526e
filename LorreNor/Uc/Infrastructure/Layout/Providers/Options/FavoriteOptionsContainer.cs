/*
 * Holds legacy favorite node records under the "FavoriteOptions" key, together with a discard
 * flag; SetModified lets callers reach the inherited MarkModified.
 */
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface;

namespace LorreNor.Uc.Infrastructure.Layout.Providers.Options
{
	sealed class FavoriteOptionsContainer : UcSmartOptionsContainer
	{
		// ReSharper disable once InconsistentNaming
		private const string FavoriteOptionsKey = "FavoriteOptions";

		public FavoriteOptionsContainer()
			: base(FavoriteOptionsKey)
		{
			// The list starts empty rather than null, though the public setter can still replace
			// it.
			FavoriteNodes = new List<LegacyFavoriteNodeInfo>();
		}

		public List<LegacyFavoriteNodeInfo> FavoriteNodes { get; set; }

		public bool Discarded { get; set; }

		public void SetModified()
		{
			MarkModified();
		}
	}
}
