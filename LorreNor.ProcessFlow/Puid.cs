using System;

namespace LorreNor.ProcessFlow
{	
	/// <summary>
	/// Использование формата Puid полностью совместимо со стандартами .NET и с любым кодом, 
	/// в котором используется Guid («сырые» байты идентичны).
	/// </summary>
	/// <remarks>
	/// КРИТИЧЕСКИ ВАЖНО!!! 
	/// При изменении данного класса следует убедиться, что нет зависимых модулей в которых от разработчиков 
	/// не ожидается реализовывать специализированые обработчики сериализации
	/// </remarks>
	[Serializable]		// сериализация/десериализация происходит автоматически .NET
	internal struct Puid: IFormattable, IComparable, IComparable<Puid>, IEquatable<Puid>
	{
		/// <summary>
		/// Пустое значение Puid (все равно Guid.Empty)
		/// </summary>
		public static readonly Puid Empty = (Puid) Guid.Empty;

		/// <summary>
		/// Byte layout, the same as ToByteArray: 0 typeId, 1-2 pfDay, 3 pfInstance, 4-9 the low 48
		/// bits of sequenceNumber, 10-13 hostId, 14-15 sessionId. Every multi-byte part is
		/// little-endian.
		/// </summary>
		private readonly byte typeId; // Тип объекта
		private readonly ushort pfDay; // Номер дня модели
		private readonly uint hostId; // Идентификатор узла или группы узлов (кластера) на котором запущено
		
		private readonly ushort sessionId; // Сессия обработки
		/// <summary>
		/// Bits 56-63 hold pfInstance. Bits 48-55 have no place in the 16-byte form, and neither
		/// constructor ever sets them.
		/// </summary>
		private readonly ulong sequenceNumber; // Порядковый номер сформированный в пределах дня исполнения, сессии обработки и одного бита "номера экземпляра исполнения процесс-модели"

		/// <summary>
		/// Максимально возможный порядковый номер (Byte.MaxValue * Byte.MaxValue * UInt32.MaxValue).
		/// </summary>
		public const ulong MaxSequenceNumber = 279280248357375UL;
#pragma warning disable 3021

		[CLSCompliant(false)]
		public Puid (Byte typeId, UInt16 pfDay, UInt32 hostId, UInt16 sessionId, Byte pfInstance, UInt64 sequenceNumber)
#pragma warning restore 3021
		{
			// The maximum is 255*255*(2^32-1) = 279280248357375, just under 2^48 =
			// 281474976710656. So the value fits bytes 4-9 and leaves bits 48-63 free.
			if (sequenceNumber > MaxSequenceNumber)
				throw new OverflowException ("Sequence Number Overflow. Max = " + MaxSequenceNumber);
			this.typeId = typeId;
			this.pfDay = pfDay;
			this.hostId = hostId;
			this.sessionId = sessionId;

			// pfInstance goes into the top byte and cannot overlap the checked sequence bits.
			// Example: pfInstance 2 with sequence 5 gives 0x0200000000000005.
			this.sequenceNumber = (ulong) pfInstance << 56 | sequenceNumber;
		}

		/// <summary>
		/// Accepts any text Guid(string) accepts. Null or malformed input throws there, before any
		/// field is set.
		/// </summary>
		public Puid (String value) : this (new Guid (value).ToByteArray ())
		{
		}

		public Puid (Guid guid) : this (guid.ToByteArray ())
		{
		}

		/// <summary>
		/// Создает Puid из массива байт в формате Guid.
		/// </summary>
		/// <param name="b">Массив из 16 байт.</param>
		public Puid (Byte[] b)
		{
			if (b == null)
			{
				throw new ArgumentNullException ("b");
			}
			// Exactly 16 bytes, the size of a Guid, so the two forms convert both ways.
			if (b.Length != 16)
			{
				throw new ArgumentException ();
			}

			typeId = b[0];
			pfDay = (UInt16) ((UInt16) (b[2] << 8) | b[1]);
			// Byte 3 becomes the top byte (pfInstance) and bytes 4-9 become the low 48 bits. Bits
			// 48-55 are left zero.
			sequenceNumber =    (ulong) b[3] << 56 | (ulong) b[9] << 40 | (ulong) b[8] << 32 | (ulong) b[7] << 24 | (ulong) b[6] << 16 | (ulong) b[5] << 8 | b[4];
			hostId = (UInt32) (b[13] << 24) | (UInt32) (b[12] << 16) | (UInt32) (b[11] << 8) | b[10];
			sessionId = (UInt16) (b[15] << 8 | b[14]);
		}

		/// <summary>
		/// Возвращает массив байт, который идентичен формату Guid
		/// </summary>
		public Byte[] ToByteArray ()
		{
			// The order must mirror the byte-array constructor field by field. Changing one
			// without the other breaks Guid round-trips of stored ids.
			return new[] {
				typeId,
				(byte)pfDay,
				(byte)(pfDay >> 8),
				(byte) (sequenceNumber >> 56),
				(byte)sequenceNumber,
				(byte)(sequenceNumber >> 8),
				(byte)(sequenceNumber >> 16),
				(byte)(sequenceNumber >> 24),
				(byte)(sequenceNumber >> 32),
				(byte)(sequenceNumber >> 40),
				(byte)hostId,
				(byte)(hostId >> 8),
				(byte)(hostId >> 16),
				(byte)(hostId >> 24),
				(byte)sessionId,
				(byte)(sessionId >> 8),
			};
		}

		/// <summary>
		/// Делает строку из Puid-а
		/// </summary>
		private String ToRaw ()
		{
			// Writes the bytes in array order. Guid "N" text reverses the first 4, next 2 and next
			// 2 bytes, so bytes 01 02 03 04 ... give "01020304..." here but "04030201..." there.
			char[] arr = new char[32]; //делаем массив из 32 символов, по два на каждый из 16 байт
			byte[] bytes = ToByteArray(); //заносим в массив байты Puid-а

			HexToChar (arr, bytes, 0); //преобразуем первый байт в первые два символа массива
			HexToChar (arr, bytes, 1); //и так далее
			HexToChar (arr, bytes, 2);
			HexToChar (arr, bytes, 3);
			HexToChar (arr, bytes, 4);
			HexToChar (arr, bytes, 5);
			HexToChar (arr, bytes, 6);
			HexToChar (arr, bytes, 7);
			HexToChar (arr, bytes, 8);
			HexToChar (arr, bytes, 9);
			HexToChar (arr, bytes, 10);
			HexToChar (arr, bytes, 11);
			HexToChar (arr, bytes, 12);
			HexToChar (arr, bytes, 13);
			HexToChar (arr, bytes, 14);
			HexToChar (arr, bytes, 15);

			return new String (arr, 0, arr.Length);
		}

		/// <summary>
		/// Преобразует 1 байт в 2 символа
		/// </summary>
		private static void HexToChar (char[] arr, byte[] bytes, int bytesOffset)
		{
			// 0x61 is 'a' and 0x30 is '0', so the output is lowercase hex; byte 0xAF gives 'a',
			// 'f'.
			int hi = bytes[bytesOffset] >> 4;
			hi &= 0xF; 
			arr[bytesOffset*2] = (char) ( hi > 9 ? hi - 10 + 0x61 : hi + 0x30); // старшая половина байта

			byte low = bytes[bytesOffset];
			low &= 0xF;
			arr[bytesOffset*2 + 1] = (char) ( low > 9 ? low - 10 + 0x61 : low + 0x30); //Перегоняем каждую половину байта в ее hex-эквивалент
		}

		/// <summary>
		/// Compares the same five fields as operator == and Equals(Puid); keep all three in step.
		/// </summary>
		public override bool Equals (Object o)
		{
			// Если 1-й объект равен Null
			if (o == null || !(o is Puid))
			{
				return false;
			}
			var other = (Puid) o;
			if (other.typeId != typeId)
			{
				return false;
			}
			if (other.pfDay != pfDay)
			{
				return false;
			}
			if (other.hostId != hostId)
			{
				return false;
			}
			if (other.sessionId != sessionId)
			{
				return false;
			}
			if (other.sequenceNumber != sequenceNumber)
			{
				return false;
			}
			return true;
		}

		public Boolean Equals (Puid puid)
		{
			if (puid.typeId != typeId)
			{
				return false;
			}
			if (puid.pfDay != pfDay)
			{
				return false;
			}
			if (puid.hostId != hostId)
			{
				return false;
			}
			if (puid.sessionId != sessionId)
			{
				return false;
			}
			if (puid.sequenceNumber != sequenceNumber)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only called when the values differ, so it never returns 0.
		/// </summary>
		private static int GetResult (ulong me, ulong them)
		{
			return me < them ? -1 : 1;
		}

		/// <exception cref="ArgumentException">value </exception>
		public Int32 CompareTo (Object value)
		{
			// Если 1-й объект равен Null
			if (value == null)
			{
				// Null sorts before every Puid.
				return 1;
			}

			// Any other type throws, a boxed Guid included; convert a Guid to Puid before
			// comparing.
			if (!(value is Puid))
			{
				throw new ArgumentException();
			}

			var other = (Puid) value;

			// The order is typeId, pfDay, sequenceNumber (with pfInstance in its top byte),
			// hostId, sessionId. This is not the byte order of ToByteArray, and CompareTo(Puid)
			// must keep the same order.
			if (other.typeId != typeId)
			{
				return GetResult (typeId, other.typeId);
			}
			if (other.pfDay != pfDay)
			{
				return GetResult (pfDay, other.pfDay);
			}
			if (other.sequenceNumber != sequenceNumber)
			{
				return GetResult (sequenceNumber, other.sequenceNumber);
			}
			if (other.hostId != hostId)
			{
				return GetResult (hostId, other.hostId);
			}
			if (other.sessionId != sessionId)
			{
				return GetResult (sessionId, other.sessionId);
			}
			return 0;
		}

		public Int32 CompareTo (Puid value)
		{
			if (value.typeId != typeId)
			{
				return GetResult (typeId, value.typeId);
			}
			if (value.pfDay != pfDay)
			{
				return GetResult (pfDay, value.pfDay);
			}
			if (value.sequenceNumber != sequenceNumber)
			{
				return GetResult (sequenceNumber, value.sequenceNumber);
			}
			if (value.hostId != hostId)
			{
				return GetResult (hostId, value.hostId);
			}
			if (value.sessionId != sessionId)
			{
				return GetResult (sessionId, value.sessionId);
			}
			return 0;
		}

		public static Boolean operator == (Puid a, Puid b)
		{
			if (a.typeId != b.typeId)
			{
				return false;
			}
			if (a.pfDay != b.pfDay)
			{
				return false;
			}
			if (a.hostId != b.hostId)
			{
				return false;
			}
			if (a.sessionId != b.sessionId)
			{
				return false;
			}
			if (a.sequenceNumber != b.sequenceNumber)
			{
				return false;
			}
			return true;
		}

		public static Boolean operator != (Puid a, Puid b)
		{
			return !(a == b);
		}

		public static implicit operator Puid (Guid value)
		{
			return new Puid (value);
		}

		public static explicit operator Guid (Puid value)
		{
			return new Guid (value.ToByteArray ());
		}

		public override int GetHashCode ()
		{
			// hostId and sessionId are not mixed in, so ids that differ only there share a hash
			// code. Equals still tells them apart.
			return TypeId << 10 ^ this.pfDay << 8 ^ this.sequenceNumber.GetHashCode ();
		}

		public override String ToString ()
		{
			// Same text as the Guid with identical bytes, in the default "D" format.
			return ((Guid) this).ToString ();
		}

		public String ToString (String format)
		{
			return ToString (format, null);
		}

		public String ToString (String format, IFormatProvider provider)
		{
			// Если формат равен "R"
			if (format != null && format[0] == 'R') // Намеренно используем 0, чтобы в случае прокола ловить исключение
			{
				// Hex of the raw bytes in storage order, as built by ToRaw.
				return ToRaw ();
			}
			
			// A null format gives the default "D" text, as Guid does.
			return ((Guid)this).ToString (format, provider);
		}

		/// <exception cref="FormatException">input</exception>
		/// <exception cref="ArgumentNullException">input</exception>
		public static Puid Parse (String input)
		{			
			return (Puid)Guid.Parse (input);
		}

		// Разбираем строку как Guid заданного формата
		public static Puid ParseExact (String input, String format)
		{
			return (Puid) Guid.ParseExact (input, format);
		}

		public static Boolean TryParse (String input, out Puid result)
		{
			Guid res;
			if (Guid.TryParse (input, out res))
			{
				result = (Puid)res;
				return true;
			}
			else
			{
				// Empty is also a value that can be parsed successfully, so only the return value
				// shows failure.
				result = Empty;
				return false;
			}
		}

		public static Boolean TryParseExact (String input, String format, out Puid result)
		{
			Guid res;
			if (Guid.TryParseExact (input, format, out res))
			{
				result = (Puid)res;
				return true;
			}
			else
			{
				result = Empty;
				return false;
			}
		}

		#region StructureFields

		/// <summary>
		/// Тип создаваемого именного идентификатора
		/// </summary>
		public Byte TypeId
		{ 
			get
			{
				return typeId;
			}
		}

		/// <summary>
		/// К какому дню относиться модель, с которым создался именной идентификатор
		/// </summary>
		public UInt16 PfDay
		{
			get
			{
				return pfDay;
			}
		}

		/// <summary>
		/// Хост, с которого отправлялась модель
		/// <para>идентификатор (число) создающего контейнер хоста (клиента) </para></summary>
		public UInt32 HostId
		{
			get
			{
				return hostId;
			}
		}

		/// <summary>
		/// Идентификатор сессии, с которой создаётся модель
		/// </summary>
		public UInt16 SessionId
		{
			get
			{
				return sessionId;
			}
		}

		/// <summary>
		/// Экземпляр модели
		/// </summary>
		public Byte PfInstance
		{
			get
			{
				// The top byte of sequenceNumber.
				return (byte) (this.sequenceNumber >> 56);
			}
		}

		/// <summary>
		/// Порядковый номер без номера экземпляра модели
		/// </summary>
		public UInt64 SequenceNumber
		{
			get
			{
				// XOR with the top byte clears bits 56-63, so 0x020000000000002A gives 0x2A.
				return this.sequenceNumber ^ ((ulong) ((byte) (this.sequenceNumber >> 56)) << 56);
			}
		}

		#endregion
	}
}
