namespace LorreNor.Dal {
	using System;
	using System.Data;
	using System.Data.Common;
	using Oracle.DataAccess.Client;

	/// <summary>
	/// Создает команду БД и инициализирует ее параметрами.
	/// </summary>
	public abstract class BaseResultsetDalOracleCommand<TResultRecord> : BaseResultsetDalCommand<TResultRecord> where TResultRecord : BaseResultRecord {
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
			// Enum.Parse requires an exact OracleDbType member name and throws ArgumentException
			// for anything else.
			OracleDbType parameterTypeName = (OracleDbType)Enum.Parse(typeof(OracleDbType), dbTypeName);
			return this.CreateParameter(name, parameterTypeName, size, precision, scale, direction);
		}

		/// <summary>
		/// Создает OracleParameter.
		/// </summary>
		protected OracleParameter CreateParameter(string name, OracleDbType dbType, int size, byte precision, byte scale, ParameterDirection direction) {
			// Size, precision and scale are stored as given; zero leaves the value to the
			// provider.
			OracleParameter newParameter = new OracleParameter(name, dbType, size);
			newParameter.Precision = precision;
			newParameter.Scale = scale;
			newParameter.Direction = direction;
			return newParameter;
		}

		/// <summary>
		/// Связать со значением параметра команды Bd OracleCommand.
		/// </summary>
		protected override void BindParameter(string name, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			// An unknown name raises ArgumentOutOfRangeException before the try block, so it is
			// not wrapped as DalBindException.
			if(!command.Command.Parameters.Contains(name)) {
				throw new ArgumentOutOfRangeException("name");
			} //if

			try {
				OracleCommand oracleCommand = (OracleCommand)command.Command;

				// на основе DalType
				IDalType dalField = field as IDalType;
				// An IDalType contributes BindValue; any other object, including null, is assigned
				// directly.
				if(dalField != null) {
					oracleCommand.Parameters[name].Value = dalField.BindValue;
				} else {
					oracleCommand.Parameters[name].Value = field;
				} //if
			} catch(StackOverflowException) {
				// Unrecoverable errors are rethrown unchanged; the rest become DalBindException
				// naming the command and parameter.
				throw; // не восстановимы
			} catch(OutOfMemoryException) {
				throw; // не восстановимы
			} catch(Exception ex) {
				throw new DalBindException(this.DalCommandId, name, ex);
			} //try
		}

		/// <summary>
		/// Связать со значением параметра команды Bd OracleCommand.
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
				OracleCommand oracleCommand = (OracleCommand)command.Command;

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
				// The index has already been checked, so reading the parameter name for the
				// message is within range.
				throw new DalBindException(this.DalCommandId, command.Command.Parameters[index].ParameterName, ex);
			} //try
		}

		/// <summary>
		/// Получить из значения параметра команды OracleCommand.
		/// </summary>
		protected override void UnBindParameter(string parameterName, DalCommand command, object field) {
			if(command == null) {
				throw new ArgumentNullException("command");
			} //if

			if(!command.Command.Parameters.Contains(parameterName)) {
				throw new ArgumentOutOfRangeException("parameterName");
			} //if

			IDalType dalField = field as IDalType;
			// Output values need an IDalType target, so plain objects are rejected before any
			// parameter is read.
			if(dalField == null) {
				throw new ArgumentException("Тип параметра field должен реализовывать интерфейс IDalType.");
			} //if

			try {
				OracleCommand oracleCommand = (OracleCommand)command.Command;
				// Value holds the Oracle provider value, which the BindValue setter has to accept.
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

			if(index < 0 || index >= command.Command.Parameters.Count) {
				throw new ArgumentOutOfRangeException("index");
			} //if

			IDalType dalField = field as IDalType;
			if(dalField == null) {
				throw new ArgumentException("Тип параметра field должен реализовывать интерфейс IDalType.");
			} //if

			try {
				OracleCommand oracleCommand = (OracleCommand)command.Command;
				dalField.BindValue = oracleCommand.Parameters[index].Value;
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
