using System;
using System.Globalization;
using System.Runtime.Serialization;
using LorreNor.Properties;

namespace LorreNor.Shared
{
	/// <summary>
	/// Перехват операций по совершению операций по обработке события 'DataContext: ContentChanged' 
	/// </summary>
	[Serializable]
	public class HandlerOverrideStrategyException : InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="HandlerOverrideStrategyException"/> class.
		/// </summary>
		/// <param name="strategyType">Type of the strategy.</param>
		/// <param name="eventName">Name of the event.</param>
		public HandlerOverrideStrategyException(Type strategyType, string eventName)
			: base(CreateMessage(strategyType.FullName, eventName))
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="HandlerOverrideStrategyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public HandlerOverrideStrategyException(string message)
			: base(message)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="HandlerOverrideStrategyException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public HandlerOverrideStrategyException(string message, Exception innerException)
			: base(message, innerException) { }
		/// <summary>
		/// Initializes a new instance of the <see cref="HandlerOverrideStrategyException"/> class.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="info"/> is null.
		/// </exception>
		protected HandlerOverrideStrategyException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// The message is formatted with the current culture from a resource template, with the
		/// strategy type name as argument 0 and the event name as argument 1.
		/// </summary>
		static string CreateMessage(string strategyTypeName, string eventName)
		{
			return string.Format(CultureInfo.CurrentCulture, Resources.EventHandlerOverrideStrategy, strategyTypeName, eventName);
		}
	}

	/// <summary>
	/// Запрашиваемая не существующая коллекция поставщиков
	/// </summary>
	[Serializable]
	public class ProviderCollectionDoesNotExistException : InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ProviderCollectionDoesNotExistException"/> class.
		/// </summary>
		public ProviderCollectionDoesNotExistException()
		{
		}
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ProviderCollectionDoesNotExistException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public ProviderCollectionDoesNotExistException(string message)
			: base(message)
		{
		}
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ProviderCollectionDoesNotExistException"/> class.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="arg">The arg.</param>
		public ProviderCollectionDoesNotExistException(string format, object arg)
			: base(string.Format(format, arg))
		{
		}
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ProviderCollectionDoesNotExistException"/> class.
		/// </summary>
		/// <param name="format">The format.</param>
		/// <param name="args">The args.</param>
		public ProviderCollectionDoesNotExistException(string format, params object[] args)
			: base(string.Format(format, args))
		{
		}
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ProviderCollectionDoesNotExistException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public ProviderCollectionDoesNotExistException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="ProviderCollectionDoesNotExistException"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		/// <exception cref="ArgumentNullException">
		/// If <paramref name="info"/> is null.
		/// </exception>
		protected ProviderCollectionDoesNotExistException(SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
		}
	}
}
