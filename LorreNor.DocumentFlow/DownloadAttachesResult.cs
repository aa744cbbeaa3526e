using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Представляет результат загрузки документов.
	/// </summary>
	public class DownloadAttachesResult
	{
		/// <summary>
		/// Получает значение выборки, в которой произошла загрузка результатов.
		/// </summary>
		public readonly SelectAttachesScope SelectAttachesScope;



		/// <summary>
		/// Получает значение флага, указывающего на успешность загрузки всех документов из выборки.
		/// </summary>
		public readonly bool Success;

		/// <summary>
		/// Получает исключение, вызванное при загрузке документов, или пустую ссылку, если загрузка успешна.
		/// </summary>
		public readonly Exception Exception;

		internal DownloadAttachesResult(SelectAttachesScope selectAttachesScope, AttachToken[] attachTokens, Exception exception)
		{
			SelectAttachesScope = selectAttachesScope;
			// Success comes from the scope's own check of the given tokens, not from whether an
			// exception was passed, so Success and Exception are set independently.
			Success = selectAttachesScope.CheckDownloadStatuses(attachTokens);
			Exception = exception;
		}
	}
}
