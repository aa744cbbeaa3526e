// Stands in for the Stimulsoft Reports members the WPF report viewer (part 009) uses, which no package registry
// serves: Stimulsoft.Report.StiReport (LoadDocument from a stream, Dispose), StiOptions (localization, appearance
// and engine switches) and Stimulsoft.Base.Localization.StiLocalization.BlockLocalizationLoading. A document is
// read whole and kept as its bytes (an XML document is parsed as well); nothing renders it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Stimulsoft.Base.Localization
{
	/// <summary>Localization switches.</summary>
	public static class StiLocalization
	{
		/// <summary>When true, localization files are not loaded.</summary>
		public static bool BlockLocalizationLoading { get; set; }

		private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>(StringComparer.Ordinal);

		/// <summary>Text of a key of a category, or null when not loaded.</summary>
		public static string Get(string category, string key)
		{
			lock (Texts)
				return Texts.TryGetValue(category + "." + key, out string text) ? text : null;
		}

		internal static void Load(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			if (BlockLocalizationLoading)
				return;
			XDocument document = XDocument.Load(stream);
			lock (Texts)
			{
				foreach (XElement category in document.Root.Elements())
					foreach (XElement key in category.Elements())
						Texts[category.Name.LocalName + "." + key.Name.LocalName] = key.Value;
			}
		}
	}
}

namespace Stimulsoft.Report
{
	/// <summary>A report; here it holds the loaded (rendered) document.</summary>
	public class StiReport : IDisposable
	{
		private byte[] document;
		private XDocument documentXml;
		private bool disposed;

		/// <summary>Bytes of the loaded document, or null.</summary>
		public byte[] DocumentBytes => this.document;

		/// <summary>The loaded document when it is XML, or null.</summary>
		public XDocument DocumentXml => this.documentXml;

		/// <summary>Reads a rendered document from the stream.</summary>
		public StiReport LoadDocument(Stream stream)
		{
			if (this.disposed)
				throw new ObjectDisposedException(nameof(StiReport));
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));
			using (var buffer = new MemoryStream())
			{
				stream.CopyTo(buffer);
				this.document = buffer.ToArray();
			}
			this.documentXml = null;
			if (this.document.Length > 0 && (this.document[0] == '<' || (this.document.Length > 3 && this.document[0] == 0xEF && this.document[3] == '<')))
			{
				try
				{
					using (var reader = new MemoryStream(this.document))
						this.documentXml = XDocument.Load(reader);
				}
				catch (XmlException)
				{
					this.documentXml = null;
				}
			}
			return this;
		}

		public void Dispose()
		{
			this.disposed = true;
			this.document = null;
			this.documentXml = null;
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
