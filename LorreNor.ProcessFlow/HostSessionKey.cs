using System;
using LorreNor.GenericPlatform;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает составной ключ сессии бизнес-процесса с включением в него идентификатора хоста, на котором сгенерирован ключ,
	/// и номера сессии в рамках конкретного хоста.
	/// </summary>
	internal struct HostSessionKey : IComparable, IComparable<HostSessionKey>, IEquatable<HostSessionKey>
	{
		#region Constants

		/// <summary>
		/// Внутреннее сообщение об ошибке при некорректной попытке разбора <see cref="Guid"/> или <see cref="Puid"/> идентификатора.
		/// </summary>
		private const string InvalidCastMessage = "Переданный Id не является сессией";

		#endregion Constants

		#region Constructors

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="hostDbId">Идентификатор хоста.</param>
		/// <param name="sessionNum">Номер сессии.</param>
		public HostSessionKey(uint hostDbId, ushort sessionNum)
		{
			// A struct constructor must fully assign this before an auto-property setter may be
			// called; this line does that.
			this = new HostSessionKey();
			// Host id takes the high 32 bits and the session number the low 16, so bits 16 to 31
			// stay zero. Example: host 5, session 3 gives 5 << 32 | 3 = 21474836483.
			SessionKey = (((ulong)hostDbId) << 32) | sessionNum;
		}

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="sessionKey">Ключ сессии.</param>
		public HostSessionKey(ulong sessionKey)
		{
			this = new HostSessionKey();
			// Any ulong is accepted, including one with bits 16 to 31 set. SessionNumber drops
			// those bits, so GetSessionId does not carry them.
			SessionKey = sessionKey;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Ключ сессии.
		/// </summary>
		public ulong SessionKey { get; private set; }

		/// <summary>
		/// Номер сессии в рамках конкретного хоста.
		/// </summary>
		public ushort SessionNumber
		{
			get
			{
				// Keeps the low 16 bits. Example: 21474836483 gives 3.
				return (ushort)SessionKey;
			}
		}

		/// <summary>
		/// Идентификатор хоста.
		/// </summary>
		public uint HostDbId
		{
			get
			{
				// Example: 21474836483 >> 32 gives 5.
				return (uint)(SessionKey >> 32);
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Перегрузка IComparable.
		/// </summary>
		/// <param name="o">Сравниваемый объект.</param>
		/// <returns>Результат CompareTo.</returns>
		public int CompareTo(object o)
		{
			// Anything that is not a HostSessionKey, null included, sorts after this key.
			if (o is HostSessionKey)
			{
				HostSessionKey to = (HostSessionKey)o;
				return SessionKey < to.SessionKey ? -1 : (SessionKey == to.SessionKey ? 0 : 1);
			}
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// Перегрузка IComparable.
		/// </summary>
		/// <param name="sk">Сравниваемый ключ.</param>
		/// <returns>Результат CompareTo.</returns>
		public int CompareTo(HostSessionKey sk)
		{
			// Ordering by the whole key sorts by host id first, then by session number.
			return SessionKey < sk.SessionKey ? -1 : (SessionKey == sk.SessionKey ? 0 : 1);
		}

		/// <summary>
		/// Перегрузка IEquatable.
		/// </summary>
		/// <param name="other">Сравниваемый ключ.</param>
		/// <returns>Результат Equal.</returns>
		public bool Equals(HostSessionKey other)
		{
			return SessionKey == other.SessionKey;
		}

		/// <summary>
		/// Получить идентификатор сессии.
		/// </summary>
		/// <returns>Идентификатор сессии.</returns>
		public Puid GetSessionId()
		{
			// Only the host id and session number go into the id; bits 16 to 31 of SessionKey are
			// lost.
			return new Puid(0, 0, HostDbId, SessionNumber, 0, 0);
		}

		/// <summary>
		/// Получить идентификатор хоста.
		/// </summary>
		/// <returns>Идентификатор хоста.</returns>
		public Puid GetHostGlobalId()
		{
			return new Puid(0, 0, HostDbId, 0, 0, 0);
		}

		/// <summary>
		/// Получить ключ сессии из идентификатора.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <returns>Ключ сессии.</returns>
		public static HostSessionKey FromSessionId(Guid sessionId)
		{
			return FromSessionId(new Puid(sessionId));
		}

		/// <summary>
		/// Получить ключ сессии из идентификатора.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <returns>Ключ сессии.</returns>
		public static HostSessionKey FromSessionId(Puid sessionId)
		{
			HostSessionKey result;
			if (!TryParse(sessionId, out result))
			{
				throw new InvalidCastException(InvalidCastMessage);
			}
			return result;
		}

		/// <summary>
		/// Получить идентификатор сессии из ключа.
		/// </summary>
		/// <param name="sessionKey">Ключ сессии.</param>
		/// <returns>Идентификатор сессии. <see cref="Puid"/>.</returns>
		public static Puid ToSessionIdPuid(HostSessionKey sessionKey)
		{
			return sessionKey.GetSessionId();
		}

		/// <summary>
		/// Получить идентификатор хоста из ключа.
		/// </summary>
		/// <param name="sessionKey">Ключ сессии.</param>
		/// <returns>Идентификатор хоста. <see cref="Puid"/>.</returns>
		public static Puid ToHostGlobalIdPuid(HostSessionKey sessionKey)
		{
			return sessionKey.GetHostGlobalId();
		}

		/// <summary>
		/// Получить идентификатор сессии из ключа.
		/// </summary>
		/// <param name="sessionKey">Ключ сессии.</param>
		/// <returns>Идентификатор сессии. <see cref="Guid"/>.</returns>
		public static Guid ToSessionIdGuid(HostSessionKey sessionKey)
		{
			return (Guid)sessionKey.GetSessionId();
		}

		/// <summary>
		/// Перегрузка Object.
		/// </summary>
		/// <param name="o">Сравниваемый объект.</param>
		/// <returns>Результат Equal.</returns>
		public override bool Equals(object o)
		{
			if (o is HostSessionKey)
			{
				return ((HostSessionKey)o).SessionKey == this.SessionKey;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Получить ключ сессии из числового представления.
		/// </summary>
		/// <param name="sessionKey">Ключ сессии в представлении строки.</param>
		/// <returns>Ключ сессии.</returns>
		/// <remarks>
		/// Если значения больше или меньше допустимых выбросит исключение типа <see cref="OverflowException"/>,
		/// если не удалось определить формат, выбросит <see cref="FormatException"/>.
		/// </remarks>
		public static HostSessionKey Parse(string sessionKey)
		{
			// Null input makes ulong.Parse throw ArgumentNullException. No check is made of bits
			// 16 to 31.
			return new HostSessionKey(ulong.Parse(sessionKey));
		}

		/// <summary>
		/// Получить ключ сессии из идентификатора.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <returns>Ключ сессии.</returns>
		/// <remarks>
		/// Если не удалось разобрать значение, выбросит исключение типа <see cref="InvalidCastException"/>.
		/// </remarks>
		public static HostSessionKey Parse(Puid sessionId)
		{
			HostSessionKey result;
			if (!TryParse(sessionId, out result))
			{
				throw new InvalidCastException(InvalidCastMessage);
			}
			return result;
		}

		/// <summary>
		/// Получить ключ сессии из идентификатора.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <returns>Ключ сессии.</returns>
		/// <remarks>
		/// Если не удалось разобрать значение, выбросит исключение типа <see cref="InvalidCastException"/>.
		/// </remarks>
		public static HostSessionKey Parse(Guid sessionId)
		{
			HostSessionKey result;
			if (!TryParse(sessionId, out result))
			{
				throw new InvalidCastException(InvalidCastMessage);
			}
			return result;
		}

		/// <summary>
		/// Попытаться получить ключ сессии из числового представления.
		/// </summary>
		/// <param name="input">Ключ сессии в представлении строки.</param>
		/// <param name="result">Буфер для передачи результата.</param>
		/// <returns>true: если удалось успешно извлечь результат, false: в противном случае.</returns>
		public static bool TryParse(string input, out HostSessionKey result)
		{
			ulong sessionKey;
			if (ulong.TryParse(input, out sessionKey))
			{
				result = new HostSessionKey(sessionKey);
				return true;
			}
			else
			{
				// Null or non-numeric input gives Empty, the same value as a key of 0.
				result = HostSessionKey.Empty;
				return false;
			}
		}

		/// <summary>
		/// Попытаться получить ключ сессии из идентификатора.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <param name="result">Буфер для передачи результата.</param>
		/// <returns>true: если удалось успешно извлечь результат, false: в противном случае.</returns>
		public static bool TryParse(Guid sessionId, out HostSessionKey result)
		{
			return TryParse(new Puid(sessionId), out result);
		}

		/// <summary>
		/// Попытаться получить ключ сессии из идентификатора.
		/// </summary>
		/// <param name="sessionId">Идентификатор сессии.</param>
		/// <param name="result">Буфер для передачи результата.</param>
		/// <returns>true: если удалось успешно извлечь результат, false: в противном случае.</returns>
		public static bool TryParse(Puid sessionId, out HostSessionKey result)
		{
			// Only a Puid whose other four sections are all zero counts as a session id; anything
			// else gives Empty and false.
			if (sessionId.PfDay != 0 || sessionId.PfInstance != 0 || sessionId.SequenceNumber != 0 || sessionId.TypeId != 0)
			{
				result = Empty;
				return false;
			}
			else
			{
				uint hostId = sessionId.HostId;
				ushort sessionNumber = sessionId.SessionId;
				result = new HostSessionKey(hostId, sessionNumber);
				return true;
			}
		}

		/// <summary>
		/// Представляет простейшую реализацию операции ==.
		/// </summary>
		/// <param name="a">Первый операнд сравнения.</param>
		/// <param name="b">Второй операнд сравнения.</param>
		/// <returns>Результат сравнения: true, если объекты эквивалентны, в противном случае - false.</returns>
		public static bool operator ==(HostSessionKey a, HostSessionKey b)
		{
			return a.SessionKey == b.SessionKey;
		}

		/// <summary>
		/// Представляет простейшую реализацию операции !=.
		/// </summary>
		/// <param name="a">Первый операнд сравнения.</param>
		/// <param name="b">Второй операнд сравнения.</param>
		/// <returns>Результат сравнения: true, если объекты не эквивалентны, в противном случае - false.</returns>
		public static bool operator !=(HostSessionKey a, HostSessionKey b)
		{
			return !(a.SessionKey == b.SessionKey);
		}

		/// <summary>
		/// Перегрузка неявного приведения типа через оператор.
		/// </summary>
		/// <param name="value">Сравниваемый объект.</param>
		/// <returns>Результирующий объект.</returns>
		public static implicit operator HostSessionKey(Guid value)
		{
			// Although implicit, this conversion throws InvalidCastException when the value is not
			// a session id, so a plain assignment can fail.
			return FromSessionId(value);
		}

		/// <summary>
		/// Перегрузка неявного приведения типа через оператор.
		/// </summary>
		/// <param name="value">Сравниваемый объект.</param>
		/// <returns>Результирующий объект.</returns>
		public static implicit operator HostSessionKey(Puid value)
		{
			return FromSessionId(value);
		}

		/// <summary>
		/// Перегрузка явного приведения типа через оператор.
		/// </summary>
		/// <param name="value">Сравниваемый объект.</param>
		/// <returns>Результирующий объект.</returns>
		public static explicit operator ulong(HostSessionKey value)
		{
			return value.SessionKey;
		}

		/// <summary>
		/// Перегрузка явного приведения типа через оператор.
		/// </summary>
		/// <param name="value">Сравниваемый объект.</param>
		/// <returns>Результирующий объект.</returns>
		public static explicit operator Guid(HostSessionKey value)
		{
			return ToSessionIdGuid(value);
		}

		/// <summary>
		/// Перегрузка Object.
		/// </summary>
		/// <returns>Результат Equal.</returns>
		public override int GetHashCode()
		{
			// Hashing, equality and ordering all use SessionKey alone, so they agree with each
			// other.
			return SessionKey.GetHashCode();
		}

		#endregion Methods

		#region Fields

		/// <summary>
		/// Пустое значение.
		/// </summary>
		public static readonly HostSessionKey Empty = new HostSessionKey(0);

		#endregion Fields
	}
}
