namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Export options for the ReportExportFormat.Word2007Exporter report exporter.
	/// </summary>
	public class PrepareReportUnitWord2007ExportOptions : PrepareReportUnitExportOptions
	{
		/// <summary>
		/// Gets or sets the quality of image indentation on the document in the range 0 to 1, where 1 is the maximum quality. Default value is 1.
		/// </summary>
		public float Quality = 1;
		
		/// <summary>
		/// Gets or sets the resolution of the image export. Default value is 100;
		/// </summary>
		public int Resolution = 100;

		/// <summary>
		/// Gets or sets the boolean value that indicates whether to save the headers and footers page. Default value is false.
		/// </summary>
		public bool UsePageHeadersAndFooters = false;
		
		/// <summary>
		/// Gets or sets the pages to export. Use ',' to separate individual pages and '-' for range of pages. 
		/// If this is the empty string then all pages are exported. Example: 1,4 or 1-100. Default value is empty string.
		/// </summary>
		public string Pages = string.Empty;

		/// <summary>
		/// Reserved for internal use.
		/// This is a reserved constructor internally used by LorreNor.
		/// </summary>
		internal PrepareReportUnitWord2007ExportOptions(bool isAvailable, string fileName, System.RuntimeMethodHandle exportFactory)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}
}
