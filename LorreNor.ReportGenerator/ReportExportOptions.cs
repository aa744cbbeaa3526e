namespace LorreNor.ReportGenerator
{
	using System;
	using System.Linq;

	/// <summary>
	/// Specifies the report HTML exporting mode.
	/// </summary>
	public enum ReportHtmlExportMode
	{
		/// <summary>
		/// Report elements will be exported into span tags.
		/// </summary>
		Span = 1,

		/// <summary>
		/// Elements are exported in div tags.
		/// </summary>
		Div,

		/// <summary>
		/// The report elements will be exported into table tags, where TABLE tags for report subreports nested in the main report TABLE tags.
		/// </summary>
		Table
	}

	/// <summary>
	/// Specifies the quality of HTML report exporting.
	/// </summary>
	public enum ReportHtmlExportQuality
	{
		/// <summary>
		/// All report elements will be rendered as images. This mode provides maximum quality.
		/// </summary>
		High = 1,

		/// <summary>
		/// All report elements will be rendered as text elements. This mode allow to obtain less quality output.
		/// </summary>
		Low = 2,
	}


	/// <summary>
	/// Specifies the report RTF exporting mode.
	/// </summary>
	public enum ReportRtfExportMode
	{
		/// <summary>
		/// Report elements will be exported into formatted frames within RTF document.
		/// </summary>
		Frame = 1,

		/// <summary>
		/// Export Report elements into formatted tables. This mode shows best reports in MS Office Word.
		/// </summary>
		WinWord,

		/// <summary>
		/// All report elements will be represented as tables with borders and rendered as text in the Arial font.
		/// </summary>
		TabbedText,

		/// <summary>
		/// Semantically similar to <see cref="WinWord">WinWord</see> mode except that line positions are defined absolutely rather that relatively within the output.
		/// </summary>
		Table,
	}



	/// <summary>
	/// Specifies the report TXT border type.
	/// </summary>
	public enum ReportTxtBorderType
	{
		/// <summary>
		/// Simple ANSI one byte chars will be used, e.g. "=", "!", "|", etc.
		/// </summary>
		Simple = 1,

		/// <summary>
		/// Unicode single-border pseudographic chars will be used.
		/// </summary>
		UnicodeSingle = 2,

		/// <summary>
		/// Unicode double-border pseudographic chars will be used, e.g. "═", "║", "╠", "╣", etc.
		/// </summary>
		UnicodeDouble = 3,
	}

	#region New PDF

	/// <summary>
	/// Used to set the level of security on a document. It can prevents modification, printing, extracting of content, extracting of content for accessibility use, 
	/// filling in of form fields, commenting and creating form fields. It lets to resolve problems in situations when opening a document with an empty user password
	/// causes an error in the reader.
	/// </summary>
	[Flags]
	public enum ReportUserAccessPrivileges
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0,

		/// <summary>
		/// Allow printing the document.
		/// </summary>
		PrintDocument = 1,

		/// <summary>
		/// Allow modifying the document.
		/// </summary>
		ModifyContents = 2,

		/// <summary>
		/// Allow copying text and graphics from the document.
		/// </summary>
		CopyTextAndGraphics = 4,

		/// <summary>
		/// Allow adding or modifying text annotations.
		/// </summary>
		AddOrModifyTextAnnotations = 8,

		/// <summary>
		/// All grants.
		/// </summary>
        All = PrintDocument | ModifyContents | CopyTextAndGraphics | AddOrModifyTextAnnotations
    }

	/// <summary>
	/// Specifies the report PDF encryption key length.
	/// </summary>
	public enum ReportPdfEncryptionKeyLength
	{
		/// <summary>
		/// The 40-bit RC4 key. This is supported by Adobe Reader 3.0 or greater.
		/// </summary>
		Bit40 = 1,

		/// <summary>
		/// The 128-bit RC4 key. This is supported by Adobe Reader 5.0 or greater.
		/// </summary>
		Bit128,

		/// <summary>
		/// Identical to Bit128 except that it enables more fine-grained control of document permissions, 
		/// including control for accessibility, commenting, document assembly, and printing (from Acrobat 6.0). This is supported by Adobe Reader 6.0 or greater.
		/// </summary>
		Bit128_r4,

		/// <summary>
		/// The 256-bit AES key. This requires Acrobat 9.0 or greater, and is not yet a standard. This is supported by Adobe Reader 9.0 or greater.
		/// </summary>
		Bit256_r5,

		/// <summary>
		/// The 256-bit AES key. This is supported by Adobe Reader 9.0 or greater. The difference in this case is that it uses a re-salted checksum validation. 
		/// This is needed so that some PDF libraries do not refuse to render the PDF.
		/// </summary>
		Bit256_r6,
	}

	/// <summary>
	/// Specifies the report PDF image format.
	/// </summary>
	public enum ReportImageFormat
	{
		/// <summary>
		/// The color image format.
		/// </summary>
		Color = 0,

		/// <summary>
		/// The gray scale image format.
		/// </summary>
		GrayScale = 1,

		/// <summary>
		/// The monochrome image format. Monochrome is a special case of Grayscale that is bi-tonal.
		/// </summary>
		Monochrome = 2
	}

	/// <summary>
	/// Specifies the monochome dithering type using while PDF exporting.
	/// </summary>
	public enum ReportMonochromeDitheringType
	{
		/// <summary>
		/// The dithering algorithm "Floyd Steinberg".
		/// </summary>
		FloydSteinberg = 0
	}

	/// <summary>
	/// The image compression method for PDF output.
	/// </summary>
	/// <remarks>
	/// While Flate compression retains higher image quality, it can also substantially increase the size of the PDF. Conversely, the 
	/// JPEG compression method completely changes the image, but can dramatically reduce the size of the PDF.
	/// </remarks>
	public enum ReportPdfImageCompressionMethod
	{
		/// <summary>
		/// JPEG compression method.
		/// </summary>
		Jpeg = 1,

		/// <summary>
		/// Flate compression method.
		/// </summary>
		Flate,
	}

	/// <summary>
	/// The bookmarks exporting mode.
	/// </summary>
	public enum ReportHtmlExportBookmarksMode
	{
		/// <summary>
		/// Only bookmarks will be exported.
		/// </summary>
		BookmarksOnly = 1,

		/// <summary>
		/// only report will be exported.
		/// </summary>
		ReportOnly,

		/// <summary>
		/// All report and bookmarks will be exported.
		/// </summary>
		All
	}



	/// <summary>
	/// Contains default values for report export, used when none is specified.
	/// </summary>
	internal static class ReportExportOptionsDefaults
	{
		/// <summary>
		/// A zoom of 1.0 exports at the report's own scale. Values above or below it scale the
		/// output up or down.
		/// </summary>
		public const float Zoom = 1.0f;
		/// <summary>
		/// This matches the Resolution field initializer of 100 in the Word 2007 and XPS option
		/// classes. If one is changed without the others, the defaults will disagree depending on
		/// which path supplies the value.
		/// </summary>
		public const int Resolution = 100;
		/// <summary>
		/// This stays within the documented quality range of 0 to 1, where 1 is the maximum. It
		/// matches the Quality field initializer in the Word 2007 and XPS option classes.
		/// </summary>
		public const float Quality = 1.0f;
		/// <summary>
		/// By default the edges are not cut, so the export keeps the full page area.
		/// </summary>
		public const bool CutEdges = false;
		/// <summary>
		/// FloydSteinberg is the only member of ReportMonochromeDitheringType, so this default
		/// cannot currently select anything else. The dithering type is relevant only when the
		/// image format is Monochrome.
		/// </summary>
		public const ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;
		/// <summary>
		/// Color is the zero member of ReportImageFormat, so an unassigned ReportImageFormat field
		/// already holds this same value. Because Color is the default, no dithering happens unless
		/// Monochrome is chosen explicitly.
		/// </summary>
		public const ReportImageFormat ImageFormat = ReportImageFormat.Color;

	}

	#endregion

}
