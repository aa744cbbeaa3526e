using System;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Атрибут для регистрации слушателей событий
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
	[Obsolete(@"Данный атрибут устарел. Используйте атрибут:  RegisterCommandAttribute. Для регистрации команд.", error: false)]
	public sealed class RegisterPublishersAttribute : Attribute
	{
		/// <summary>
		/// Создает объект
		/// </summary>
		/// <param name="commands">Команды</param>
		/// <param name="publisherType">Тип слушателя</param>
		public RegisterPublishersAttribute(string[] commands, CommandNodeHandlerPublisherType publisherType)
		{
			PublisherType = publisherType;
			// A null command list becomes an empty array, so readers can enumerate Commands
			// without a null check.
			Commands = commands ?? new string[0];
		}

		/// <summary>
		/// Имя метода для слушателя
		/// </summary>
		public string HandlerName { get; set; }

		/// <summary>
		/// Обрабатываемые команды
		/// </summary>
		public string[] Commands { get; private set; }

		/// <summary>
		/// Тип слушателя
		/// </summary>
		public CommandNodeHandlerPublisherType PublisherType { get; private set; }
	}
}
