using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

#region using LorreNor ...

using LorreNor.Communication;

#endregion

namespace LorreNor.Validation
{
    /// <summary>
    /// Базовое класс для исключений возникающих при ошибках проверки.
    /// </summary>
    [Serializable]
    [CommunicationTransparent()]
    public class ValidationErrorException : Exception
    {
        private readonly string scopeDescription;
        private readonly string subjectDescription;
        /// <summary>
        /// The subject object is not serialized. After a round trip through serialization, Subject
        /// is null and only SubjectDescription remains.
        /// </summary>
        [NonSerialized()]
        private readonly object subject;

        /// <summary>
        /// All three descriptions stay null.
        /// </summary>
        public ValidationErrorException()
        {
        }

        /// <summary>
        /// Создается новый ValidationErrorException.
        /// </summary>
        /// <param name="userFriendlyMessage">Сообщение об ошибке, понятное пользователю.</param>
        /// <param name="scopeDescription">Описание контекста ошибки. Указыватет на обьект, в контексте которого все происходило.</param>
        /// <remarks>
        /// <para>Строки <paramref name="userFriendlyMessage"/> и <paramref name="scopeDescription"/> не являются взаимозаменяемыми.</para>
        /// <para><paramref name="userFriendlyMessage"/> должен содержать "человеческое" сообщение об ошибке, к примеру: "Не корректная дата рождения". Пользователь может исправить эту определенную ошибку.</para>
        /// <para><paramref name="scopeDescription"/> должно содержать описание контекста ошибки (к примеру: "Вицепрезидент компании"), чтобы обработчик мог понять что именно не так со "сручком поставки" или с "реквусируемым объектом".</para>
        /// </remarks>
        public ValidationErrorException(string userFriendlyMessage, string scopeDescription) :
            base(userFriendlyMessage)
        {
            this.scopeDescription = scopeDescription;
        }

        /// <summary>
        /// Создается новый ValidationErrorException.
        /// </summary>
        /// <param name="userFriendlyMessage">Сообщение об ошибке, понятное пользователю.</param>
        /// <param name="scopeDescription">Описание контекста ошибки. Указыватет на обьект, в контексте которого все происходило.</param>
        /// <param name="subjectDescription">Строковое представление значения, котрое вызвало ошибку.</param>
        /// <remarks>
        /// <para>Строки <paramref name="userFriendlyMessage"/> и <paramref name="scopeDescription"/> не являются взаимозаменяемыми.</para>
        /// <para><paramref name="userFriendlyMessage"/> должен содержать "человеческое" сообщение об ошибке, к примеру: "Не корректая дата рождения". Пользователь может исправить эту определенную ошибку.</para>
        /// <para><paramref name="scopeDescription"/> должно содержать описание контекста ошибки (к примеру: "Вицепрезидент компании"), чтобы обработчик мог понять что именно не так со "сручком поставки" или с "реквусируемым объектом".</para>
        /// </remarks>
        public ValidationErrorException(string userFriendlyMessage, string scopeDescription, string subjectDescription) :
            base(userFriendlyMessage)
        {
            this.scopeDescription = scopeDescription;
            this.subjectDescription = subjectDescription;
        }

        /// <summary>
        /// Создается новый ValidationErrorException.
        /// </summary>
        /// <param name="userFriendlyMessage">Сообщение об ошибке, понятное пользователю.</param>
        /// <param name="scopeDescription">Описание контекста ошибки. Указыватет на обьект, в контексте которого все происходило.</param>
        /// <param name="subject">Полученное значение, котрое вызвало ошибку.</param>
        /// <remarks>
        /// <para>Строки <paramref name="userFriendlyMessage"/> и <paramref name="scopeDescription"/> не являются взаимозаменяемыми.</para>
        /// <para><paramref name="userFriendlyMessage"/> должен содержать "человеческое" сообщение об ошибке, к примеру: "Не корректая дата рождения". Пользователь может исправить эту определенную ошибку.</para>
        /// <para><paramref name="scopeDescription"/> должно содержать описание контекста ошибки (к примеру: "Вицепрезидент компании"), чтобы обработчик мог понять что именно не так со "сручком поставки" или с "реквусируемым объектом".</para>
        /// </remarks>
        public ValidationErrorException(string userFriendlyMessage, string scopeDescription, object subject) :
            base(userFriendlyMessage)
        {
            this.scopeDescription = scopeDescription;
            this.subject = subject;
        }

        /// <summary>
        /// Создается новый ValidationErrorException.
        /// </summary>
        /// <param name="userFriendlyMessage">Сообщение об ошибке, понятное пользователю.</param>
        /// <param name="scopeDescription">Описание контекста ошибки. Указыватет на обьект, в контексте которого все происходило.</param>
        /// <param name="subjectDescription">Строковое представление значения, котрое вызвало ошибку.</param>
        /// <param name="subject">Полученное значение, котрое вызвало ошибку.</param>
        /// <remarks>
        /// <para>Строки <paramref name="userFriendlyMessage"/> и <paramref name="scopeDescription"/> не являются взаимозаменяемыми.</para>
        /// <para><paramref name="userFriendlyMessage"/> должен содержать "человеческое" сообщение об ошибке, к примеру: "Не корректая дата рождения". Пользователь может исправить эту определенную ошибку.</para>
        /// <para><paramref name="scopeDescription"/> должно содержать описание контекста ошибки (к примеру: "Вицепрезидент компании"), чтобы обработчик мог понять что именно не так со "сручком поставки" или с "реквусируемым объектом".</para>
        /// </remarks>
        public ValidationErrorException(string userFriendlyMessage, string scopeDescription, string subjectDescription, object subject) :
            base(userFriendlyMessage)
        {
            this.scopeDescription = scopeDescription;
            this.subjectDescription = subjectDescription;
            this.subject = subject;
        }

        /// <summary>
        /// Создается новый ValidationErrorException.
        /// </summary>
        /// <param name="userFriendlyMessage">Сообщение об ошибке, понятное пользователю.</param>
        /// <param name="scopeDescription">Описание контекста ошибки. Указыватет на обьект, в контексте которого все происходило.</param>
        /// <param name="innerException">Исключение, которое вызвало данное исключение.</param>
        /// <param name="subjectDescription">Строковое представление значения, котрое вызвало ошибку.</param>
        /// <remarks>
        /// <para>Строки <paramref name="userFriendlyMessage"/> и <paramref name="scopeDescription"/> не являются взаимозаменяемыми.</para>
        /// <para><paramref name="userFriendlyMessage"/> должен содержать "человеческое" сообщение об ошибке, к примеру: "Не корректая дата рождения". Пользователь может исправить эту определенную ошибку.</para>
        /// <para><paramref name="scopeDescription"/> должно содержать описание контекста ошибки (к примеру: "Вицепрезидент компании"), чтобы обработчик мог понять что именно не так со "сручком поставки" или с "реквусируемым объектом".</para>
        /// </remarks>
        public ValidationErrorException(string userFriendlyMessage, Exception innerException, string scopeDescription, string subjectDescription) :
            base(userFriendlyMessage, innerException)
        {
            this.scopeDescription = scopeDescription;
            this.subjectDescription = subjectDescription;
        }

        /// <summary>
        /// Создается новый ValidationErrorException.
        /// </summary>
        /// <param name="userFriendlyMessage">Сообщение об ошибке, понятное пользователю.</param>
        /// <param name="scopeDescription">Описание контекста ошибки. Указыватет на обьект, в контексте которого все происходило.</param>
        /// <param name="innerException">Исключение, которое вызвало данное исключение.</param>
        /// <param name="subjectDescription">Строковое представление значения, котрое вызвало ошибку.</param>
        /// <param name="subject">Полученное значение, котрое вызвало ошибку.</param>
        /// <remarks>
        /// <para>Строки <paramref name="userFriendlyMessage"/> и <paramref name="scopeDescription"/> не являются взаимозаменяемыми.</para>
        /// <para><paramref name="userFriendlyMessage"/> должен содержать "человеческое" сообщение об ошибке, к примеру: "Не корректая дата рождения". Пользователь может исправить эту определенную ошибку.</para>
        /// <para><paramref name="scopeDescription"/> должно содержать описание контекста ошибки (к примеру: "Вицепрезидент компании"), чтобы обработчик мог понять что именно не так со "сручком поставки" или с "реквусируемым объектом".</para>
        /// </remarks>
        public ValidationErrorException(string userFriendlyMessage, Exception innerException, string scopeDescription, string subjectDescription, object subject) :
            base(userFriendlyMessage, innerException)
        {
            this.scopeDescription = scopeDescription;
            this.subjectDescription = subjectDescription;
            this.subject = subject;
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные, хранимые в потоке.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected ValidationErrorException(SerializationInfo info, StreamingContext context) : 
            base(info, context)
        {
            // These keys must match the ones written in GetObjectData.
            this.scopeDescription = info.GetString("scopeDescription");
            this.subjectDescription = info.GetString("subjectDescription");
        }

        /// <summary>
        /// Метод для создания снимка исключения.
        /// </summary>
        /// <param name="info">Данные, хранимые в потоке.</param>
        /// <param name="context">Контекст сериализации.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Checked before calling the base so that a null info fails with a clear parameter
			// name.
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);

            info.AddValue("scopeDescription", scopeDescription, typeof(string));
            info.AddValue("subjectDescription", subjectDescription, typeof(string));
		}

        /// <summary>
        /// Описание контекста ошибки. Указыватет на обьект, в контексте которого все происходило.
        /// </summary>
        public string ScopeDescription
        {
            get { return scopeDescription; }
        }

        /// <summary>
        /// Строковое представление значения, котрое вызвало ошибку.
        /// </summary>
        public string SubjectDescription
        {
            get { return subjectDescription; }
        }

        /// <summary>
        /// Полученное значение, котрое вызвало ошибку.
        /// </summary>
        public object Subject
        {
            get { return subject; }
        }
    }

    /// <summary>
    /// Исключение возникающие в случаи ошибок валидации.
    /// </summary>
    [Serializable]
    [CommunicationTransparent()]
    public class ValidationException : AggregateException
    {
        /// <summary>
        /// The Uri is kept as a string so it serializes as a plain value. A null Uri stays null.
        /// </summary>
        private readonly string address;
        private readonly string description;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ValidationException()
        {
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public ValidationException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключением вызвавшим данную ошибку.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение вызвавшее данную ошибку.</param>
        public ValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключениями вызвавшими данную ошибку.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerExceptions">Исключения вызвавшии данную ошибку.</param>
        public ValidationException(string message, IEnumerable<Exception> innerExceptions)
            : base(message, innerExceptions)
        {
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке.
        /// </summary>
        /// <param name="address">Источник ошибки.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        public ValidationException(Uri address, string message)
            : base(message)
        {
            this.address = (address == null) ? null : address.ToString();
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключением вызвавшим данную ошибку.
        /// </summary>
        /// <param name="address">Источник ошибки.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerException">Исключение вызвавшее данную ошибку.</param>
        public ValidationException(Uri address, string message, Exception innerException)
            : base(message, innerException)
        {
            this.address = (address == null) ? null : address.ToString();
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключениями вызвавшими данную ошибку.
        /// </summary>
        /// <param name="address">Источник ошибки.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="innerExceptions">Исключения вызвавшии данную ошибку.</param>
        public ValidationException(Uri address, string message, IEnumerable<Exception> innerExceptions)
            : base(message, innerExceptions)
        {
            this.address = (address == null) ? null : address.ToString();
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке.
        /// </summary>
        /// <param name="address">Источник ошибки.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="description">Описание сути ошибки.</param>
        public ValidationException(Uri address, string message, string description)
            : base(message)
        {
            this.address = (address == null) ? null : address.ToString();
            this.description = description;
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключением вызвавшим данную ошибку.
        /// </summary>
        /// <param name="address">Источник ошибки.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="description">Описание сути ошибки.</param>
        /// <param name="innerException">Исключение вызвавшее данную ошибку.</param>
        public ValidationException(Uri address, string message, string description, Exception innerException)
            : base(message, innerException)
        {
            this.address = (address == null) ? null : address.ToString();
            this.description = description;
        }

        /// <summary>
        /// Конструктор с сообщением об ошибке и исключениями вызвавшими данную ошибку.
        /// </summary>
        /// <param name="address">Источник ошибки.</param>
        /// <param name="message">Сообщение об ошибке.</param>
        /// <param name="description">Описание сути ошибки.</param>
        /// <param name="innerExceptions">Исключения вызвавшии данную ошибку.</param>
        public ValidationException(Uri address, string message, string description, IEnumerable<Exception> innerExceptions)
            : base(message, innerExceptions)
        {
            this.address = (address == null) ? null : address.ToString();
            this.description = description;
        }

        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        /// <param name="info">Данные, хранимые в потоке.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected ValidationException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
            // These keys must match GetObjectData. Note that SubjectDescription returns this
            // description field.
            address = info.GetString("address");
            description = info.GetString("description");
        }

        /// <summary>
        /// Свойство возвращает строку-источник ошибки.
        /// </summary>
        public string Address
        {
            get { return address; }
        }

        /// <summary>
        /// Свойство возвращает строку описания сути - вызвавшей ошибку.
        /// </summary>
        public string SubjectDescription
        {
            get { return description; }
        }

        /// <summary>
        /// Метод для создания снимка исключения.
        /// </summary>
        /// <param name="info">Данные, хранимые в потоке.</param>
        /// <param name="context">Контекст сериализации.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			base.GetObjectData(info, context);

			// The type is given explicitly so that a null value is still written, and reading the
			// key back returns null rather than throwing.
			info.AddValue("address", address, typeof(string));
			info.AddValue("description", description, typeof(string));        
		}
    }
}
