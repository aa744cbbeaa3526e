/*
 * Plain serializable record of a scanned paper document: scan date, document token and context,
 * document kind codes and name, and sheet count.
 */
using System;
using LorreNor.DocumentFlow;

namespace Lorrara.Tdf.Pdf;

[Serializable]
public class TdfPaperScanningResult
{
	public DateTime ScanDate { get; set; }

	public DocumentToken DocumentToken { get; set; }

	public string Context { get; set; }

	public string DocDirectoryName { get; set; }

	public string DocKindCode { get; set; }

	public string DocumentName { get; set; }

	public string Knd { get; set; }

	public int SheetCount { get; set; }
}
