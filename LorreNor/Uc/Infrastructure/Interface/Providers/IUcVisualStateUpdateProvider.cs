namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик обновления визуального состояния Клиента мультиподсистем.
	/// </summary>
	public interface IUcVisualStateUpdateProvider
	{
		/// <summary>
		/// Приоритет поставщика.
		/// </summary>
		int Priority { get; }

		/// <summary>
		/// Обновление визуального состояния.
		/// </summary>
		/// <param name="info">Информация для обновления.</param>
		void Refresh(UcVisualStateRefreshInfo info);
	}
}
