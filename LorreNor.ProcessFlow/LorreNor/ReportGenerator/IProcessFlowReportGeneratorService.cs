using System;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Provides a service for ProcessFlow report generator.
    /// </summary>
    public interface IProcessFlowReportGeneratorService : IReportGeneratorService
    {
        /// <summary>
        /// Gets the report factory name.
        /// </summary>
        String FactoryName { get; }

        /// <summary>
        /// Creates a new report job request.
        /// </summary>
        /// <param name="prepareReportAction">An instance of IPrepareReportAction that generates the ReportData.</param>
        /// <param name="reportDescription">The description of status and result output of the report job request.</param>
        /// <returns>Generates RequestPublicToken for getting the status and result.</returns>
        RequestPublicToken CreateRequest(
            IPrepareReportAction prepareReportAction,
            String reportDescription);
    }
}
