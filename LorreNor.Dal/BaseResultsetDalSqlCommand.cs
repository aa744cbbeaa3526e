namespace LorreNor.Dal {
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlClient;

	/// <summary>
	/// Создает команду БД и инициализирует ее параметрами.
	/// </summary>
	public abstract class BaseResultsetDalSqlCommand<TResultRecord> : BaseResultsetDalCommand<TResultRecord> where TResultRecord : BaseResultRecord {
		/// <summary>
		/// Создает SqlCommand.
		/// </summary>
		protected abstract SqlCommand CreateSqlCommand();

		/// <summary>
		/// Создает SqlCommand.
		/// </summary>
		protected override DalCommand CreateCommand() {
			// Создаем команду и инициализируем ее параметрами.
			return new DalCommand(this.GetCommandId(), this.CreateSqlCommand());
		}

		/// <summary>
		/// Создает SqlParameter.
		/// </summary>
		protected override DbParameter CreateParameter(string name, string dbTypeName, int size, byte precision, byte scale, ParameterDirection direction) {
			// Enum.Parse requires an exact SqlDbType member name and throws ArgumentException for
			// anything else.
			SqlDbType parameterTypeName = (SqlDbType)Enum.Parse(typeof(SqlDbType), dbTypeName);
			return this.CreateParameter(name, parameterTypeName, size, precision, scale, direction);
		}

		/// <summary>
		/// Создает SqlParameter.
		/// </summary>
		protected SqlParameter CreateParameter(string name, SqlDbType dbType, int size, byte precision, byte scale, ParameterDirection direction) {
			// Zero for size, precision or scale leaves inference to SqlParameter.
			return new SqlParameter(name, dbType, size) { Precision = precision, Scale = scale, Direction = direction };
		}

		/// <summary>
		/// Связать со значением параметра команды Bd SqlCommand.
		/// </summary>
		protected override void BindParameter(string name, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			// An unknown name raises ArgumentOutOfRangeException before the try block and is not
			// wrapped.
			if(!command.Command.Parameters.Contains(name)) {
				throw new ArgumentOutOfRangeException("name");
			} //if

			try {
				SqlCommand sqlCommand = (SqlCommand)command.Command;

				// на основе DalType
				IDalType dalField = field as IDalType;
				// SqlValue is assigned, so BindValue must be in a form SqlParameter accepts.
				if(dalField != null) {
					sqlCommand.Parameters[name].SqlValue = dalField.BindValue;
				} else {
					sqlCommand.Parameters[name].SqlValue = field;
				} //if
			} catch(StackOverflowException) {
				// Unrecoverable errors are rethrown unchanged; the rest become DalBindException.
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalBindException(this.DalCommandId, name, ex);
			} //try
		}

		/// <summary>
		/// Связать со значением параметра команды Bd SqlCommand.
		/// </summary>
		protected override void BindParameter(int index, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			// Valid indexes run from 0 to Count minus 1.
			if(index < 0 || index >= command.Command.Parameters.Count) {
				throw new ArgumentOutOfRangeException("index");
			} //if

			try {
				SqlCommand sqlCommand = (SqlCommand)command.Command;
				
				// этот вариант, если параметр реализует IDalType
				IDalType dalField = field as IDalType;
				if(dalField != null) {
					sqlCommand.Parameters[index].SqlValue = dalField.BindValue;
				} else {
					sqlCommand.Parameters[index].SqlValue = field;
				} //if
			} catch(StackOverflowException) {
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalBindException(this.DalCommandId, command.Command.Parameters[index].ParameterName, ex);
			} //try
		}

		/// <summary>
		/// Получить из значения параметра команды SqlCommand.
		/// </summary>
		protected override void UnBindParameter(string parameterName, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			if(!command.Command.Parameters.Contains(parameterName)) {
				throw new ArgumentOutOfRangeException("parameterName");
			} //if

			IDalType dalField = field as IDalType;
			// Only IDalType targets can receive output values.
			if(dalField == null) {
				throw new ArgumentException("Тип параметра field должен реализовывать интерфейс IDalType.");
			} //if

			try {
				SqlCommand sqlCommand = (SqlCommand)command.Command;
				
				// SqlValue returns the SqlTypes form, including its null state.
				dalField.BindValue = sqlCommand.Parameters[parameterName].SqlValue;
			} catch(StackOverflowException) {
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalUnbindException(this.DalCommandId, parameterName, ex);
			} //try
		}

		/// <summary>
		/// Получить из значения параметра команды SqlCommand.
		/// </summary>
		protected override void UnBindParameter(int index, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			if(index < 0 || index >= command.Command.Parameters.Count) {
				throw new ArgumentOutOfRangeException("index");
			} //if

			IDalType dalField = field as IDalType;
			if(dalField == null) {
				throw new ArgumentException("Тип параметра field должен реализовывать интерфейс IDalType.");
			} //if

			try {
				SqlCommand sqlCommand = (SqlCommand)command.Command;
				dalField.BindValue = sqlCommand.Parameters[index].SqlValue;
			} catch(StackOverflowException) {
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalUnbindException(this.DalCommandId, command.Command.Parameters[index].ParameterName, ex);
			} //try
		}
	}
}
