using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик деревьев навигации панели задач: показывает деревья по запросу сервиса
	/// навигации и отменяет свою регистрацию.
	/// </summary>
	internal interface INavigationTreeProvider : INavigationTreeService
	{
		/// <summary>
		/// Отмена регистрации поставщика.
		/// </summary>
		void UnRegister();
	}
}
