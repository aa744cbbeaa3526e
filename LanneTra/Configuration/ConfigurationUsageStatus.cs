namespace LanneTra.Configuration
{
	/// <summary>
	/// statuss konfigurācijas lietojuma līmenī sniegts šī eniuma veidā. 
	/// </summary>
	internal enum ConfigurationUsageStatus
	{
		/// <summary>
		/// norāda, ka konfigurācija ir aktuāla
		/// </summary>
		Actual = 0, 
		/// <summary>
		/// atgriežot šo statusu, vērtība, kādu ģenerē objekts, balstās uz <see cref="ConfigurationEngine"/> vēsturiskā apjoma informācijas. 
		/// </summary>
		History = 1, 
	}
}
