/*
 * Reports the outcome of setting a document's manager and names the previous manager. The previous
 * manager's id is visible only inside this assembly.
 */
namespace LorreNor.DocumentFlow
{
	public class SetDocumentManagerResult
	{
		public DocumentRecordNumber DocumentRecordNumber { get; set; }

		public string OldManagerName { get; set; }

		internal long OldManagerId { get; set; }

		public DocumentManagerResult Result { get; set; }
	}
}
