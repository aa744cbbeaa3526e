using System;
using System.Data;

namespace LorreNor.Dal
{
	/// <summary>
	/// Результат выполнения команды: читатель данных провайдера БД.
	/// </summary>
	public sealed class DalResult : IDisposable
	{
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
			return this.reader as TReader
				?? throw new InvalidCastException("Читатель результата имеет тип [" + this.ReaderType + "], а не [" + typeof(TReader) + "].");
		}

		public int RecordsAffected => this.reader.RecordsAffected;

		public bool Read() => this.reader.Read();

		public int GetOrdinal(string name) => this.reader.GetOrdinal(name);

		public object GetValue(int ordinal) => this.reader.GetValue(ordinal);

		/// <summary>
		/// Читает текущий набор строк в таблицу.
		/// </summary>
		public DataTable ToDataTable()
		{
			var table = new DataTable();
			table.Load(this.reader);
			return table;
		}

		public void Close() => this.reader.Close();

		public void Dispose() => this.reader.Dispose();
	}
}
