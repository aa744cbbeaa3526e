/*
 * Plain serializable input for annulling a paper document: the document token and context, the
 * acting user's identifiers and tax authority code, and a block timeout.
 */
using System;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf;

[Serializable]
public class TdfPaperAnnulmentParams
{
	public DocumentToken DocumentToken { get; set; }

	public string Context { get; set; }

	public decimal UserId { get; set; }

	public string UserPrincipalName { get; set; }

	public string UserName { get; set; }

	public string UserTaxAuthorityCode { get; set; }

	public TimeSpan BlockTimeout { get; set; }
}
