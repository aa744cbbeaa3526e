namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Базовый класс для отчетов
	/// </summary>
	public abstract class ReportUnit : IReportUiUnit
	{
		/// <exclude />
		protected ReportUnit()
		{
		}
	}
}
