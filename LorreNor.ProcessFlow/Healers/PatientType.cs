namespace LorreNor.ProcessFlow.Healers
{
	/// <summary>
	/// Тип process-flow экземпляра, для которого запускается healer: рабочий процесс или операция.
	/// </summary>
	public enum PatientType
	{
		WorkProcess,
		Operation,
	}
}
