/*
 * Publishes wrapper types for common built-in values. Each PublishedType attribute gives a fixed
 * published name, version "1.0" and a Russian display name. Each wrapper has a parameterless
 * constructor and one that hands the value to its base class, which decides how the value is kept.
 * Most wrap value types through AbstractStructValueType. StringType and TimeSpanType use other
 * bases.
 */
using System;
using GalveBex.Integration;

namespace LorreNor.GenericPlatform.Entities
{
	/// <summary>
	/// The parameterless constructor leaves the value to the base class default, and [Serializable]
	/// allows runtime serialization of instances.
	/// </summary>
	[Serializable]
	[PublishedType("Boolean", "1.0", DisplayName = "флаг")]
	public class BooleanType : AbstractStructValueType<bool>
	{
		public BooleanType()
		{
		}

		public BooleanType(bool value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Byte", "1.0", DisplayName = "байт")]
	public class ByteType : AbstractStructValueType<byte>
	{
		public ByteType()
		{
		}

		public ByteType(byte value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("DateTime", "1.0", DisplayName = "дата время")]
	public class DateTimeType : AbstractStructValueType<DateTime>
	{
		public DateTimeType()
		{
		}

		public DateTimeType(DateTime value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Decimal", "1.0", DisplayName = "целое")]
	public class DecimalType : AbstractStructValueType<decimal>
	{
		public DecimalType()
		{
		}

		public DecimalType(decimal value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Double", "1.0", DisplayName = "двойная точность")]
	public class DoubleType : AbstractStructValueType<double>
	{
		public DoubleType()
		{
		}

		public DoubleType(double value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Float", "1.0", DisplayName = "с плавающей запятой")]
	public class FloatType : AbstractStructValueType<float>
	{
		public FloatType()
		{
		}

		public FloatType(float value) : base(value)
		{
		}
	}

	/// <summary>
	/// The published name, GlobalRecordId, differs from the class name, because the attribute
	/// carries it.
	/// </summary>
	[Serializable]
	[PublishedType("GlobalRecordId", "1.0", DisplayName = "глобальный идентификтор записи")]
	public class GlobalRecordIdValueType : AbstractStructValueType<GlobalRecordId>
	{
		public GlobalRecordIdValueType()
		{
		}

		public GlobalRecordIdValueType(GlobalRecordId value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Guid", "1.0", DisplayName = "идентификатор")]
	public class GuidType : AbstractStructValueType<Guid>
	{
		public GuidType()
		{
		}

		public GuidType(Guid value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Int16", "1.0", DisplayName = "короткий целый")]
	public class Int16Type : AbstractStructValueType<short>
	{
		public Int16Type()
		{
		}

		public Int16Type(short value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Int32", "1.0", DisplayName = "целый")]
	public class Int32Type : AbstractStructValueType<int>
	{
		public Int32Type()
		{
		}

		public Int32Type(int value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("Int64", "1.0", DisplayName = "длинный целый")]
	public class Int64Type : AbstractStructValueType<long>
	{
		public Int64Type()
		{
		}

		public Int64Type(long value) : base(value)
		{
		}
	}

	/// <summary>
	/// SByteType shares ByteType's display name, so only the published name "SByte" tells them
	/// apart.
	/// </summary>
	[Serializable]
	[PublishedType("SByte", "1.0", DisplayName = "байт")]
	public class SByteType : AbstractStructValueType<sbyte>
	{
		public SByteType()
		{
		}

		public SByteType(sbyte value) : base(value)
		{
		}
	}

	/// <summary>
	/// String is a reference type, so it goes through AbstractObjectValueType rather than the
	/// struct base.
	/// </summary>
	[Serializable]
	[PublishedType("String", "1.0", DisplayName = "строковый")]
	public class StringType : AbstractObjectValueType<string>
	{
		public StringType()
		{
		}

		public StringType(string value) : base(value)
		{
		}
	}

	/// <summary>
	/// TimeSpan is a struct, yet this wrapper derives from AbstractPublishingValueType instead of
	/// AbstractStructValueType.
	/// </summary>
	[Serializable]
	[PublishedType("TimeSpan", "1.0", DisplayName = "интервал времени")]
	public class TimeSpanType : AbstractPublishingValueType<TimeSpan>
	{
		public TimeSpanType()
		{
		}

		public TimeSpanType(TimeSpan value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("UInt16", "1.0", DisplayName = "короткий беззнаковый целый")]
	public class UInt16Type : AbstractStructValueType<ushort>
	{
		public UInt16Type()
		{
		}

		public UInt16Type(ushort value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("UInt32", "1.0", DisplayName = "беззнаковый целый")]
	public class UInt32Type : AbstractStructValueType<uint>
	{
		public UInt32Type()
		{
		}

		public UInt32Type(uint value) : base(value)
		{
		}
	}

	[Serializable]
	[PublishedType("UInt64", "1.0", DisplayName = "длинный беззнаковый целый")]
	public class UInt64Type : AbstractStructValueType<ulong>
	{
		public UInt64Type()
		{
		}

		public UInt64Type(ulong value) : base(value)
		{
		}
	}
}
