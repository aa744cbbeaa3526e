using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Атрибут для объявления входного порта.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
	public class InPortAttribute : PortAttribute
	{
		/// <summary>
		/// Creates an new instance of <see cref="InPortAttribute"/>.
		/// </summary>
		/// <param name="name">Имя порта.</param>
		/// <param name="messageType">Тип сообщения.</param>
		/// <param name="id">Идентификатор порта.</param>
		/// <param name="activationPort">Является ли порт активирующим.</param>
		public InPortAttribute(string name, string messageType, string id, bool activationPort)
			: base(name, messageType, id)
		{
			// AllowMultiple and Inherited are both true, so a step class declares several input
			// ports and also reports those declared on its base classes.
			ActivationPort = activationPort;
		}

		/// <summary>
		/// Gets or sets признак является ли порт активирующим.
		/// </summary>
		public bool ActivationPort { get; set; }
	}

	/// <summary>
	/// Атрибут для объявления выходного порта.
	/// </summary>
	public class OutPortAttribute : PortAttribute
	{
		/// <summary>
		/// Creates an new instance of <see cref="OutPortAttribute"/>.
		/// </summary>
		/// <param name="name">Имя порта.</param>
		/// <param name="messageType">Тип сообщения.</param>
		/// <param name="id">Идентификатор порта.</param>
		public OutPortAttribute(string name, string messageType, string id)
			: base(name, messageType, id)
		{
		}
	}

	/// <summary>
	/// Атрибут для объявления входного или выходного порта.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class PortAttribute : Attribute
	{
		/// <summary>
		/// Creates an new instance of <see cref="PortAttribute"/>.
		/// </summary>
		/// <param name="name">Имя порта.</param>
		/// <param name="messageType">Тип сообщения.</param>
		/// <param name="id">Идентификатор порта.</param>
		public PortAttribute(string name, string messageType, string id)
		{
			// OutPortAttribute declares no usage of its own and takes this one: classes only,
			// multiple allowed, inherited by derived classes. The values are stored as given, and
			// the id string is not parsed here.
			Id = id;
			MessageType = messageType;
			Name = name;
		}

		/// <summary>
		/// Gets or sets имя порта.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets тип сообщения.
		/// </summary>
		public string MessageType { get; set; }

		/// <summary>
		/// Gets or sets идентификатор порта.
		/// </summary>
		public string Id { get; set; }
	}
}
