// Stands in for Oracle.DataAccess.Types (ODP.NET), which no package registry serves: the value types the DAL
// binds (INullable, OracleString, OracleDecimal, OracleDate, OracleBinary), each a value or the type's Null; reading the
// value of Null throws OracleNullValueException as the provider does.
using System;

namespace Oracle.DataAccess.Types
{
	/// <summary>An Oracle value that may be null.</summary>
	public interface INullable
	{
		bool IsNull { get; }
	}

	/// <summary>The value as a CLR value (used by the command stand-in to unwrap values).</summary>
	internal interface IOracleValue : INullable
	{
		object ClrValue { get; }
	}

	/// <summary>Thrown when the value of an Oracle null is read.</summary>
	[Serializable]
	public sealed class OracleNullValueException : InvalidOperationException
	{
		public OracleNullValueException() : base("Значение равно Null.") {}
	}

	public struct OracleString : IOracleValue
	{
		public static readonly OracleString Null = new OracleString();
		private readonly string value;
		private readonly bool notNull;

		public OracleString(string value)
		{
			this.value = value;
			this.notNull = value != null;
		}

		public bool IsNull => !this.notNull;
		public string Value => this.notNull ? this.value : throw new OracleNullValueException();
		object IOracleValue.ClrValue => this.value;
	}

	public struct OracleDecimal : IOracleValue
	{
		public static readonly OracleDecimal Null = new OracleDecimal();
		private readonly decimal value;
		private readonly bool notNull;

		public OracleDecimal(decimal value)
		{
			this.value = value;
			this.notNull = true;
		}

		public bool IsNull => !this.notNull;
		public decimal Value => this.notNull ? this.value : throw new OracleNullValueException();
		object IOracleValue.ClrValue => this.value;
	}

	public struct OracleDate : IOracleValue
	{
		public static readonly OracleDate Null = new OracleDate();
		private readonly DateTime value;
		private readonly bool notNull;

		public OracleDate(DateTime value)
		{
			// Oracle DATE keeps whole seconds.
			this.value = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
			this.notNull = true;
		}

		public bool IsNull => !this.notNull;
		public DateTime Value => this.notNull ? this.value : throw new OracleNullValueException();
		object IOracleValue.ClrValue => this.value;
	}

	public struct OracleBinary : IOracleValue
	{
		public static readonly OracleBinary Null = new OracleBinary();
		private readonly byte[] value;

		public OracleBinary(byte[] value)
		{
			this.value = value;
		}

		public bool IsNull => this.value == null;
		public byte[] Value => this.value ?? throw new OracleNullValueException();
		object IOracleValue.ClrValue => this.value;
	}
}
