/*
 * Holds the current favorite node list under the same "FavoriteOptions" key as the legacy
 * container. It marks itself as the Favorites option type, and SetModified lets callers reach the
 * inherited MarkModified.
 */
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface;

namespace LorreNor.Uc.Infrastructure.Layout.Providers.Options
{
	sealed class NewFavoriteOptionsContainer : UcSmartOptionsContainer
	{
		// ReSharper disable once InconsistentNaming
		private const string FavoriteOptionsKey = "FavoriteOptions";

		public NewFavoriteOptionsContainer()
			: base(FavoriteOptionsKey)
		{
			FavoriteNodes = new List<FavoriteNodeInfo>();
			OptionType = UcOptionType.Favorites;
		}

		public List<FavoriteNodeInfo> FavoriteNodes { get; set; }

		public void SetModified()
		{
			MarkModified();
		}
	}
}
