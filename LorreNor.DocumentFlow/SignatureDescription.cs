/*
 * Describes one signature file: its name, MIME type, format, kind, raw bytes and hash. The
 * constructor stores each argument unchecked, and it keeps the caller's byte array reference
 * rather than a copy.
 */
using System;

namespace LorreNor.DocumentFlow
{
	[Serializable]
	public sealed class SignatureDescription
	{
		public SignatureDescription(string fileName, string mimeType, string formatType, string signatureKind, byte[] content, string hash)
		{
			FileName = fileName;
			MimeType = mimeType;
			FormatType = formatType;
			SignatureKind = signatureKind;
			Content = content;
			Hash = hash;
		}

		public string FileName { get; }

		public string MimeType { get; }

		public string FormatType { get; }

		public string SignatureKind { get; }

		public byte[] Content { get; }

		public string Hash { get; }
	}
}
