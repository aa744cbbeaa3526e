using System;
using System.Runtime.Serialization;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface
{
	/// <summary>
	/// Необработанная ошибка Клиента мультиподсистем.
	/// </summary>
	[Serializable]
	public class UcUnhandledException : Exception
	{
		/// <summary>
		/// Создает исключение с сообщением.
		/// </summary>
		public UcUnhandledException(string message) : base(message)
		{
		}

		/// <summary>
		/// Создает исключение с сообщением и внутренним исключением.
		/// </summary>
		public UcUnhandledException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Конструктор десериализации.
		/// </summary>
		protected UcUnhandledException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	/// <summary>
	/// Необработанная ошибка подсистемы.
	/// </summary>
	[Serializable]
	public class UcSubsystemUnhandledException : UcUnhandledException
	{
		/// <summary>
		/// Создает исключение подсистемы.
		/// </summary>
		/// <param name="subsystemInfo">Подсистема (может быть null).</param>
		/// <param name="eventName">Имя события, при котором возникла ошибка.</param>
		/// <param name="message">Сообщение.</param>
		/// <param name="innerException">Внутреннее исключение.</param>
		public UcSubsystemUnhandledException(SubsystemInstanceInfoContext subsystemInfo, string eventName, string message, Exception innerException)
			: base(message, innerException)
		{
			EventName = eventName;
			if (subsystemInfo != null)
			{
				SubsystemName = subsystemInfo.Name;
				SubsystemUfName = subsystemInfo.UfName;
			}
		}

		/// <summary>
		/// Конструктор десериализации.
		/// </summary>
		protected UcSubsystemUnhandledException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			EventName = info.GetString("EventName");
			SubsystemName = info.GetString("SubsystemName");
			SubsystemUfName = info.GetString("SubsystemUfName");
		}

		/// <summary>
		/// Имя события, при котором возникла ошибка.
		/// </summary>
		public string EventName { get; private set; }

		/// <summary>
		/// Имя подсистемы.
		/// </summary>
		public string SubsystemName { get; private set; }

		/// <summary>
		/// Наименование подсистемы для пользователя.
		/// </summary>
		public string SubsystemUfName { get; private set; }

		/// <inheritdoc/>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("EventName", EventName);
			info.AddValue("SubsystemName", SubsystemName);
			info.AddValue("SubsystemUfName", SubsystemUfName);
		}
	}

	/// <summary>
	/// Необработанная ошибка окна.
	/// </summary>
	[Serializable]
	public class UcWindowUnhandledException : UcUnhandledException
	{
		/// <summary>
		/// Создает исключение окна.
		/// </summary>
		/// <param name="windowId">Идентификатор окна (контекста представления).</param>
		/// <param name="workItemId">Идентификатор рабочего элемента окна.</param>
		/// <param name="windowTitle">Заголовок окна.</param>
		/// <param name="publicSubsystemId">Публичный идентификатор подсистемы.</param>
		/// <param name="workspaceName">Имя рабочей области.</param>
		/// <param name="eventName">Имя события, при котором возникла ошибка.</param>
		/// <param name="message">Сообщение.</param>
		public UcWindowUnhandledException(Guid windowId, string workItemId, string windowTitle, Guid publicSubsystemId,
			string workspaceName, string eventName, string message)
			: base(message)
		{
			WindowId = windowId;
			WorkItemId = workItemId;
			WindowTitle = windowTitle;
			PublicSubsystemId = publicSubsystemId;
			WorkspaceName = workspaceName;
			EventName = eventName;
		}

		/// <summary>
		/// Конструктор десериализации.
		/// </summary>
		protected UcWindowUnhandledException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			WindowId = (Guid)info.GetValue("WindowId", typeof(Guid));
			WorkItemId = info.GetString("WorkItemId");
			WindowTitle = info.GetString("WindowTitle");
			PublicSubsystemId = (Guid)info.GetValue("PublicSubsystemId", typeof(Guid));
			WorkspaceName = info.GetString("WorkspaceName");
			EventName = info.GetString("EventName");
		}

		/// <summary>
		/// Идентификатор окна.
		/// </summary>
		public Guid WindowId { get; private set; }

		/// <summary>
		/// Идентификатор рабочего элемента окна.
		/// </summary>
		public string WorkItemId { get; private set; }

		/// <summary>
		/// Заголовок окна.
		/// </summary>
		public string WindowTitle { get; private set; }

		/// <summary>
		/// Публичный идентификатор подсистемы.
		/// </summary>
		public Guid PublicSubsystemId { get; private set; }

		/// <summary>
		/// Имя рабочей области.
		/// </summary>
		public string WorkspaceName { get; private set; }

		/// <summary>
		/// Имя события, при котором возникла ошибка.
		/// </summary>
		public string EventName { get; private set; }

		/// <inheritdoc/>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("WindowId", WindowId);
			info.AddValue("WorkItemId", WorkItemId);
			info.AddValue("WindowTitle", WindowTitle);
			info.AddValue("PublicSubsystemId", PublicSubsystemId);
			info.AddValue("WorkspaceName", WorkspaceName);
			info.AddValue("EventName", EventName);
		}
	}
}
