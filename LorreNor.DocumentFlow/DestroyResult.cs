/*
 * Outcomes of a document destroy request; Unknown is the zero default and Success is one.
 */
namespace LorreNor.DocumentFlow
{
	public enum DestroyResult
	{
		Unknown = 0,
		Success = 1,
		DocumentNotFound = 2,
		ProviderNotFound = 3,
		ManagerNotFound = 4,
		RejectedByProvider = 5,
		ProviderError = 6,
		NoDocumentManager = 7,
		AllreadyDestroyed = 8,
	}
}
