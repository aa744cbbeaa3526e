/*
 * Defines how report-template executors plug into the catalog and the per-format option objects
 * they return. An executor derives from the abstract PrepareReportUnitExecutor and is tagged with
 * PrepareReportUnitExecutorAttribute, which carries a provider name. During catalog indexation
 * BeforeMakeIndex creates a shared list in the indexation context. MakeIndex then validates each
 * tagged type and adds it to that list. AfterMakeIndex logs one error naming every provider name
 * used by more than one type, ignoring case. The export option classes hold the settings for each
 * output format, starting from the defaults set by their field initializers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LorreNor.Catalog;
using LorreNor.Catalog.Units;

#pragma warning disable 1591

namespace LorreNor.ReportGenerator
{
	#region Prepare Report Unit Executor

	/// <summary>
	/// Base type every executor must derive from, which MakeIndex checks when it indexes a marked
	/// type. For each catalog factory in turn, the selection code calls CanProcess, then AttachUnit
	/// on the first executor that accepts. After that it runs TryPrepare and then TryExecute on a
	/// shared context. The Create*Options members each supply the settings object for one output
	/// format.
	/// </summary>
	public abstract class PrepareReportUnitExecutor
	{
		/// <summary>
		/// Decides whether this executor takes the given unit and its template address. The first
		/// factory whose executor returns true is chosen, and the rest are never asked.
		/// </summary>
		public abstract bool CanProcess(PrepareReportUnit unit, CatalogAddress templateAddress);

		/// <summary>
		/// Binds the chosen unit and the services the executor will use. The selection code calls
		/// it once the executor has accepted the unit through CanProcess.
		/// </summary>
		public abstract void AttachUnit(Shared.IReadOnlyServiceCollection serviceCollection, PrepareReportUnit unit);

		#region Implementation

		/// <summary>
		/// Returns false and sets the exception when preparation fails. The caller then stops
		/// without calling TryExecute.
		/// </summary>
		internal abstract bool TryPrepare(PrepareReportBaseContext context, out Exception exception);

		/// <summary>
		/// Runs only after TryPrepare has succeeded. On success the caller collects the produced
		/// files from the context's PreparedBlobs.
		/// </summary>
		internal abstract bool TryExecute(PrepareReportBaseContext context, out Exception exception);

		/// <summary>
		/// Each Create*ExportOptions method returns the options for one format. They all go through
		/// the base constructor, which rejects a null or empty file name.
		/// </summary>
		internal abstract PrepareReportUnitExcelExportOptions CreateExcelExportOptions();

		internal abstract PrepareReportUnitRtfExportOptions CreateRtfExportOptions();

		internal abstract PrepareReportUnitPdfExportOptions CreatePdfExportOptions();

		internal abstract PrepareReportUnitXpsExportOptions CreateXpsExportOptions();

		internal abstract PrepareReportUnitTxtExportOptions CreateTxtExportOptions();

		internal abstract PrepareReportUnitBmpExportOptions CreateBmpExportOptions();

		internal abstract PrepareReportUnitEmfExportOptions CreateEmfExportOptions();

		internal abstract PrepareReportUnitGifExportOptions CreateGifExportOptions();

		internal abstract PrepareReportUnitHtmlExportOptions CreateHtmlExportOptions();

		internal abstract PrepareReportUnitJpegExportOptions CreateJpegExportOptions();

		internal abstract PrepareReportUnitMhtExportOptions CreateMhtExportOptions();

		internal abstract PrepareReportUnitOdsExportOptions CreateOdsExportOptions();

		internal abstract PrepareReportUnitOdtExportOptions CreateOdtExportOptions();

		internal abstract PrepareReportUnitPcxExportOptions CreatePcxExportOptions();

		internal abstract PrepareReportUnitPngExportOptions CreatePngExportOptions();

		internal abstract PrepareReportUnitPpt2007ExportOptions CreatePpt2007ExportOptions();

		internal abstract PrepareReportUnitTiffExportOptions CreateTiffExportOptions();

		internal abstract PrepareReportUnitWord2007ExportOptions CreateWord2007ExportOptions();

		internal abstract PrepareReportUnitExcel2007ExportOptions CreateExcel2007ExportOptions();

		/// <summary>
		/// Supplies the print settings, kept separate from the file export options.
		/// </summary>
		internal abstract PrepareReportPrintOptions CreateReportPrintOptions();

		/// <summary>
		/// Signature for a routine that takes one format's export options together with the shared
		/// preparation context.
		/// </summary>
		internal delegate void ExportFactory(PrepareReportUnitExportOptions exportOptions, PrepareReportBaseContext context);

		#endregion
	}

	#region Catalog Metadata

	/// <summary>
	/// Элемент каталога уровня модели, маркирующий класс унаследованный от <see cref="PrepareReportUnitExecutor"/>, как исполнитель. Исполнителя является классом, который непосредственно выполняет обработку примененного шаблона к переданным параметрам отчета.
	/// </summary>
	[UnitMarkerAttributeDefinition(
		groupNames: new[] { "PrepareReportUnitExecutors" },
		itemTypeNames: new[] { "PrepareReportUnitExecutor" }
		)]
	public sealed class PrepareReportUnitExecutorAttribute : UnitMarkerAttribute
	{
		#region Constants

		/// <summary>
		/// Название группы элементов уровня модели для регистрации исполнитей различных механизмов обработки шаблонов отчетов.
		/// </summary>
		public const string GroupName = "PrepareReportUnitExecutors";

		/// <summary>
		/// Название типа элемента уровня модели описывающего элемент исполнящий механизм обработки шаблонов отчетов.
		/// </summary>
		public const string ItemTypeName = "PrepareReportUnitExecutor";

		#endregion

		#region Ctor/Dtor

		// Rejects only a null or empty name here. Whether the name is made of Latin letters and
		// digits and starts with a letter is checked later, in MakeIndex, and reported as an error
		// on the indexed unit.
		public PrepareReportUnitExecutorAttribute(string providerName)
		{
			if (String.IsNullOrEmpty(providerName))
				throw new ArgumentException("Значение не может быть пустым.", nameof(providerName));

			this.providerName = providerName;
		}

		#endregion

		#region Implementation
		// Cached once so that every MakeIndex call tests assignability against the same base type.
		private static readonly Type PrepareReportUnitBaseType = typeof(PrepareReportUnitExecutor);

		// The checks run in order: base type first, then name format. The first failure adds an
		// error to the unit and returns, so that unit gets no UnitName and never reaches the
		// shared list. As a result, AfterMakeIndex only compares units that passed both checks.
		// BeforeMakeIndex must already have stored the list in the context.
		internal override void MakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log, UnitRecord unit)
		{
			if (!PrepareReportUnitBaseType.IsAssignableFrom(unit.UnitType))
			{
				unit.AddErrorMessage($"Тип не наследует от обязательного базового класса {PrepareReportUnitBaseType.FullName}");
				return;
			}

			// For example, "Pdf2" passes this check, while "2Pdf" or "Pdf-2" fail, and the
			// checker's message becomes the unit's error.
			if (!UnitNameChecker.LatinLettersDigitsStartsWithLetter(providerName, out string errorMessage))
			{
				unit.AddErrorMessage(errorMessage);
				return;
			}

			// The provider name given to the attribute becomes the unit's catalog name, which
			// searches by unit name then match against.
			unit.UnitName = providerName;

			// The same list instance collects entries from every marked type in one indexation
			// pass.
			List<KeyValuePair<string, Type>> providerTypes = context.GetValue<List<KeyValuePair<string, Type>>>();
			providerTypes.Add(new KeyValuePair<string, Type>(unit.UnitName, unit.UnitType));
		}

		// Must run before any MakeIndex call, because MakeIndex reads this list from the context
		// and adds to it.
		internal static void BeforeMakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log)
		{
			context.SetValue(new List<KeyValuePair<string, Type>>());
		}

		// Reports conflicts only after every type has been indexed, because a duplicate can only
		// be seen once all names are known.
		internal static void AfterMakeIndex(UnitMarkerAttributeIndexationContext context, IUnitIndexationLog log)
		{
			List<KeyValuePair<string, Type>> providerTypes = context.GetValue<List<KeyValuePair<string, Type>>>();

			var duplicates = new System.Text.StringBuilder();
			int errorStep = 1;
			// Grouping ignores case, so "PdfExec" and "pdfexec" fall in one group. Skip(1).Any()
			// keeps only groups with at least two entries.
			foreach (var duplicateGroup in providerTypes
				.GroupBy(p => p.Key, StringComparer.OrdinalIgnoreCase)
				.Where(g => g.Skip(1).Any())
				)
			{
				// Each conflict gets a running number starting at 1, followed by one indented line
				// per type with its assembly-qualified name. For example, two clashing names give
				// items "1." and "2.".
				duplicates.Append(Environment.NewLine);
				duplicates.Append(errorStep++);
				duplicates.Append(". Имя провайдера [");
				duplicates.Append(duplicateGroup.Key);
				duplicates.Append("] дублируется для следующих типов: ");
				duplicates.Append(Environment.NewLine);

				foreach (KeyValuePair<string, Type> t in duplicateGroup)
				{
					duplicates.Append("  - тип [");
					duplicates.Append(t.Value.AssemblyQualifiedName);
					duplicates.Append("];");
					duplicates.Append(Environment.NewLine);
				}
			}

			// The header is added in front only when at least one conflict was written. All
			// conflicts then go to the log as a single error message.
			if (duplicates.Length > 0)
			{
				duplicates.Insert(0, Environment.NewLine);
				duplicates.Insert(0, "Обнаружено дублирование провайдеров по имени: ");
				duplicates.Insert(0, Environment.NewLine);
				log.AddErrorMessage(duplicates.ToString());
			}
		}

		#endregion

		#region Serialized Data

		// Set only by the constructor, and read later by MakeIndex during indexation.
		private readonly string providerName;

		#endregion
	}

	#endregion

	#region Common Export Options

	/// <summary>
	/// Settings shared by every export format: whether the format is offered, whether it is
	/// switched on, the output file name, and a method handle used internally. Exported,
	/// ExportException and ErrorMessage have internal setters, so only this assembly fills in the
	/// result of an export.
	/// </summary>
	public class PrepareReportUnitExportOptions
	{
		private readonly bool isAvailable;

		private readonly RuntimeMethodHandle exportFactory;

		internal PrepareReportUnitExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
		{
			// The name is checked only here; the public FileName setter does not repeat the check.
			if (String.IsNullOrEmpty(fileName))
				throw new ArgumentException("Значение не может быть пустым.", nameof(fileName));

			FileName = fileName;

			this.isAvailable = isAvailable;
			this.exportFactory = exportFactory;
			// Enabled starts equal to IsAvailable, so an unavailable format begins switched off.
			// IsAvailable itself can never change, while Enabled can be set by callers.
			Enabled = isAvailable;
		}

		public bool IsAvailable => isAvailable;

		public bool Enabled { get; set; }

		public bool Exported { get; internal set; }

		public Exception ExportException { get; internal set; }

		public string ErrorMessage { get; internal set; }

		public string FileName { get; set; }

		/// <summary>
		/// Exposes the method handle passed in at construction, visible only inside the assembly.
		/// </summary>
		internal RuntimeMethodHandle ExportFactory => exportFactory;
	}

	#endregion

	#region Export Options

	/// <summary>
	/// RTF settings default to quality 1, resolution 100, table mode and no page headers or
	/// footers.
	/// </summary>
	public class PrepareReportUnitRtfExportOptions : PrepareReportUnitExportOptions
	{
		public float Quality = 1f;
		public int Resolution = 100;
		public bool UsePageHeadersAndFooters = false;
		public ReportRtfExportMode Mode = ReportRtfExportMode.Table;
		public string Pages = String.Empty;

		internal PrepareReportUnitRtfExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// PDF settings. CompressionMethod has no initializer, so it starts at the enum's zero value.
	/// Fonts are embedded, output is compressed and Unicode is used by default.
	/// </summary>
	public class PrepareReportUnitPdfExportOptions : PrepareReportUnitExportOptions
	{
		public ReportPdfImageCompressionMethod CompressionMethod;
		public bool AllowEditable = false;
		public ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;
		public float Quality = 1f;
		public int Resolution = 100;
		public bool EmbeddedFonts = true;
		public bool StandardPdfFonts = false;
		public bool Compressed = true;
		public bool UseUnicode = true;
		public bool ExportRtfTextAsImage = false;

		#region Delivery of PDF Files options -> Password Security

		/// <summary>
		/// Both passwords default to empty strings, with all user privileges and the 256-bit AES key
		/// length (revision 6).
		/// </summary>
		public string UserPassword = String.Empty;
		public string OwnerPassword = String.Empty;
		public ReportUserAccessPrivileges UserAccessPrivileges = ReportUserAccessPrivileges.All;
		public ReportPdfEncryptionKeyLength KeyLength = ReportPdfEncryptionKeyLength.Bit256_r6;

		#endregion

		#region Delivery of PDF Files options -> Digital Signature

		/// <summary>
		/// Signing is off by default. When it is on, the defaults take the certificate from the
		/// crypto UI rather than from the subject name or the machine store.
		/// </summary>
		public bool UseDigitalSignature = false;
		public bool GetCertificateFromCryptoUI = true;
		public string SubjectNameString = String.Empty;
		public bool UseLocalMachineCertificates = false;

		#endregion

		#region Delivery of PDF Files options -> Document properties

		/// <summary>
		/// Document property strings that start out empty.
		/// </summary>
		public string CreatorString = String.Empty;
		public string KeywordsString = String.Empty;

		#endregion

		public string Pages = String.Empty;

		internal PrepareReportUnitPdfExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// PCX options. Unlike GIF, JPEG and PNG, ImageFormat has no initializer here, so it starts at
	/// the enum's zero value.
	/// </summary>
	public class PrepareReportUnitPcxExportOptions : PrepareReportUnitExportOptions
	{
		public ReportImageFormat ImageFormat;
		public double Zoom = 1;
		public bool CutEdges = false;
		public ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitPcxExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// Raster settings shared in shape with JPEG and PNG: zoom 1, colour images, Floyd–Steinberg
	/// dithering and resolution 100.
	/// </summary>
	public class PrepareReportUnitGifExportOptions : PrepareReportUnitExportOptions
	{
		public double Zoom = 1;
		public bool CutEdges = false;
		public ReportImageFormat ImageFormat = ReportImageFormat.Color;
		public ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitGifExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// HTML settings. ImageFormat here is the System.Drawing format for embedded pictures (PNG),
	/// not the ReportImageFormat colour mode used by the raster exports.
	/// </summary>
	public class PrepareReportUnitHtmlExportOptions : PrepareReportUnitExportOptions
	{
		public double Zoom = 1;
		public System.Drawing.Imaging.ImageFormat ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
		public int Resolution = 100;
		public ReportHtmlExportMode ExportMode = ReportHtmlExportMode.Table;
		public ReportHtmlExportQuality ExportQuality = ReportHtmlExportQuality.High;
		public System.Text.Encoding Encoding = System.Text.Encoding.UTF8;
		public bool AddPageBreaks = false;
		/// <summary>
		/// BookmarksTreeWidth defaults to 150 and is used when bookmarks are exported, which is all
		/// of them by default.
		/// </summary>
		public int BookmarksTreeWidth = 150;
		public ReportHtmlExportBookmarksMode ExportBookmarksMode = ReportHtmlExportBookmarksMode.All;
		public bool UseStylesTable = true;
		public string Pages = String.Empty;

		internal PrepareReportUnitHtmlExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	public class PrepareReportUnitJpegExportOptions : PrepareReportUnitExportOptions
	{
		public double Zoom = 1;
		public bool CutEdges = false;
		public ReportImageFormat ImageFormat = ReportImageFormat.Color;
		public ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitJpegExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// MHT options carry exactly the same fields and defaults as the HTML options.
	/// </summary>
	public class PrepareReportUnitMhtExportOptions : PrepareReportUnitExportOptions
	{
		public double Zoom = 1;
		public System.Drawing.Imaging.ImageFormat ImageFormat = System.Drawing.Imaging.ImageFormat.Png;
		public int Resolution = 100;
		public ReportHtmlExportMode ExportMode = ReportHtmlExportMode.Table;
		public ReportHtmlExportQuality ExportQuality = ReportHtmlExportQuality.High;
		public System.Text.Encoding Encoding = System.Text.Encoding.UTF8;
		public bool AddPageBreaks = false;
		public int BookmarksTreeWidth = 150;
		public ReportHtmlExportBookmarksMode ExportBookmarksMode = ReportHtmlExportBookmarksMode.All;
		public bool UseStylesTable = true;
		public string Pages = String.Empty;

		internal PrepareReportUnitMhtExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// ODS, ODT and PPT2007 settings share the same three fields: quality 1, resolution 100 and
	/// Pages.
	/// </summary>
	public class PrepareReportUnitOdsExportOptions : PrepareReportUnitExportOptions
	{
		public float Quality = 1f;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitOdsExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	public class PrepareReportUnitOdtExportOptions : PrepareReportUnitExportOptions
	{
		public float Quality = 1f;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitOdtExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	public class PrepareReportUnitPngExportOptions : PrepareReportUnitExportOptions
	{
		public double Zoom = 1;
		public bool CutEdges = false;
		public ReportImageFormat ImageFormat = ReportImageFormat.Color;
		public ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitPngExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	public class PrepareReportUnitPpt2007ExportOptions : PrepareReportUnitExportOptions
	{
		public float Quality = 1f;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitPpt2007ExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// TIFF options. ImageFormat and MultipleFiles have no initializers, so they start at the
	/// enum's zero value and false.
	/// </summary>
	public class PrepareReportUnitTiffExportOptions : PrepareReportUnitExportOptions
	{
		public ReportImageFormat ImageFormat;
		public bool MultipleFiles;
		public double Zoom = 1;
		public bool CutEdges = false;
		public ReportMonochromeDitheringType DitheringType = ReportMonochromeDitheringType.FloydSteinberg;
		public int Resolution = 100;
		public string Pages = String.Empty;

		internal PrepareReportUnitTiffExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	/// <summary>
	/// Plain-text settings default to UTF-8 with a simple border. Blank lines are dropped, long
	/// lines are cut and a page feed code is written.
	/// </summary>
	public class PrepareReportUnitTxtExportOptions : PrepareReportUnitExportOptions
	{
		public System.Text.Encoding Encoding = System.Text.Encoding.UTF8;
		public bool DrawBorder = true;
		public ReportTxtBorderType BorderType = ReportTxtBorderType.Simple;
		public bool KillSpaceLines = true;
		public bool KillSpaceGraphLines = true;
		public bool PutFeedPageCode = true;
		public bool CutLongLines = true;
		/// <summary>
		/// Horizontal and vertical scale are set separately, and both start at 1.
		/// </summary>
		public float ZoomX = 1f;
		public float ZoomY = 1f;
		public string Pages = String.Empty;

		internal PrepareReportUnitTxtExportOptions(
			bool isAvailable,
			string fileName,
			RuntimeMethodHandle exportFactory
			)
			: base(isAvailable, fileName, exportFactory)
		{
		}
	}

	#endregion

	#endregion
}

#pragma warning restore 1591
