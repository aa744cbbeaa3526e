namespace LorreNor.CorLib.Uc
{
	/// <summary>
	/// Режим печати.
	/// </summary>
	public enum ContentPrintMode
	{
		/// <summary>
		/// Печать запрещена.
		/// </summary>
		None,
		/// <summary>
		/// Режим печати.
		/// </summary>
		Print
	}
}
