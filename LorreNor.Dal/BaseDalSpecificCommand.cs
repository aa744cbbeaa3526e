namespace LorreNor.Dal {
	using System;
	using System.Data.Common;
	using System.Data.SqlClient;
	using Oracle.DataAccess.Client;

	/// <summary>
	/// Базовый класс для сохранения дополнительной информации о команде.
	/// </summary>
	public abstract class BaseDalSpecificCommand : DalCommandFactory {

		/// <summary>
		/// Провайдер.
		/// </summary>
		protected DalSupportedProvider Provider {
			get {
				// Each read builds a whole new command just to inspect its type, so every New*
				// helper below that reads Provider pays for one command creation.
				DbCommand _command = this.CreateCommand().Command;
				if(_command is SqlCommand) {
					return DalSupportedProvider.Sql;
				} else if(_command is OracleCommand) {
					return DalSupportedProvider.Oracle;
				} else {
					// Only SqlCommand and OracleCommand are recognised; any other command type
					// makes the provider-aware helpers throw.
					throw new InvalidOperationException("Недопустимый тип команды");
				} //if
			}
		}

		/// <summary>
		/// Создать параметр на основе DalBinary.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalBinary NewDalBinary(long maxSize, string name) {
			// Binary, date-time, decimal and string wrappers receive the provider because their
			// handling depends on it; the remaining helpers never read Provider and so never
			// create a command.
			return new DalBinary(maxSize, name, this.Provider);
		}

		/// <summary>
		/// Создать параметр на основе DalDateTime.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalDateTime NewDalDateTime(long maxSize, string name) {
			return new DalDateTime(maxSize, name, this.Provider);
		}

		/// <summary>
		/// Создать параметр на основе DalDecimal.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalDecimal NewDalDecimal(long maxSize, string name) {
			return new DalDecimal(maxSize, name, this.Provider);
		}

		/// <summary>
		/// Создать параметр на основе DalString.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalString NewDalString(long maxSize, string name) {
			return new DalString(maxSize, name, this.Provider);
		}

		/// <summary>
		/// Создать параметр на основе DalBoolean.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalBoolean NewDalBoolean(long maxSize, string name) {
			// maxSize and name are passed straight through; no range check happens here.
			return new DalBoolean(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalByte.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalByte NewDalByte(long maxSize, string name) {
			return new DalByte(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalDouble.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalDouble NewDalDouble(long maxSize, string name) {
			return new DalDouble(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalGuid.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalGuid NewDalGuid(long maxSize, string name) {
			return new DalGuid(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalInt16.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalInt16 NewDalInt16(long maxSize, string name) {
			return new DalInt16(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalInt32.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalInt32 NewDalInt32(long maxSize, string name) {
			return new DalInt32(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalInt64.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalInt64 NewDalInt64(long maxSize, string name) {
			return new DalInt64(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalMoney.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalMoney NewDalMoney(long maxSize, string name) {
			return new DalMoney(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalSingle.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalSingle NewDalSingle(long maxSize, string name) {
			return new DalSingle(maxSize, name);
		}

		/// <summary>
		/// Создать параметр на основе DalXml.
		/// </summary>
		/// <param name="maxSize">Максимальный размер поля в байтах.</param>
		/// <param name="name">Имя параметра.</param>
		/// <returns>Созданный объект.</returns>
		protected DalXml NewDalXml(long maxSize, string name) {
			return new DalXml(maxSize, name);
		}
	}
}
