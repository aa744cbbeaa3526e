/*
 * Outcomes of a document manager operation; Unknown, zero, is the default.
 */
namespace LorreNor.DocumentFlow
{
	public enum DocumentManagerResult
	{
		Unknown = 0,
		Success = 1,
		DocumentNotFound = 2,
		ManagerMismatch = 3,
		UnknownToken = 4,
		RejectedByManager = 5
	}
}
