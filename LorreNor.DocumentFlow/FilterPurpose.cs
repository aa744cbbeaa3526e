/*
 * Purpose passed to GetFilters: Universal by default, or bound-document selection.
 */
namespace LorreNor.DocumentFlow
{
	public enum FilterPurpose
	{
		Universal = 0,
		SelectBoundDocuments = 1
	}
}
