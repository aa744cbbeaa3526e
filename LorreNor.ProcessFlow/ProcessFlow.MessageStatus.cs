namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Состояние доставки сообщения. Значения не названы вызывающим кодом.
	/// </summary>
	public enum MessageStatus
	{
	}
}
