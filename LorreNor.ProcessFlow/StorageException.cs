using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, которое выбрасывается при данные хранимые источником БП сессии не прошли проверку и не обнаружено несоответствий с кодом.
	/// </summary>
	[Serializable]
	public class StorageException : Exception
	{
		#region Fields

		/// <summary>
		/// All three are optional and may be null; null values are written to and read from the
		/// serialization stream as is.
		/// </summary>
		private readonly string providerType;
		private readonly string storageName;
		private readonly string storageScheme;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		public StorageException()
		{
		}
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="providerType">Провайдер к хранилищу данных.</param>
		/// <param name="storageName">Имя сховища данных.</param>
		/// <param name="storageScheme">Схема хранения.</param>
		public StorageException(string providerType, string storageName, string storageScheme)
		{
			this.providerType = providerType;
			this.storageName = storageName;
			this.storageScheme = storageScheme;
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		public StorageException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Конструктор с сообщением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="providerType">Провайдер к хранилищу данных.</param>
		/// <param name="storageName">Имя сховища данных.</param>
		/// <param name="storageScheme">Схема хранения.</param>
		public StorageException(string message, string providerType, string storageName, string storageScheme)
			: base(message)
		{
			this.providerType = providerType;
			this.storageName = storageName;
			this.storageScheme = storageScheme;
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		public StorageException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Конструктор с сообщением и внутренним исключением.
		/// </summary>
		/// <param name="message">Текст сообщения.</param>
		/// <param name="inner">Внутреннее исключение.</param>
		/// <param name="providerType">Провайдер к хранилищу данных.</param>
		/// <param name="storageName">Имя сховища данных.</param>
		/// <param name="storageScheme">Схема хранения.</param>
		public StorageException(string message, Exception inner, string providerType, string storageName, string storageScheme)
			: base(message, inner)
		{
			this.providerType = providerType;
			this.storageName = storageName;
			this.storageScheme = storageScheme;
		}

		/// <summary>
		/// Конструктор для сериализации.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		protected StorageException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// GetString throws SerializationException if an entry is missing, so a stream written
			// without these three names cannot be read back.
			providerType = info.GetString("providerType");
			storageName = info.GetString("storageName");
			storageScheme = info.GetString("storageScheme");
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Провайдер к хранилищу данных.
		/// </summary>
		public string ProviderType
		{
			get
			{
				return providerType;
			}
		}

		/// <summary>
		/// Имя сховища данных.
		/// </summary>
		public string StorageName
		{
			get
			{
				return storageName;
			}
		}

		/// <summary>
		/// Схема хранения.
		/// </summary>
		public string StorageScheme
		{
			get
			{
				return storageScheme;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Sets the <see cref="SerializationInfo"/> with information about the exception. 
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			base.GetObjectData(info, context);
			// The entry names must stay equal to those read in the serialization constructor.
			info.AddValue("providerType", providerType, typeof(String));
			info.AddValue("storageName", storageName, typeof(String));
			info.AddValue("storageScheme", storageScheme, typeof(String));
		}

		/// <summary>
		/// Gets a message that describes the current exception.
		/// </summary>
		public override string Message
		{
			get
			{
				string result = base.Message;
        // Details are added when the name is set, or when the scheme or the provider is set.
        // Example: only providerType "X" set still adds the line, with empty brackets for scheme
        // and name.
        if (!(String.IsNullOrEmpty(storageScheme) && String.IsNullOrEmpty(providerType)) || !String.IsNullOrEmpty(storageName))
        {
          // The result starts with a space, and the details go on a new line after the base
          // message. Null or empty parts print as [].
          result = String.Format(" {0}{1} Хранилище: [{2}][{3}] провайдер: [{4}]", result, Environment.NewLine, storageScheme, storageName, providerType);
        }
        return result;
			}
		}

		#endregion Methods
	}
}
