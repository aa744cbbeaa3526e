using System;
using System.Collections.Generic;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Информация по окну ПС.
	/// </summary>
	/// <seealso cref="IUcWindowInfo"/>
	internal interface IWindowInfo
	{
		/// <summary>
		/// Глобальный идентификатор окна.
		/// </summary>
		Guid Id { get; }

		/// <summary>
		/// Идентификатор OTI Panes.
		/// </summary>
		string PaneId { get; }

		/// <summary>
		/// Время последнего обращения к окну.
		/// </summary>
		DateTime LoadTime { get; }

		/// <summary>
		/// Клиентский контекст ветви окон.
		/// </summary>
		PresentationContext Context { get; }

		/// <summary>
		/// Расширенная информация по окну клиента мультиподсистем.
		/// </summary>
		UcWindowInfo UcWindowInfo { get; }

		/// <summary>
		/// Внедрение панели OTI.
		/// </summary>
		/// <param name="paneId">Идентфикатор панели.</param>
		/// <param name="pane">Объект панели.</param>
		void AttachPane(string paneId, object pane);

		/// <summary>
		/// Присоединение панели окна.
		/// </summary>
		/// <param name="paneId">Идентфикатор панели.</param>
		/// <param name="pane">Объект панели.</param>
		void CheckPane(string paneId, object pane);

		/// <summary>
		/// Получение панели окна.
		/// </summary>
		/// <typeparam name="TPane">Тип панели.</typeparam>
		TPane GetPane<TPane>() where TPane: class;

		/// <summary>
		/// Название окна, в соответствии с контекстом отображения.
		/// </summary>
		string WindowTitle { get; }

		/// <summary>
		/// Информация по подсистеме владельца окна.
		/// </summary>
		SubsystemInstanceInfoContext SubsystemInfo { get; }

		/// <summary>
		/// Признак возможности навигации.
		/// </summary>
		bool CanNavigate { get; }

		/// <summary>
		/// Проверка признака того, что окно может быть безопасно закрыто.
		/// </summary>
		bool CanClose(out string message);

		/// <summary>
		/// Свойство, указывающее, является ли окно активным.
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// Структуры описания дочерних окон.
		/// </summary>
		IList<IWindowInfo> Nodes { get; }

		/// <summary>
		/// Политики окна.
		/// </summary>
		IPolicyContainer WindowPolicy { get; }

		/// <summary>
		/// Окно находится в состоянии закрытия.
		/// </summary>
		bool IsDisposed { get; }
	}
}
