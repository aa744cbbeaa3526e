using System;
using System.Collections.Generic;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает порт.
	/// </summary>
	[Serializable]
	public class PortMetadata : ICloneable
	{
		#region Поля

		/// <summary>
		/// Привязки порта.
		/// </summary>
		[NonSerialized]
		private IList<PortBinding> bindings;

		/// <summary>
		/// Адрес порта.
		/// </summary>
		[NonSerialized]
		private Uri portAddress;

		#endregion // Поля

		#region Свойства

		/// <summary>
		/// Gets or sets привязки порта.
		/// </summary>
		internal IList<PortBinding> Bindings
		{
			// Bindings and the port address are not serialized, so both are null after
			// deserialization until they are set again.
			get { return this.bindings; }
			set { this.bindings = value; }
		}

		/// <summary>
		/// Gets or sets идентификатор порта.
		/// </summary>
		public Guid PortId
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets признак нулевого порта.
		/// </summary>
		public bool IsNullPort
		{
			// A port with an empty binding list counts as a null port. A null Bindings, as after
			// deserialization, throws NullReferenceException here.
			get { return this.Bindings.Count == 0; }
		}

		/// <summary>
		/// Gets or sets имя порта.
		/// </summary>
		public string PortName
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets адрес порта.
		/// </summary>
		public Uri PortAddress
		{
			get { return this.portAddress; }
			protected internal set { this.portAddress = value; }
		}

		/// <summary>
		/// Gets or sets тип сообщения.
		/// </summary>
		public string MessageType
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets or sets идентификатор корреляции.
		/// </summary>
		public Guid CorrelationId
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets or sets признак является ли порт активирующим.
		/// </summary>
		public bool ActivationPort
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets or sets идентификатор перехода связанного с портом.
		/// </summary>
		public Guid ConnectionId
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets or sets модель поведения порта в рамках рецепта осуществляющего сковозное управление в рамках транзакции
		/// (временное название с точки зрения отличимости с <see cref="PortDirection"/>).
		/// </summary>
		public PortBehavior MessageBehavior
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets or sets направление порта в рамках рецепта осуществляющего сковозное управление в рамках транзакции.
		/// </summary>
		public PortDirection PortDirection
		{
			get;
			protected internal set;
		}

		/// <summary>
		/// Gets or sets режим порта(привязки).
		/// </summary>
		public PortMode PortMode
		{
			get;
			protected internal set;
		}

		#endregion // Свойства

		#region Операции

		/// <summary>
		/// Clone port.
		/// </summary>
		/// <returns>Port metadata.</returns>
		public PortMetadata Clone()
		{
			// This is a shallow copy, so the copy shares the same Bindings list. Adding or
			// removing a binding on one shows in the other.
			return (PortMetadata)this.MemberwiseClone();
		}

		#endregion // Операции

		#region ICloneable

		/// <summary>
		/// Clone port.
		/// </summary>
		/// <returns>Port metadata.</returns>
		object ICloneable.Clone()
		{
			// The interface call goes to the public Clone, so both paths return the same kind of
			// copy.
			return this.Clone();
		}

		#endregion // ICloneable
	}
}
