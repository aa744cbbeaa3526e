// Stands in for Oracle.DataAccess.Client (the unmanaged ODP.NET provider), which no package registry serves:
// OracleCommand, OracleParameter(+Collection), OracleDbType, OracleDataReader and OracleException, built on the
// System.Data.Common base classes. There is no Oracle client here: a command runs on the connection it is given
// (its text and parameters are copied to a command of that connection's provider); without one it fails as a
// provider does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client
{
	/// <summary>Oracle parameter types (names are given to Enum.Parse by the DAL).</summary>
	public enum OracleDbType
	{
		Blob, Byte, Char, Clob, Date, Decimal, Double, Int16, Int32, Int64, NChar, NClob, NVarchar2, Raw,
		Single, TimeStamp, Varchar2, XmlType
	}

	/// <summary>A parameter of an Oracle command.</summary>
	public sealed class OracleParameter : DbParameter, IDisposable
	{
		private OracleDbType oracleDbType = OracleDbType.Varchar2;

		public OracleParameter() {}

		public OracleParameter(string parameterName, OracleDbType type, int size)
		{
			this.ParameterName = parameterName;
			this.OracleDbType = type;
			this.Size = size;
		}

		public OracleDbType OracleDbType
		{
			get { return this.oracleDbType; }
			set { this.oracleDbType = value; }
		}

		public override DbType DbType
		{
			get
			{
				switch (this.oracleDbType)
				{
					case OracleDbType.Blob:
					case OracleDbType.Raw: return DbType.Binary;
					case OracleDbType.Byte: return DbType.Byte;
					case OracleDbType.Date:
					case OracleDbType.TimeStamp: return DbType.DateTime;
					case OracleDbType.Decimal: return DbType.Decimal;
					case OracleDbType.Double: return DbType.Double;
					case OracleDbType.Single: return DbType.Single;
					case OracleDbType.Int16: return DbType.Int16;
					case OracleDbType.Int32: return DbType.Int32;
					case OracleDbType.Int64: return DbType.Int64;
					case OracleDbType.XmlType: return DbType.Xml;
					default: return DbType.String;
				}
			}
			set
			{
				switch (value)
				{
					case DbType.Binary: this.oracleDbType = OracleDbType.Raw; break;
					case DbType.Byte: this.oracleDbType = OracleDbType.Byte; break;
					case DbType.Date:
					case DbType.DateTime: this.oracleDbType = OracleDbType.Date; break;
					case DbType.Decimal:
					case DbType.Currency: this.oracleDbType = OracleDbType.Decimal; break;
					case DbType.Double: this.oracleDbType = OracleDbType.Double; break;
					case DbType.Single: this.oracleDbType = OracleDbType.Single; break;
					case DbType.Int16: this.oracleDbType = OracleDbType.Int16; break;
					case DbType.Int32: this.oracleDbType = OracleDbType.Int32; break;
					case DbType.Int64: this.oracleDbType = OracleDbType.Int64; break;
					case DbType.Xml: this.oracleDbType = OracleDbType.XmlType; break;
					default: this.oracleDbType = OracleDbType.Varchar2; break;
				}
			}
		}

		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override object Value { get; set; }
		public override int Size { get; set; }
		public override byte Precision { get; set; }
		public override byte Scale { get; set; }

		public override void ResetDbType()
		{
			this.oracleDbType = OracleDbType.Varchar2;
		}

		/// <summary>Value as a plain CLR value (Oracle types are unwrapped, their null is DBNull).</summary>
		internal object ClrValue
		{
			get
			{
				var oracle = this.Value as IOracleValue;
				if (oracle != null) return oracle.IsNull ? DBNull.Value : oracle.ClrValue;
				return this.Value ?? DBNull.Value;
			}
		}

		public void Dispose()
		{
			this.Value = null;
		}
	}

	/// <summary>The parameters of an Oracle command.</summary>
	public sealed class OracleParameterCollection : DbParameterCollection
	{
		private readonly List<OracleParameter> items = new List<OracleParameter>();

		public new OracleParameter this[int index]
		{
			get { return this.items[index]; }
			set { this.items[index] = value; }
		}

		public new OracleParameter this[string parameterName]
		{
			get
			{
				int index = this.IndexOf(parameterName);
				if (index < 0) throw new IndexOutOfRangeException("Параметр [" + parameterName + "] не найден.");
				return this.items[index];
			}
			set { this.items[this.IndexOf(parameterName)] = value; }
		}

		public OracleParameter Add(OracleParameter parameter)
		{
			this.items.Add(parameter ?? throw new ArgumentNullException(nameof(parameter)));
			return parameter;
		}

		public override int Count => this.items.Count;
		public override object SyncRoot => ((ICollection)this.items).SyncRoot;
		public override int Add(object value) { this.Add((OracleParameter)value); return this.items.Count - 1; }
		public override void AddRange(Array values) { foreach (object value in values) this.Add(value); }
		public override void Clear() => this.items.Clear();
		public override bool Contains(object value) => this.items.Contains(value as OracleParameter);
		public override bool Contains(string value) => this.IndexOf(value) >= 0;
		public override void CopyTo(Array array, int index) => ((ICollection)this.items).CopyTo(array, index);
		public override IEnumerator GetEnumerator() => this.items.GetEnumerator();
		public override int IndexOf(object value) => this.items.IndexOf(value as OracleParameter);
		public override int IndexOf(string parameterName) => this.items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
		public override void Insert(int index, object value) => this.items.Insert(index, (OracleParameter)value);
		public override void Remove(object value) => this.items.Remove(value as OracleParameter);
		public override void RemoveAt(int index) => this.items.RemoveAt(index);
		public override void RemoveAt(string parameterName) => this.items.RemoveAt(this.IndexOf(parameterName));
		protected override DbParameter GetParameter(int index) => this.items[index];
		protected override DbParameter GetParameter(string parameterName) => this[parameterName];
		protected override void SetParameter(int index, DbParameter value) => this.items[index] = (OracleParameter)value;
		protected override void SetParameter(string parameterName, DbParameter value) => this[parameterName] = (OracleParameter)value;
	}

	/// <summary>An Oracle command: text and parameters, run on the connection it is given.</summary>
	public sealed class OracleCommand : DbCommand
	{
		private readonly OracleParameterCollection parameters = new OracleParameterCollection();

		public new OracleParameterCollection Parameters => this.parameters;

		public override string CommandText { get; set; }
		/// <summary>
		/// CommandTimeout defaults to 30 seconds in this stub, unlike ODP.NET, whose OracleCommand
		/// defaults to 0 (no limit). The value is copied to the provider command, so a long call
		/// can time out here where it would not under ODP.NET.
		/// </summary>
		public override int CommandTimeout { get; set; } = 30;
		public override CommandType CommandType { get; set; } = CommandType.Text;
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		protected override DbConnection DbConnection { get; set; }
		protected override DbParameterCollection DbParameterCollection => this.parameters;
		protected override DbTransaction DbTransaction { get; set; }

		/// <summary>
		/// Cancel does nothing in this stub, unlike ODP.NET, which asks the server to stop the
		/// running command, so a command started through this class cannot be cancelled.
		/// </summary>
		public override void Cancel() {}
		public override void Prepare() {}

		protected override DbParameter CreateDbParameter() => new OracleParameter();

		public override int ExecuteNonQuery()
		{
			using (var command = this.CreateProviderCommand())
			{
				int result = command.ExecuteNonQuery();
				this.CopyOutputs(command);
				return result;
			}
		}

		public override object ExecuteScalar()
		{
			using (var command = this.CreateProviderCommand())
			{
				object result = command.ExecuteScalar();
				this.CopyOutputs(command);
				return result;
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			var command = this.CreateProviderCommand();
			return new OracleDataReader(command.ExecuteReader(behavior));
		}

		private DbCommand CreateProviderCommand()
		{
			if (this.DbConnection == null) throw new InvalidOperationException("Соединение с БД не задано.");
			if (this.DbConnection.State != ConnectionState.Open) throw new InvalidOperationException("Соединение с БД не открыто.");
			DbCommand command = this.DbConnection.CreateCommand();
			command.CommandText = this.CommandText;
			command.CommandType = this.CommandType;
			command.CommandTimeout = this.CommandTimeout;
			command.Transaction = this.DbTransaction;
			foreach (OracleParameter source in this.parameters)
			{
				DbParameter target = command.CreateParameter();
				target.ParameterName = source.ParameterName;
				target.DbType = source.DbType;
				target.Direction = source.Direction;
				target.Size = source.Size;
				target.Value = source.ClrValue;
				command.Parameters.Add(target);
			}
			return command;
		}

		private void CopyOutputs(DbCommand command)
		{
			for (int i = 0; i < this.parameters.Count; i++)
			{
				OracleParameter parameter = this.parameters[i];
				if (parameter.Direction == ParameterDirection.Input) continue;
				parameter.Value = OracleDataReader.ToOracleValue(command.Parameters[i].Value, parameter.OracleDbType);
			}
		}
	}

	/// <summary>Reads the rows of an Oracle command; <see cref="GetOracleValue"/> gives Oracle types.</summary>
	public sealed class OracleDataReader : DbDataReader
	{
		private readonly DbDataReader reader;

		internal OracleDataReader(DbDataReader reader)
		{
			this.reader = reader;
		}

		/// <summary>Value of a column as an Oracle type (its null state kept instead of DBNull).</summary>
		public object GetOracleValue(int i)
		{
			// The Oracle type is chosen from the provider's CLR field type, so only byte[],
			// DateTime, decimal and string columns are wrapped; int, double and other columns come
			// back as plain CLR values. ODP.NET instead gives an Oracle type, such as
			// OracleDecimal for numbers, for every column.
			return ToOracleValue(this.reader.GetValue(i), this.reader.GetFieldType(i));
		}

		internal static object ToOracleValue(object value, OracleDbType type)
		{
			switch (type)
			{
				case OracleDbType.Blob:
				case OracleDbType.Raw: return value is DBNull || value == null ? OracleBinary.Null : new OracleBinary((byte[])value);
				case OracleDbType.Date:
				case OracleDbType.TimeStamp: return value is DBNull || value == null ? OracleDate.Null : new OracleDate(Convert.ToDateTime(value));
				case OracleDbType.Decimal: return value is DBNull || value == null ? OracleDecimal.Null : new OracleDecimal(Convert.ToDecimal(value));
				case OracleDbType.Char:
				case OracleDbType.Clob:
				case OracleDbType.NChar:
				case OracleDbType.NClob:
				case OracleDbType.NVarchar2:
				case OracleDbType.Varchar2: return value is DBNull || value == null ? OracleString.Null : new OracleString(Convert.ToString(value));
				default: return value;
			}
		}

		private static object ToOracleValue(object value, Type type)
		{
			if (type == typeof(byte[])) return ToOracleValue(value, OracleDbType.Raw);
			if (type == typeof(DateTime)) return ToOracleValue(value, OracleDbType.Date);
			if (type == typeof(decimal)) return ToOracleValue(value, OracleDbType.Decimal);
			if (type == typeof(string)) return ToOracleValue(value, OracleDbType.Varchar2);
			return value;
		}

		public override object this[int ordinal] => this.reader[ordinal];
		public override object this[string name] => this.reader[name];
		public override int Depth => this.reader.Depth;
		public override int FieldCount => this.reader.FieldCount;
		public override bool HasRows => this.reader.HasRows;
		public override bool IsClosed => this.reader.IsClosed;
		public override int RecordsAffected => this.reader.RecordsAffected;
		public override bool GetBoolean(int ordinal) => this.reader.GetBoolean(ordinal);
		public override byte GetByte(int ordinal) => this.reader.GetByte(ordinal);
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => this.reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
		public override char GetChar(int ordinal) => this.reader.GetChar(ordinal);
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => this.reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
		public override string GetDataTypeName(int ordinal) => this.reader.GetDataTypeName(ordinal);
		public override DateTime GetDateTime(int ordinal) => this.reader.GetDateTime(ordinal);
		public override decimal GetDecimal(int ordinal) => this.reader.GetDecimal(ordinal);
		public override double GetDouble(int ordinal) => this.reader.GetDouble(ordinal);
		public override IEnumerator GetEnumerator() => ((IEnumerable)this.reader).GetEnumerator();
		public override Type GetFieldType(int ordinal) => this.reader.GetFieldType(ordinal);
		public override float GetFloat(int ordinal) => this.reader.GetFloat(ordinal);
		public override Guid GetGuid(int ordinal) => this.reader.GetGuid(ordinal);
		public override short GetInt16(int ordinal) => this.reader.GetInt16(ordinal);
		public override int GetInt32(int ordinal) => this.reader.GetInt32(ordinal);
		public override long GetInt64(int ordinal) => this.reader.GetInt64(ordinal);
		public override string GetName(int ordinal) => this.reader.GetName(ordinal);
		public override int GetOrdinal(string name) => this.reader.GetOrdinal(name);
		public override string GetString(int ordinal) => this.reader.GetString(ordinal);
		public override object GetValue(int ordinal) => this.reader.GetValue(ordinal);
		public override int GetValues(object[] values) => this.reader.GetValues(values);
		public override bool IsDBNull(int ordinal) => this.reader.IsDBNull(ordinal);
		public override bool NextResult() => this.reader.NextResult();
		public override bool Read() => this.reader.Read();
		public override DataTable GetSchemaTable() => this.reader.GetSchemaTable();
		public override void Close() => this.reader.Close();
	}

	/// <summary>An error reported by the Oracle provider.</summary>
	[Serializable]
	public sealed class OracleException : DbException
	{
	}
}
