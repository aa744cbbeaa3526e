namespace LorreNor.Dal {
	using System;
	using System.Data.SqlClient;
	using Oracle.DataAccess.Client;

	/// <summary>
	/// Представление записи из результирующего набора.
	/// </summary>
	public class BaseResultRecord {
		DalResult internalReader;
		DalCommandId commandId;
		ColumnOrderInfo[] columns;
		long rowNum;

		/// <summary>
		/// Псевдоним объекта БД, из которых получен результирующий набор, к которому принадлежит данная запись.
		/// </summary>
		[Obsolete("Данное свойство устарело.", true)]
		public ReadOnlyDalObjectName DalOwnerObjectName {
			get {
				// The null-conditional returns null when the record was never bound to a command.
				return this.commandId?.Name;
			}
		}

		/// <summary>
		/// Позиция записи в результирующем наборе.
		/// </summary>
		public long RowNum {
			get { return this.rowNum; }
			internal set { this.rowNum = value; }
		}

		/// <summary>
		/// <inheritdoc cref="DalResultset.Reader"/>
		/// </summary>
		internal DalResult InternalReader {
			get { return this.internalReader; }
		}

		/// <summary>
		/// Связывает результат работы DalCommandFactory и объект записи.
		/// </summary>
		/// <param name="reader">Строка результата.</param>
		/// <param name="objectName">Объект БД, из которого получен результат.</param>
		[Obsolete("Deprecate. Use: internal void BindToReader(DalResult reader, DalCommandId commandId)", false)]
		public void BindToReader(DalResult reader, ReadOnlyDalObjectName objectName) {
			this.commandId = objectName.CommandId;
			this.internalReader = reader;
			// A null reader is stored without mapping columns, so ordinals keep whatever values
			// they had before.
			if(this.internalReader != null) { this.BindColumns(); }
		}

		/// <summary>
		/// Связывает результат работы DalCommandFactory и объект записи.
		/// </summary>
		/// <param name="reader">Строка результата.</param>
		/// <param name="newCommandId">Объект БД, из которого получен результат.</param>
		public void BindToReader(DalResult reader, DalCommandId newCommandId) {
			this.commandId = newCommandId;
			this.internalReader = reader;
			if(this.internalReader != null) { this.BindColumns(); }
		}

		/// <summary>
		/// <inheritdoc cref="DalCommand.CommandId"/>
		/// </summary>
		internal DalCommandId CommandId {
			get { return this.commandId; }
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		public BaseResultRecord() {
			// An empty array means a record with no column keys binds with no work and never
			// returns null from GetColumnsOrderInfo.
			this.columns = Array.Empty<ColumnOrderInfo>();
			this.rowNum = 0;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="columns">Массив с описанием столбцов, их порядка и ключей в результирующем запросе.</param>
		public BaseResultRecord(ColumnOrderInfo[] columns) : this() {
			this.InitColumns(columns);
		}

		/// <summary>
		/// Связывает информацию о столбцах со порядком их в наборе данных.
		/// </summary>
		public void BindColumns() {
			// The message passed is the member name and nothing more.
			if(this.internalReader == null) throw new DalException("this.InternalReader");
			// Remembers the column being resolved so that the failure can name it.
			var currentColumn = string.Empty;
			try {
				for(var i = 0; i < this.columns.Length; i++) {
					currentColumn = this.columns[i].Name;
					// Each entry is replaced by one holding the reader ordinal, so binding a
					// second time looks the same names up again; duplicate names resolve to the
					// same ordinal.
					this.columns[i] = new ColumnOrderInfo(this.internalReader.GetOrdinal(currentColumn), currentColumn);
				}
			} catch(IndexOutOfRangeException ex) {
				// GetOrdinal signals an unknown name with IndexOutOfRangeException, which is
				// turned into DalColumnNotFoundException here.
				throw new DalColumnNotFoundException(this.commandId, currentColumn, ex);
			}
		}

		/// <summary>
		/// Инициализирует массив ключей колонок.
		/// </summary>
		/// <param name="newColumns">Массив ключей столбцов.</param>
		public void InitColumns(ColumnOrderInfo[] newColumns) {
			// Null is stored as an empty array so that later loops and Clone never see null.
			this.columns = newColumns ?? Array.Empty<ColumnOrderInfo>();
		}

		/// <summary>
		/// Получает значение поля записи.
		/// </summary>
		/// <param name="index">Порядковый номер поля (их может быть несколько заданных в наборе результата запроса).</param>
		/// <returns>Значение.</returns>
		protected object GetValue(int index) {
			try {
				var rr = this.internalReader;

				// Provider-specific getters keep SqlTypes or Oracle types, with their null state,
				// instead of CLR values and DBNull.
				if(rr.ReaderType == typeof(SqlDataReader)) {
					// index selects an entry in the columns array; its Order is the reader ordinal
					// set by BindColumns.
					return rr.GetTypedReader<SqlDataReader>().GetSqlValue(this.columns[index].Order);
				} else if(rr.ReaderType == typeof(OracleDataReader)) {
					return rr.GetTypedReader<OracleDataReader>().GetOracleValue(this.columns[index].Order);
				} else { return rr.GetValue(this.columns[index].Order); }
			} catch(SqlException ex) {
				throw new DalReadException(this.commandId, ex);
			} catch(OracleException ex) {
				throw new DalReadException(this.commandId, ex);
			}
		}

		/// <summary>
		/// Возвращает массив ключей (их порядок и имена).
		/// </summary>
		/// <returns>Экземпляр массива - копия массива ключей столбцов.</returns>
		protected ColumnOrderInfo[] GetColumnsOrderInfo() {
			// A shallow copy is enough because ColumnOrderInfo is an immutable struct, so callers
			// cannot change the stored mapping.
			return (ColumnOrderInfo[])this.columns.Clone();
		}

		/// <summary>
		/// Вызывает метод загрузки DAL слоем всех данных из DataReader.
		/// </summary>
		internal void LoadFullReader(Action<System.Data.IDataReader> loader) {
			if(loader is null) throw new ArgumentNullException(nameof(loader));
			// The loader receives the reader as it stands and can move it to any row.
			loader(this.internalReader);
		}
	}
}
