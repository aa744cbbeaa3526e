using System;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Providers
{
	/// <summary>
	/// Поставщик экземпляра подсистемы, размещаемой в Клиенте мультиподсистем.
	/// </summary>
	internal interface ISubsystemInstanceProvider
	{
		/// <summary>
		/// Информация по экземпляру подсистемы.
		/// </summary>
		SubsystemInstanceInfoContext InstanceInfo { get; }

		/// <summary>
		/// Тип корневого рабочего элемента подсистемы.
		/// </summary>
		Type RootWorkItemType { get; }

		/// <summary>
		/// Инициализация подсистемы в её рабочем элементе.
		/// </summary>
		/// <param name="pSubsystemWorkItem">Рабочий элемент подсистемы.</param>
		void Initialize(WorkItem pSubsystemWorkItem);

		/// <summary>
		/// Подключение пользователя к подсистеме.
		/// </summary>
		bool TryConnect(IDataContext loginContext, out IDataContext connectionContext);

		/// <summary>
		/// Отключение пользователя от подсистемы.
		/// </summary>
		void Disconnect(IDataContext connectionContext);

		/// <summary>
		/// Признак подключения к подсистеме.
		/// </summary>
		bool IsConnected { get; }

		/// <summary>
		/// Информация о пользователе подсистемы.
		/// </summary>
		SubsystemUserInfoContext GetUserInfo(IDataContext connectionContext);

		/// <summary>
		/// Поставщик узлов навигации подсистемы.
		/// </summary>
		ISubsystemNavigationNodesProvider TaskTreeProvider { get; }

		/// <summary>
		/// Получение дополнительного поставщика подсистемы.
		/// </summary>
		bool TryGetSubsystemProvider<TProvider>(out TProvider provider) where TProvider : class;
	}
}
