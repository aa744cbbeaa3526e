namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик деревьев навигации панели задач.
	/// </summary>
	internal interface INavigationTreeProvider
	{
		/// <summary>
		/// Отмена регистрации поставщика.
		/// </summary>
		void UnRegister();
	}
}
