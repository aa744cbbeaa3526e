namespace LorreNor.Dal {
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Ошибка связывания значения с параметром команды.
	/// </summary>
	[Serializable]
	public class DalBindException : DalException {
		public DalBindException(DalCommandId commandId, string parameterName, Exception innerException)
			: base(commandId, "Ошибка связывания параметра [" + parameterName + "] команды " + commandId + ": " + innerException?.Message, innerException) {
			this.ParameterName = parameterName;
		}

		protected DalBindException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Имя параметра.
		/// </summary>
		public string ParameterName { get; }
	}

	/// <summary>
	/// Ошибка получения значения параметра команды после выполнения.
	/// </summary>
	[Serializable]
	public class DalUnbindException : DalException {
		public DalUnbindException(DalCommandId commandId, string parameterName, Exception innerException)
			: base(commandId, "Ошибка получения значения параметра [" + parameterName + "] команды " + commandId + ": " + innerException?.Message, innerException) {
			this.ParameterName = parameterName;
		}

		protected DalUnbindException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Имя параметра.
		/// </summary>
		public string ParameterName { get; }
	}

	/// <summary>
	/// Ошибка чтения результата команды.
	/// </summary>
	[Serializable]
	public class DalReadException : DalException {
		public DalReadException(DalCommandId commandId, Exception innerException)
			: base(commandId, "Ошибка чтения результата команды " + commandId + ": " + innerException?.Message, innerException) {}

		protected DalReadException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}

	/// <summary>
	/// В результате команды нет колонки с заданным именем.
	/// </summary>
	[Serializable]
	public class DalColumnNotFoundException : DalReadException {
		public DalColumnNotFoundException(DalCommandId commandId, string columnName, Exception innerException)
			: base(commandId, new IndexOutOfRangeException("Колонка [" + columnName + "] не найдена в результате команды " + commandId + ".", innerException)) {
			this.ColumnName = columnName;
		}

		protected DalColumnNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		/// <summary>
		/// Имя колонки.
		/// </summary>
		public string ColumnName { get; }
	}
}
