namespace LorreNor.Dal {
	using System;
	using System.Data;
	using System.Data.Common;
	using Oracle.DataAccess.Client;

	/// <summary>
	/// Создает команду БД и инициализирует ее параметрами.
	/// </summary>
	public abstract class BaseDalOracleCommand : BaseDalSpecificCommand {
		/// <summary>
		/// Создает OracleCommand.
		/// </summary>
		protected abstract OracleCommand CreateOracleCommand();

		/// <summary>
		/// Создает OracleCommand.
		/// </summary>
		protected override DalCommand CreateCommand() {
			// Создаем команду и инициализируем ее параметрами.
			return new DalCommand(this.GetCommandId(), this.CreateOracleCommand());
		}

		/// <summary>
		/// Создает OracleParameter.
		/// </summary>
		protected override DbParameter CreateParameter(string name, string dbTypeName, int size, byte precision, byte scale, ParameterDirection direction) {
			// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
			// not an OracleDbType member, so the type name must match the enum exactly, for
			// example "Varchar2".
			OracleDbType parameterTypeName = (OracleDbType)Enum.Parse(typeof(OracleDbType), dbTypeName);
			return this.CreateParameter(name, parameterTypeName, size, precision, scale, direction);
		}

		/// <summary>
		/// Создает OracleParameter.
		/// </summary>
		protected OracleParameter CreateParameter(string name, OracleDbType dbType, int size, byte precision, byte scale, ParameterDirection direction) {
			// Size is passed as given, so zero leaves the provider to infer the size from the
			// bound value.
			OracleParameter newParameter = new OracleParameter(name, dbType, size);
			newParameter.Precision = precision;
			newParameter.Scale = scale;
			newParameter.Direction = direction;
			return newParameter;
		}

		/// <summary>
		/// Связать со значением параметра команды Bd OracleCommand.
		/// </summary>
		protected override void BindParameter(string parameterName, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			// Checking membership first turns an unknown name into ArgumentOutOfRangeException
			// instead of a provider error wrapped as DalBindException.
			if(!command.Command.Parameters.Contains(parameterName)) {
				throw new ArgumentOutOfRangeException("parameterName");
			} //if

			try {
				OracleCommand oracleCommand = (OracleCommand)command.Command;

				// этот вариант, если параметр реализует IDalType
				IDalType dalField = field as IDalType;
				// An IDalType contributes its BindValue; any other object, including null, is
				// assigned to the parameter as is.
				if(dalField != null) {
					oracleCommand.Parameters[parameterName].Value = dalField.BindValue;
				} else {
					oracleCommand.Parameters[parameterName].Value = field;
				} //if
			} catch(StackOverflowException) {
				// These two are rethrown unchanged so that only recoverable failures get wrapped
				// with the command id and parameter name.
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalBindException(this.DalCommandId, parameterName, ex);
			} //try
		}

		/// <summary>
		/// Связать со значением параметра команды Bd OracleCommand.
		/// </summary>
		protected override void BindParameter(int index, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			DbCommand _command = command.Command;
			// Valid indexes run from 0 to Count minus 1; with no parameters every index is
			// rejected.
			if(index < 0 || index >= _command.Parameters.Count) {
				throw new ArgumentOutOfRangeException("index");
			} //if

			try {
				OracleCommand oracleCommand = (OracleCommand)_command;

				// этот вариант, если параметр реализует IDalType
				IDalType dalField = field as IDalType;
				if(dalField != null) {
					oracleCommand.Parameters[index].Value = dalField.BindValue;
				} else {
					oracleCommand.Parameters[index].Value = field;
				} //if
			} catch(StackOverflowException) {
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				// The index was range-checked above, so reading the parameter name here for the
				// exception message cannot fail on the index.
				throw new DalBindException(this.DalCommandId, _command.Parameters[index].ParameterName, ex);
			} //try
		}

		/// <summary>
		/// Получить из значения параметра команды OracleCommand.
		/// </summary>
		protected override void UnBindParameter(string parameterName, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			DbCommand _command = command.Command;
			// The name is validated before the field type, so an unknown name is reported even
			// when field is also invalid.
			if(!_command.Parameters.Contains(parameterName)) {
				throw new ArgumentOutOfRangeException("parameterName");
			} //if

			IDalType dalField = field as IDalType;
			// Reading back needs a writable target, so plain objects are rejected here, unlike in
			// BindParameter where they are accepted.
			if(dalField == null) {
				throw new ArgumentException("Тип параметра field должен реализовывать интерфейс IDalType.");
			} //if

			try {
				OracleCommand oracleCommand = (OracleCommand)_command;
				// Value holds the provider-specific Oracle value, which the IDalType setter has to
				// accept.
				dalField.BindValue = oracleCommand.Parameters[parameterName].Value;
			} catch(StackOverflowException) {
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalUnbindException(this.DalCommandId, parameterName, ex);
			} //try
		}

		/// <summary>
		/// Получить из значения параметра команды OracleCommand.
		/// </summary>
		protected override void UnBindParameter(int index, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			DbCommand _command = command.Command;
			if(index < 0 || index >= _command.Parameters.Count) {
				throw new ArgumentOutOfRangeException("index");
			} //if

			IDalType dalField = field as IDalType;
			if(dalField == null) {
				throw new ArgumentException("Тип параметра field должен реализовывать интерфейс IDalType.");
			} //if

			try {
				OracleCommand oracleCommand = (OracleCommand)_command;
				dalField.BindValue = oracleCommand.Parameters[index].Value;
			} catch(StackOverflowException) {
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalUnbindException(this.DalCommandId, _command.Parameters[index].ParameterName, ex);
			} //try
		}
	}
}
