/*
 * Read-only limits for reserving record numbers: the default, minimum and maximum expiration in
 * hours, and a maximum reserved document count.
 */
namespace LorreNor.DocumentFlow
{
	internal class ReserveRecordNumbersSettings
	{
		public readonly int DefaultExpirationTimeoutInHours;
		public readonly int MinExpirationTimeoutInHours;
		public readonly int MaxExpirationTimeoutInHours;
		public readonly int ReserveDocumentMaxCount;

		/// <summary>
		/// No range checks are made, so minimum, default and maximum are stored exactly as passed.
		/// </summary>
		public ReserveRecordNumbersSettings(int defaultExpirationTimeoutInHours, 
			int minExpirationTimeoutInHours, int maxExpirationTimeoutInHours, int reserveDocumentMaxCount)
		{
			DefaultExpirationTimeoutInHours = defaultExpirationTimeoutInHours;
			ReserveDocumentMaxCount = reserveDocumentMaxCount;
			MinExpirationTimeoutInHours = minExpirationTimeoutInHours;
			MaxExpirationTimeoutInHours = maxExpirationTimeoutInHours;
		}
	}
}
