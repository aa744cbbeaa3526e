/*
 * Wraps a provider's data reader, and every IDataReader member forwards to it unchanged. The extra
 * members expose the provider reader's type, cast back to a concrete provider reader, or load the
 * current row set into a DataTable.
 */
using System;
using System.Data;

namespace LorreNor.Dal
{
	/// <summary>
	/// Результат выполнения команды: читатель данных провайдера БД (сам является <see cref="IDataReader"/>,
	/// все чтение передается читателю провайдера).
	/// </summary>
	public sealed class DalResult : IDataReader
	{
		/// <summary>
		/// Close and Dispose on the wrapper act on this reader, so disposing a DalResult releases
		/// the provider reader.
		/// </summary>
		private readonly IDataReader reader;

		public DalResult(IDataReader reader)
		{
			this.reader = reader ?? throw new ArgumentNullException(nameof(reader));
		}

		/// <summary>
		/// Тип читателя провайдера (SqlDataReader, OracleDataReader ...).
		/// </summary>
		public Type ReaderType => this.reader.GetType();

		/// <summary>
		/// Читатель провайдера указанного типа.
		/// </summary>
		public TReader GetTypedReader<TReader>() where TReader : class, IDataReader
		{
			// Uses as, so TReader may also be a base class or interface that the provider reader
			// implements; a mismatch throws InvalidCastException naming both types rather than
			// returning null.
			return this.reader as TReader
				?? throw new InvalidCastException("Читатель результата имеет тип [" + this.ReaderType + "], а не [" + typeof(TReader) + "].");
		}

		/// <summary>
		/// Читает текущий набор строк в таблицу.
		/// </summary>
		public DataTable ToDataTable()
		{
			// DataTable.Load consumes the current result set and moves the reader on to the next
			// one. A second ToDataTable call therefore reads the following result set, not the
			// same rows.
			var table = new DataTable();
			table.Load(this.reader);
			return table;
		}

		#region IDataReader

		public int RecordsAffected => this.reader.RecordsAffected;

		public bool IsClosed => this.reader.IsClosed;

		public int Depth => this.reader.Depth;

		public int FieldCount => this.reader.FieldCount;

		public object this[int i] => this.reader[i];

		public object this[string name] => this.reader[name];

		/// <summary>
		/// Read and NextResult move the same cursor that ToDataTable and any typed reader from
		/// GetTypedReader use, so mixing them advances one shared position.
		/// </summary>
		public bool Read() => this.reader.Read();

		public bool NextResult() => this.reader.NextResult();

		public DataTable GetSchemaTable() => this.reader.GetSchemaTable();

		public void Close() => this.reader.Close();

		public void Dispose() => this.reader.Dispose();

		public int GetOrdinal(string name) => this.reader.GetOrdinal(name);

		public string GetName(int i) => this.reader.GetName(i);

		public string GetDataTypeName(int i) => this.reader.GetDataTypeName(i);

		public Type GetFieldType(int i) => this.reader.GetFieldType(i);

		public object GetValue(int i) => this.reader.GetValue(i);

		public int GetValues(object[] values) => this.reader.GetValues(values);

		public bool IsDBNull(int i) => this.reader.IsDBNull(i);

		public bool GetBoolean(int i) => this.reader.GetBoolean(i);

		public byte GetByte(int i) => this.reader.GetByte(i);

		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => this.reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length);

		public char GetChar(int i) => this.reader.GetChar(i);

		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) => this.reader.GetChars(i, fieldoffset, buffer, bufferoffset, length);

		public Guid GetGuid(int i) => this.reader.GetGuid(i);

		public short GetInt16(int i) => this.reader.GetInt16(i);

		public int GetInt32(int i) => this.reader.GetInt32(i);

		public long GetInt64(int i) => this.reader.GetInt64(i);

		public float GetFloat(int i) => this.reader.GetFloat(i);

		public double GetDouble(int i) => this.reader.GetDouble(i);

		public string GetString(int i) => this.reader.GetString(i);

		public decimal GetDecimal(int i) => this.reader.GetDecimal(i);

		public DateTime GetDateTime(int i) => this.reader.GetDateTime(i);

		public IDataReader GetData(int i) => this.reader.GetData(i);

		#endregion
	}
}
