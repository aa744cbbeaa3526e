using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI.Collections;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Group of windows that share one synchronisation object. Add raises the OnWindowAdding
	/// pre-processing event for each window, so errors can be handled before the window is called.
	/// TryAdd reports such an error through errorInfo instead of throwing.
	/// </summary>
	internal interface IWindowGroupService
	{
		/// <summary>
		/// Синхронизация действий с объектами управления окнами.
		/// </summary>
		object SynchronisationObject
		{
			// Lock for actions on the window management objects.
			get;
		}

		/// <summary>
		/// Добавление структуры описания окна в группу окон.
		/// На каждое окно вызывается препроцессинг-событие OnWindowAdding,
		/// которое позволяет обработать исключения до вызова окна.
		/// </summary>
		/// <param name="window">Структура описания окна в дереве окон.</param>
		void Add(IUcWindowInfo window);

		/// <summary>
		/// Регистрация окна через попытку с получением исключений.
		/// </summary>
		/// <param name="window">Структура описания окна в дереве окон.</param>
		/// <param name="errorInfo">Сведения об ошибке.</param>
		bool TryAdd(IUcWindowInfo window, out Exception errorInfo);

		/// <summary>
		/// Структуры описания окон, входящих в группу окон.
		/// </summary>
		IList<IUcWindowInfo> Windows
		{
			// Window descriptions currently in the group.
			get;
		}

		/// <summary>
		/// Признак того, что разрешено открытие окон.
		/// </summary>
		bool AllowCreateWindow
		{
			// False after DenyCreateWindow and true again after SetAllowCreateWindow.
			get;
		}

		/// <summary>
		/// Установка признака того, что запрет на создание окон снят.
		/// </summary>
		void SetAllowCreateWindow();

		/// <summary>
		/// Установка признака того, что проинициализирован запрет на создание окон.
		/// </summary>
		/// <param name="message">Сообщение об ошибке.</param>
		void DenyCreateWindow(string message);

		/// <summary>
		/// Закрытие всех окон в группе.
		/// </summary>
		/// <param name="mode">Контекст закрытия.</param>
		/// <param name="reason">Причина закрытия окна.</param>
		/// <param name="originator">Инициатор закрытия.</param>
		/// <param name="advancedReason">Расширенный комментарий о причине закрытия окна.</param>
		/// <param name="advancedOriginator">Расширенный комментарий об инициаторе закрытия.</param>
		/// <param name="closeMessage">Текст уведомления о закрытии окон.</param>
		void RequestCloseAll(
			WindowCloseMode mode,
			WindowCloseReason reason,
			WindowCloseOriginator originator,
			string advancedReason,
			string advancedOriginator,
			string closeMessage);

		/// <summary>
		///Ожидание закрытия всех окон в группе.
		/// </summary>
		/// <param name="milliseconds">Период для ожидания завершения закрытия групп окон.</param>
		bool WaitCloseAll(int milliseconds);
	}
}
