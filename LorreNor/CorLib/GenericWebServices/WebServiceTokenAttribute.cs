using System;
using System.Linq;

using LorreNor.Catalog;

namespace CorLib.GenericWebServices
{
	/// <summary>
	/// Marks a token class with its descriptor name and version; not inherited, so each token class
	/// must carry its own.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class WebServiceTokenAttribute : LogicalCatalogTypeAttribute
	{
		/// <summary>
		/// Name limit is 10 characters; version limit is 15.
		/// </summary>
		private const int MaxNameLength = 10;
		private const int MaxVersionLength = 15;

		public WebServiceTokenAttribute(string name, string version)
		{
			this.Name = name;
			this.Version = version;
		}

		/// <summary>
		/// Returns null when the type has no such attribute; contentType must not be null.
		/// </summary>
		public static WebServiceTokenAttribute GetByType(Type contentType)
		{
			WebServiceTokenAttribute info =
				 contentType.GetCustomAttributes(typeof(WebServiceTokenAttribute), false)
					  .OfType<WebServiceTokenAttribute>()
					  .FirstOrDefault();

			return info;
		}

		/// <summary>
		/// Выполнить проверку значения имени описателя обобщенных веб-сервисов, вернув признак их соответствия требованиям,
		/// а также причину нарушения требований в случае наличия ошибки.
		/// </summary>
		/// <param name="message">Причина ошибки или <see langword="null" /> в случае её отсутствия (успешной проверки).</param>
		/// <param name="name">Проверяемое имя описателя обобщенных веб-сервисов</param>
		/// <returns>Признак соответствия заданного значения требованиям к имени описателя обобщенных веб-сервисов</returns>
		public static bool CheckWebServiceTokenName(string name, out string message)
		{
			string generalMessage =
				 "Имя описателя обобщенных веб-сервисов должно быть непустым, длиной до " + MaxNameLength.ToString() + " символов и состоять из латинских букв и цифр и начинаться с заглавной латинской буквы.";

			if (name == null)
			{
				message = "Не задано имя описателя обобщенных веб-сервисов. " + generalMessage;
				return false;
			}

			int length = name.Length;

			if (length < 1)
			{
				message = "Задано пустое имя описателя обобщенных веб-сервисов. " + generalMessage;
				return false;
			}

			if (length > WebServiceTokenAttribute.MaxNameLength)
			{
				message = "Задано слишком длинное имя описателя обобщенных веб-сервисов. " + generalMessage;
				return false;
			}

			char ch = name[0];
			// First character must be an ASCII capital A–Z; letters outside ASCII fail this range
			// test.
			if ('A' > ch || 'Z' < ch)
			{
				message =
					 "Задано некорректное значение имени описателя обобщенных веб-сервисов [" +
					 name +
					 "]: заданное значение начинается с символа '" +
					 ch +
					 "', не являющегося заглавной латинской буквой. " + generalMessage;

				return false;
			}

			for (int i = 1; i < length; i++)
			{
				ch = name[i];
				// Char.IsDigit also accepts non-ASCII Unicode decimal digits, so the rest of the
				// name is not limited to ASCII digits, while letters are. Example: "Ab1" passes,
				// "1Ab" and "A_b" fail.
				if (!(('a' <= ch && ch <= 'z') || ('A' <= ch && ch <= 'Z') || Char.IsDigit(ch)))
				{
					message =
						 "Задано некорректное значение имени описателя обобщенных веб-сервисов [" +
						 name +
						 "]: заданное значение содержит символ '" +
						 ch +
						 "' в позиции [" +
						 i +
						 "], не являющийся латинской буквой или цифрой. " + generalMessage;

					return false;
				}
			}

			message = null;
			return true;
		}

		/// <summary>
		/// Выполнить проверку значения имени описателя обобщенных веб-сервисов, вернув признак их соответствия требованиям.
		/// </summary>
		/// <param name="name">Проверяемое имя описателя обобщенных веб-сервисов</param>
		/// <returns>Признак соответствия заданного значения требованиям к имени описателя обобщенных веб-сервисов</returns>
		public static bool CheckWebServiceTokenName(string name)
		{
			if (name == null)
				return false;

			int length = name.Length;

			if (length < 1)
				return false;

			if (length > WebServiceTokenAttribute.MaxNameLength)
				return false;

			char ch = name[0];
			if ('A' > ch || 'Z' < ch)
				return false;

			for (int i = 1; i < length; i++)
			{
				ch = name[i];
				if (!(('a' <= ch && ch <= 'z') || ('A' <= ch && ch <= 'Z') || Char.IsDigit(ch)))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Выполнить проверку значения версии описателя обобщенных веб-сервисов, вернув признак их соответствия требованиям,
		/// а также причину нарушения требований в случае наличия ошибки.
		/// </summary>
		/// <param name="errorMessage">Причина ошибки или <see langword="null" /> в случае её отсутствия (успешной проверки).</param>
		/// <param name="version">Проверяемое значение версии описателя обобщенных веб-сервисов</param>
		/// <returns>Признак соответствия заданного значения требованиям к версии описателя обобщенных веб-сервисов</returns>
		public static bool CheckWebServiceTokenVersion(string version, out string errorMessage)
		{
			string generalMessage =
				 "Объявление описателя обобщенных веб-сервисов должно быть сопровождено указанием версии. Длина версии не должна превышать " + MaxVersionLength.ToString() + " символов.";

			if (version == null)
			{
				errorMessage = "Не задано значение версии описателя обобщенных веб-сервисов. " + generalMessage;
				return false;
			}

			int length = version.Length;

			if (length < 1)
			{
				errorMessage = "Задано пустое значение версии описателя обобщенных веб-сервисов. " + generalMessage;
				return false;
			}

			if (length > WebServiceTokenAttribute.MaxVersionLength)
			{
				errorMessage = "Задано слишком длинное значение версии описателя обобщенных веб-сервисов. " + generalMessage;
				return false;
			}

			errorMessage = null;
			return true;
		}

		/// <summary>
		/// Выполнить проверку значения версии описателя обобщенных веб-сервисов, вернув признак их соответствия требованиям.
		/// </summary>
		/// <param name="version">Проверяемое значение версии описателя обобщенных веб-сервисов</param>
		/// <returns>Признак соответствия заданного значения требованиям к версии описателя обобщенных веб-сервисов</returns>
		public static bool CheckWebServiceTokenVersion(string version)
		{
			if (version == null)
				return false;

			int length = version.Length;

			if (length < 1)
				return false;

			if (length > WebServiceTokenAttribute.MaxVersionLength)
				return false;

			return true;
		}

		public string Name { get; }

		public string Version { get; }

		public string DisplayName { get; set; }
	}
}
