/*
 * Failed annulment result that also carries the caught exception. Success still depends only on
 * the message, so an empty message with an exception counts as success.
 */
using System;

namespace Lorrara.Tdf.Pdf;

[Serializable]
public sealed class TdfPaperAnnulmentExceptionResult : TdfPaperAnnulmentResult
{
	/// <summary>
	/// The empty message makes this instance report IsSuccess as true.
	/// </summary>
	public TdfPaperAnnulmentExceptionResult()
		: base(string.Empty)
	{
	}

	public TdfPaperAnnulmentExceptionResult(string errorMessage, Exception exception)
		: base(errorMessage)
	{
		Exception = exception;
	}

	public Exception Exception { get; }
}
