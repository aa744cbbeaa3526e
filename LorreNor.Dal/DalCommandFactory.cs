namespace LorreNor.Dal {
	using System;
	using System.Data;
	using System.Data.Common;
	using Oracle.DataAccess.Client;

	/// <summary>
	/// Фабрика команд DAL.
	/// Реализует содержимое выполняемых запросов и хранимых процедур.
	/// </summary>
	public abstract class DalCommandFactory : IDalCommandFactory {
		/// <summary>
		/// объект БД к которой обращается команда через DalCommand.
		/// </summary>
		[Obsolete("ReadOnlyDalObjectName устарел. Используйте DalCommandId.", true)]
		public ReadOnlyDalObjectName Name {
			get {
				var res = this.GetCommandId();
				if(res is null) throw new InvalidOperationException($"Invalid command id.");
				return res.Name;
			}
		}

		/// <summary>
		/// Получает объект БД к которой обращается команда через DalCommand.
		/// </summary>
		public DalCommandId DalCommandId {
			get {
				var res = this.GetCommandId();
				// Each read calls GetCommandId again; a null result is reported as
				// InvalidOperationException.
				if(res is null) throw new InvalidOperationException($"Invalid command id.");
				return res;
			}
		}

		/// <summary>
		/// Получает информацию о команде(хранимой процедуре или представлении с экземпляром информационных объектов).
		/// </summary>
		/// <returns>Информацию о команде.</returns>
		protected abstract DalCommandId GetCommandId();

		/// <summary>
		/// Создает команду, инициализирует ее параметрами.
		/// </summary>
		protected abstract DalCommand CreateCommand();

		/// <summary>
		/// Создает команду, инициализирует ее параметрами.
		/// </summary>
		DalCommand IDalCommandFactory.CreateDalCommand() {
			DalCommand res = this.CreateCommand();
			// A null from an override is caught here so that callers never receive a null command.
			if(res is null) throw new InvalidOperationException($"Invalid command");
			return res;
		}

		/// <summary>
		/// Связывает бизнес-объекты с параметрами команды перед выполнением.
		/// </summary>
		protected abstract void Bind(DalCommand command);

		/// <summary>
		/// Получает значения из параметров команды после выполнения и связывает с бизнес-объектами.
		/// </summary>
		protected abstract void Unbind(DalCommand command);

		/// <summary>
		/// Связать со значением параметра команды Bd.
		/// </summary>
		protected abstract void BindParameter(string name, DalCommand command, object field);

		/// <summary>
		/// Связать со значением параметра команды Bd.
		/// </summary>
		protected abstract void BindParameter(int index, DalCommand command, object field);

		/// <summary>
		/// Получить из значения параметра команды.
		/// </summary>
		protected abstract void UnBindParameter(string parameterName, DalCommand command, object field);

		/// <summary>
		/// Получить из значения параметра команды.
		/// </summary>
		protected abstract void UnBindParameter(int index, DalCommand command, object field);

		/// <summary>
		/// Создает параметры команды.
		/// </summary>
		protected abstract DbParameter CreateParameter(string name, string dbTypeName, int size, byte precision, byte scale, ParameterDirection direction);

		/// <summary>
		/// Связать команду dalCommand с параметрами.
		/// </summary>
		public void BindDalCommand(DalCommand command) {
			// The null check comes first so that Bind overrides can assume the command is not
			// null.
			if(command is null) throw new ArgumentNullException(nameof(command));
			this.Bind(command);
		}

		/// <summary>
		/// Получить значения выполнения команды dalCommand.
		/// </summary>
		public void UnbindDalCommand(DalCommand command) {
			if(command is null) throw new ArgumentNullException(nameof(command));
			// Output values are read before the Oracle parameters are disposed, because after
			// Clear they can no longer be read.
			this.Unbind(command);
			if(command.Command is OracleCommand oracleParameter) {
				try {
					foreach(OracleParameter param in oracleParameter.Parameters) {
						try {
							// Disposal errors for a single parameter are ignored so that the rest
							// are still disposed.
							param.Dispose();
						} catch(Exception) { }
					}
					// After this the command has no parameters, so it cannot be bound or unbound
					// again by name or index.
					oracleParameter.Parameters.Clear();
				} catch(Exception ex) {
					throw new DalUnbindException(this.DalCommandId, $"OracleCommand", ex);
				}
			}
		}

		/// <summary>
		/// Метод для добавления пользовательских обработчиков перед выполнением команды.
		/// </summary>
		/// <param name="command">Вызывающая команда.</param>
		protected void BeforeBind(DalCommand command) {
			if(command is null) throw new ArgumentNullException(nameof(command));
		}

		/// <summary>
		/// Метод для добавления пользовательских обработчиков после выполнения команды.
		/// </summary>
		/// <param name="command">Вызывающая команда.</param>
		protected void AfterBind(DalCommand command) {
			if(command is null) throw new ArgumentNullException(nameof(command));
		}

		/// <summary>
		/// Метод для добавления пользовательских обработчиков перед выполнением команды.
		/// </summary>
		/// <param name="command">Вызывающая команда.</param>
		protected void BeforeUnBind(DalCommand command) {
			if(command is null) throw new ArgumentNullException(nameof(command));
		}

		/// <summary>
		/// Метод для добавления пользовательских обработчиков после выполнения команды.
		/// </summary>
		/// <param name="command">Вызывающая команда.</param>
		protected void AfterUnBind(DalCommand command) {
			if(command is null) throw new ArgumentNullException(nameof(command));
		}
	}
}
