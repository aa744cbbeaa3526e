using System;
using GalveBex.BlobInfrastructure;
using LorreNor.Shared;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Расширения кэшированных блобов для вложений.
	/// </summary>
	internal static class CachedBlobExtensions
	{
		/// <summary>
		/// 16-байтовый хэш Пирсона содержимого блоба.
		/// </summary>
		internal static Guid GetHash(this CachedBlob blob)
		{
			if (blob == null)
				throw new ArgumentNullException(nameof(blob));

			var hash = PearsonHash.Create(16);
			var buffer = new byte[8192];
			using (var stream = blob.OpenRead())
			{
				for (int read; (read = stream.Read(buffer, 0, buffer.Length)) > 0;)
					hash.AddToHash(buffer, 0, read);
			}

			return new Guid(hash.GetHashResult());
		}
	}
}
