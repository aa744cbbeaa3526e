/*
 * Builds a report request from a query execution context and checks it before handing it out. The
 * constructor is private, so CreatePrAction is the way in: it builds the request, runs Validate
 * and throws the first error found. The presentation template address is never checked and may be
 * null or empty.
 */
using System;
using LorreNor.ReportGenerator;
using LorreNor.Templates.Query;

namespace LorreNor.Templates.Navigator.ReportGenerator
{
    /// <summary>
    /// Report request built from a navigator query: the report code of the query template, the
    /// query with the user's conditions, the output format and the presentation template.
    /// </summary>
    [Serializable]
    public class ExcelReportRequestWithQuery : IPrepareReportAction
    {
        /// <summary>
        /// Private, so every instance made outside this class has passed Validate.
        /// </summary>
        private ExcelReportRequestWithQuery(string reportCode, QueryExecutionContext executionContext, string formatName, string presentationTemplateAddress)
        {
            ReportCode = reportCode;
            ExecutionContext = executionContext;
            FormatName = formatName;
            PresentationTemplateAddress = presentationTemplateAddress;
        }

        public string ReportCode { get; }

        public QueryExecutionContext ExecutionContext { get; }

        public string FormatName { get; }

        public string PresentationTemplateAddress { get; }

        public static IPrepareReportAction CreatePrAction(string reportCode, QueryExecutionContext executionContext, string formatName, string presentationTemplateAddress)
        {
            var action = new ExcelReportRequestWithQuery(reportCode, executionContext, formatName, presentationTemplateAddress);
            Exception exception;
            if (!action.Validate(out exception))
                throw exception;
            return action;
        }

        public bool Validate(out Exception exception)
        {
            exception = null;
            // Checks stop at the first failure, in this order: with an empty report code and a
            // null context, only the report code error comes back, with parameter name reportCode.
            if (string.IsNullOrEmpty(ReportCode))
                exception = new ArgumentException("Не задан код отчета.", "reportCode");
            else if (ExecutionContext == null)
                exception = new ArgumentNullException("executionContext");
            else if (string.IsNullOrEmpty(FormatName))
                exception = new ArgumentException("Не задан формат отчета.", "formatName");
            return exception == null;
        }
    }
}
