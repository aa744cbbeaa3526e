using System;
using System.Runtime.Serialization;

namespace LorreNor.Communication
{
    /// <summary>
    /// Описывает ошибку, выбрасываемую сервером в случае возникновения коммуникационной проблемы на стороне сервера.
    /// </summary>
    [Serializable]
    public class CommunicationException : Exception
    {
        /// <summary>
        /// These four fields travel with the exception across serialization. They are written in
        /// GetObjectData and read back in the serialization constructor under matching keys.
        /// </summary>
        private Guid storeId;
        private Type storeDetailType;
        private object storeDetailValue;
        private string storeExceptionType;
        
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="CommunicationException"/>.
        /// </summary>
        public CommunicationException()
        {
            // Each new instance gets a fresh Id. Only the serialization constructor or SetDetail
            // can replace it with an existing one.
            storeId = Guid.NewGuid();
        }

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="CommunicationException"/>.
        /// </summary>
        /// <param name="message">Краткое описание исключительной ситуации.</param>
        public CommunicationException(string message): base(message)
        {
            storeId = Guid.NewGuid();
        }

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="CommunicationException"/>.
        /// </summary>
        /// <param name="message">Краткое описание исключительной ситуации.</param>
        /// <param name="innerException">Причина исключения.</param>
        public CommunicationException(string message, Exception innerException) : base(message, innerException)
        {
            storeId = Guid.NewGuid();
        }

        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="CommunicationException"/> из данных, предоставляемых условиями сериализации.
        /// </summary>
        /// <param name="info">Информация о сериализации.</param>
        /// <param name="context">Контекст сериализации.</param>
        protected CommunicationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // GetValue throws SerializationException when the key is absent, so data written
            // without these four entries cannot be read by this constructor. The pattern tests
            // only skip assignment when the stored value is null.
            if (info.GetValue("Id", typeof(Guid)) is Guid id)
            {
                storeId = id;
            }

            if (info.GetValue("ExceptionType", typeof(string)) is string etype)
            {
                storeExceptionType = etype;
            }
            
            if (info.GetValue("DetailType", typeof(Type)) is Type dType)
            {
                storeDetailType = dType;
            }

            // DetailValue is assigned without a type test, so a null stored value simply leaves it
            // null.
            storeDetailValue = info.GetValue("DetailValue", typeof(object));
        }

        /// <summary>
        /// Получает уникальный идентификатор данного исключения.
        /// </summary>
        public Guid Id
        {
            get => storeId;
            set => storeId = value;
        }


        /// <summary>
        /// Получение или установка названия класса-исключения.
        /// </summary>
        public string ExceptionType
        {
            set => storeExceptionType = value;
            get => storeExceptionType;
        }

        /// <summary>
        /// Получение или установка типа возвращаемого результата.
        /// </summary>
        public Type DetailType
        {
            set => storeDetailType = value;
            get => storeDetailType;
        }

        /// <summary>
        /// Получение или установка детальной информации исключения.
        /// </summary>
        public object DetailValue
        {
            set => storeDetailValue = value;
            get => storeDetailValue;
        }

        /// <summary>
        /// GetDetail and SetDetail move all four values at once. They are virtual so that derived
        /// exceptions can add their own state to the same exchange.
        /// </summary>
        internal virtual void GetDetail(out Guid id,out string exceptionType,out Type detailType, out object detailValue)
        {
            id = storeId;
            exceptionType = storeExceptionType;
            detailType = storeDetailType;
            detailValue = storeDetailValue;
        }

        internal virtual void SetDetail(Guid id, string exceptionType, Type detailType, object detailValue)
        {
            storeId = id;
            storeExceptionType = exceptionType;
            storeDetailType = detailType;
            storeDetailValue = detailValue;
        }


        /// <summary>
        /// Переопределение для задания значения <see cref="SerializationInfo"/> с информацией об исключении.
        /// </summary>
        /// <param name="info">Информация о сериализации.</param>
        /// <param name="context">Контекст сериализации.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data must be written first. The keys below have to match the names read by
            // the serialization constructor exactly, or a round trip loses the values.
            base.GetObjectData(info, context);
            info.AddValue("Id", storeId, typeof(Guid));
            info.AddValue("ExceptionType", storeExceptionType, typeof(string));
            info.AddValue("DetailType", storeDetailType, typeof(Type));
            info.AddValue("DetailValue", storeDetailValue, typeof(object));
        }
    }
}
