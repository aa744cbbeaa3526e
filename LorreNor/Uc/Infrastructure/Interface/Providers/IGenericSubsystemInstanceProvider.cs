using LorreNor.GenericHost;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик общей подсистемы: сам создает корневой рабочий элемент и получает окружение подсистемы.
	/// </summary>
	internal interface IGenericSubsystemInstanceProvider : ISubsystemInstanceProvider
	{
		/// <summary>
		/// Создание корневого рабочего элемента подсистемы.
		/// </summary>
		SubsystemWorkItem CreateRootWorkItem();

		/// <summary>
		/// Завершение инициализации подсистемы в её окружении.
		/// </summary>
		/// <param name="subsystemWorkItem">Рабочий элемент подсистемы.</param>
		/// <param name="environment">Окружение подсистемы.</param>
		void Initialize(SubsystemWorkItem subsystemWorkItem, EnvironmentShell environment);
	}
}
