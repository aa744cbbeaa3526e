/*
 * Builds a type catalog with one factory entry, named "PrepareReportUnitTools", that maps
 * IPrepareReportUnitTools to PrepareReportUnitTools.
 */
namespace LorreNor.ReportGenerator
{
	using LorreNor.Factory;

	internal sealed class ReportGeneratorPublishTypeFactories : TypeCatalogBase
	{
		/// <summary>
		/// The constructor has no body of its own and hands all registration to the base catalog.
		/// </summary>
		public ReportGeneratorPublishTypeFactories()
			: base("",
				  GroupAspect.Primary,
				   new[]
                  {
						new TypeFactory<IPrepareReportUnitTools, PrepareReportUnitTools>("PrepareReportUnitTools"),
					})

		{

		}
	}
}
