/*
 * Severity of scanner messages and kinds of vars file elements.
 */
namespace LanneTra.Configuration.VarsScanner
{
	internal enum ErrorMessageKind
	{
		Error = 0,
		Warning = 1,
	}

	internal enum VarsFileElementKind
	{
		Variable = 0,
		Include = 1,
	}
}
