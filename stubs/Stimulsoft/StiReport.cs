// Stands in for the Stimulsoft Reports members the WPF report viewer (LorreNor.ReportGenerator) uses, which no package registry
// serves: Stimulsoft.Report.StiReport (LoadDocument from a stream, Dispose), StiOptions (localization, appearance
// and engine switches) and Stimulsoft.Base.Localization.StiLocalization.BlockLocalizationLoading. A document and a
// localization file are read whole; nothing renders or shows them.
using System;
using System.IO;
using System.Xml.Linq;

namespace Stimulsoft.Base.Localization
{
	/// <summary>Localization switches.</summary>
	public static class StiLocalization
	{
		/// <summary>When true, localization files are not loaded.</summary>
		public static bool BlockLocalizationLoading { get; set; }

		internal static void Load(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			if (BlockLocalizationLoading)
				return;
			XDocument.Load(stream);
		}
	}
}

namespace Stimulsoft.Report
{
	/// <summary>A report; here it only reads the loaded (rendered) document.</summary>
	public class StiReport : IDisposable
	{
		private bool disposed;

		/// <summary>Reads a rendered document from the stream.</summary>
		public StiReport LoadDocument(Stream stream)
		{
			if (this.disposed)
				throw new ObjectDisposedException(nameof(StiReport));
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			stream.CopyTo(Stream.Null);
			return this;
		}

		public void Dispose()
		{
			this.disposed = true;
		}
	}

	/// <summary>Global report options.</summary>
	public static class StiOptions
	{
		public static class Localization
		{
			/// <summary>Loads a localization file (XML: categories of keys).</summary>
			public static void Load(Stream stream)
			{
				Stimulsoft.Base.Localization.StiLocalization.Load(stream);
			}
		}

		public static class Appearance
		{
			public static bool ShowTooltipsHelp { get; set; } = true;
			public static bool ShowFormsHelp { get; set; } = true;
			public static bool ShowFormsHints { get; set; } = true;
		}

		public static class Engine
		{
			public static bool ForceLoadExtendedRichTextLibrary { get; set; }
		}
	}
}
