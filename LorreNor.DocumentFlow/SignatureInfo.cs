/*
 * Carries the results of parsing a signature: the certificates found and the messages produced
 * along the way, each tagged with a trace level. The SignatureInfo and SignatureCertificate
 * constructors turn null arrays into empty ones, so callers can iterate without null checks.
 * Certificate attributes, unlike the other two types, can be changed after construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LorreNor.Shared;

namespace LorreNor.DocumentFlow
{
	[Serializable]
	public sealed class SignatureInfo
	{
		public SignatureInfo(SignatureCertificate[] certificates, KeyValuePair<TraceEventType, string>[] parseMessages)
		{
			Certificates = certificates ?? ArrayHelpers<SignatureCertificate>.Empty;
			// An empty array stands in for null here, the same as for certificates.
			ParseMessages = parseMessages ?? new KeyValuePair<TraceEventType, string>[0];
		}

		public SignatureCertificate[] Certificates { get; }

		public KeyValuePair<TraceEventType, string>[] ParseMessages { get; }
	}

	[Serializable]
	public sealed class SignatureCertificate
	{
		public SignatureCertificate(string name, CertificateAttribute[] attributes)
		{
			Name = name;
			Attributes = attributes ?? ArrayHelpers<CertificateAttribute>.Empty;
		}

		public string Name { get; }

		public CertificateAttribute[] Attributes { get; }
	}

	[Serializable]
	public sealed class CertificateAttribute
	{
		public CertificateAttribute(string name, string value, string displayName, string description)
		{
			Name = name;
			Value = value;
			DisplayName = displayName;
			Description = description;
		}

		public string DisplayName { get; set; }

		public string Description { get; set; }

		public string Value { get; set; }

		public string Name { get; set; }
	}
}
