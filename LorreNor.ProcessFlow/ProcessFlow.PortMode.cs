namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Режим порта (привязки). Значения не названы вызывающим кодом.
	/// </summary>
	public enum PortMode
	{
	}
}
