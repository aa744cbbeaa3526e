using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Фабрика регистрации службы управления группами окон.
	/// </summary>
	internal interface IWindowGroupServiceFactory
	{
		/// <summary>
		/// Регистрация службы управления группами окон.
		/// </summary>
		/// <param name="destinationServiceCollection">Хранилище зарегистрированных служб.</param>
		/// <remarks>Организована регистрация участием фабрики через тот же рабочий элемент. Фабрика должна быть собрана Ioc-контейнером из Cab.</remarks>
		IWindowGroupService RegisterWindowGroupService(ServiceCollection destinationServiceCollection);
	}
}
