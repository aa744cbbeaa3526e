/*
 * Read-only bundle of document flow configuration: the record number pool switch and its settings,
 * the reservation limits, and two write-access validators. The validators are built from the
 * document and attach provider name lists, and a "*" entry in either list lets any provider write.
 */
namespace LorreNor.DocumentFlow
{
	internal class DocumentFlowSettings
	{
		public readonly bool EnableRecordNumberPool;
		public readonly RecordNumberPoolSettings RecordNumberPoolSettings;
		public readonly ReserveRecordNumbersSettings ReserveRecordNumbersSettings;
		internal readonly ProviderWriteAccessValidator DocumentProviderValidator;
		internal readonly ProviderWriteAccessValidator AttachProviderValidator;

		public DocumentFlowSettings(bool enableRecordNumberPool, RecordNumberPoolSettings recordNumberPoolSettings, ReserveRecordNumbersSettings reserveRecordNumbersSettings, string[] documentProviders, string[] attachProviders)
		{
			EnableRecordNumberPool = enableRecordNumberPool;
			RecordNumberPoolSettings = recordNumberPoolSettings;
			ReserveRecordNumbersSettings = reserveRecordNumbersSettings;
			// Both provider arrays must be non-null, because the validator constructor reads their
			// Length.
			DocumentProviderValidator = new ProviderWriteAccessValidator(documentProviders);
			AttachProviderValidator = new ProviderWriteAccessValidator(attachProviders);
		}
	}
}
