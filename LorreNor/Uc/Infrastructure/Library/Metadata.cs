namespace LorreNor.Uc.Infrastructure.Library
{
	/// <summary>
	/// Причины запросов к хосту (<see cref="LorreNor.GenericHost.HostingRequest.Reason"/>), по которым оболочка выбирает
	/// сообщение пользователю о завершении работы.
	/// </summary>
	internal static class Metadata
	{
		/// <summary>
		/// Изменилась конфигурация приложения.
		/// </summary>
		public const string ConfigurationChangedReason = "ConfigurationChanged";

		/// <summary>
		/// Вышла новая версия приложения.
		/// </summary>
		public const string VersionChangedReason = "VersionChanged";

		/// <summary>
		/// Версия приложения недопустима.
		/// </summary>
		public const string InvalidVersionReason = "InvalidVersion";

		/// <summary>
		/// Утерян маркер единого входа.
		/// </summary>
		public const string SsoTokenLostReason = "SsoTokenLost";
	}
}
