namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Маркер UI-юнита отчета: такой тип обязан реализовать класс, помеченный <see cref="ReportUiUnitAttribute"/>.
	/// </summary>
	public interface IReportUiUnit
	{
	}
}
