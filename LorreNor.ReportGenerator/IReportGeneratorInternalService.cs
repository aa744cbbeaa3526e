using GalveBex.BlobInfrastructure;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Report service as the report viewer reads it: a request by its public token, and a file of the
    /// request by its blob type.
    /// </summary>
    public interface IReportGeneratorInternalService
    {
        /// <summary>
        /// Finds the request; false when there is no request with this token.
        /// </summary>
        bool TryGetReport(RequestPublicToken requestToken, out IReportRequest request);

        /// <summary>
        /// Reads the request's file of the given blob type; the caller disposes it.
        /// </summary>
        CachedBlob ReadRequest(RequestPublicToken requestToken, string blobType);
    }
}
