namespace LorreNor.Dal
{
	/// <summary>
	/// Общий (необобщенный) тип читателей результатов команд (<c>IDalReader&lt;TTypedRecord&gt;</c>).
	/// </summary>
	public interface IDalReaderBase
	{
	}
}
