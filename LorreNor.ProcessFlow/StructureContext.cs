using System;
using System.Diagnostics.CodeAnalysis;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Представляет структурный контекст.
	/// Хранит значение в виде целого числа от 0 до 9999, но предоставляет возможность оперировать этим значением как
	/// строкой из четырех числовых символов [0 - 9]. Кроме того, хранит особое пустое(недоступное) состояние, 
	/// значение которого возвращает -1 и которое также можно представлять в виде неявной строковой константы <see cref="String.Empty"/>.
	/// </summary>
	[Serializable]
	public struct StructureContext : IEquatable<StructureContext>, IComparable<StructureContext>, IEquatable<string>, IComparable<string>, IEquatable<int>, IComparable<int>
	{
		/// <summary>
		/// default(StructureContext) has hasValue false, so an uninitialized value is the empty
		/// state (Value -1), not 0000.
		/// </summary>
		private readonly int context;
		private readonly bool hasValue;

		/// <summary>
		/// Создает объект структурного контекста из строкового значения.
		/// </summary>
		/// <param name="value">
		/// Строковое значение.
		/// Длина строки может быть равна либо 0, что означает пустое значение, либо быть равной 4 числовым символам. 
		/// Допускаются только символы '0' - '9' в любом сочетании.
		/// </param>
		/// <exception cref="ArgumentException">
		/// Если длина строки не равна 0 или 4 или в строке присутствуют нечисловые символы.
		/// </exception>
		public StructureContext(string value)
		{
			// Null and "" both give the empty state.
			if(string.IsNullOrEmpty(value))
			{
				this.context = 0;
				this.hasValue = false;
			}
			else
			{
				if(value.Length != 4)
					throw new ArgumentException("Длина структурного контекста должна быть 4 числовых символа.", "value");
				// Digits are read most significant first, so "0420" gives 420. Subtracting '0'
				// rejects any character outside ASCII '0'-'9'.
				int tmp = value[0] - '0';
				if(tmp < 0 || tmp > 9)
					throw new ArgumentException("Структурный контекст должен состоять из 4-х цифр. Переданное значение: [" + value + "].", "value");
				int newContext = tmp;
				tmp = value[1] - '0';
				if(tmp < 0 || tmp > 9)
					throw new ArgumentException("Структурный контекст должен состоять из 4-х цифр. Переданное значение: [" + value + "].", "value");
				newContext = newContext * 10 + tmp;
				tmp = value[2] - '0';
				if(tmp < 0 || tmp > 9)
					throw new ArgumentException("Структурный контекст должен состоять из 4-х цифр. Переданное значение: [" + value + "].", "value");
				newContext = newContext * 10 + tmp;
				tmp = value[3] - '0';
				if(tmp < 0 || tmp > 9)
					throw new ArgumentException("Структурный контекст должен состоять из 4-х цифр. Переданное значение: [" + value + "].", "value");
				newContext = newContext * 10 + tmp;

				this.context = newContext;
				this.hasValue = true;
			}
		}

		/// <summary>
		/// Создает объект структурного контекста из целочисленного значения.
		/// </summary>
		/// <param name="value">
		/// Целочисленное значение из диапазона [0, 9999] или -1 если должно быть создано пустое значение.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Если значение <paramref name="value"/> меньше 0 или больше 9999.
		/// </exception>
		public StructureContext(int value)
		{
			// Only -1 means empty; any other negative number throws.
			if (value == -1)
			{
				this.context = 0;
				this.hasValue = false;
			}
			else
			{
				if(value < 0 || value > 9999)
					throw new ArgumentOutOfRangeException("value", value, "Значение должно быть в диапазоне [0, 9999].");

				this.context = value;
				this.hasValue = true;
			}
		}

		/// <summary>
		/// Same rules as the int constructor. The range check comes first, so the cast to int keeps
		/// the value.
		/// </summary>
		public StructureContext(long value)
		{
			if (value == -1)
			{
				this.context = 0;
				this.hasValue = false;
			}
			else
			{
				if(value < 0 || value > 9999)
					throw new ArgumentOutOfRangeException("value", value, "Значение должно быть в диапазоне [0, 9999].");

				this.context = (int) value;
				this.hasValue = true;
			}
		}

		/// <summary>
		/// Возвращает целочисленное значение структурного контекста.
		/// </summary>
		/// <value>
		/// Целочисленное значение из диапазона [0, 9999] или -1 для пустого(недоступного) состояния.
		/// </value>
		public int Value
		{
			get
			{
				// The empty state maps to -1. It therefore sorts below 0000 in every comparison
				// and equals the integer -1.
				return this.hasValue ? this.context : -1;
			}
		}

		/// <summary>
		/// Возвращает значение true, если это не пустое значение.
		/// </summary>
		public bool HasValue
		{
			get
			{
				return this.hasValue;
			}
		}

		/// <summary>
		/// Ускоряет сравнения со структурным контекстом переданным в виде целого числа.
		/// </summary>
		/// <param name="other">
		/// Структурный контест, заданный целым числом.
		/// </param>
		/// <returns>
		/// 0, если значения совпадают.
		/// Меньше 0, если текущее значение меньше, чем <paramref name="other"/>.
		/// Больше 0, если текущее значение больше, чем <paramref name="other"/>.
		/// </returns>
		public int CompareTo(int other)
		{
			// Returns the difference, not just -1/0/1: 42 against 40 gives 2.
			return this.Value - other;
		}

		/// <summary>
		/// Ускоряет сравнения со структурным контекстом переданным в виде строки.
		/// </summary>
		/// <param name="other">
		/// Структурный контест, заданный строкой.
		/// </param>
		/// <returns>
		/// Разность значений; 1, если строка не является корректным структурным контекстом.
		/// </returns>
		public int CompareTo(string other)
		{
			StructureContext tmp;
			// An unparsable string counts as smaller than this value. Null or "" parses to the
			// empty state and is compared as -1.
			if(!StructureContext.TryParse(other, out tmp))
				return 1;

			return this.Value - tmp.Value;
		}

		/// <summary>
		/// Ускоряет сравнения со структурным контекстом, переданым объектом типа <see cref="StructureContext"/>.
		/// </summary>
		/// <param name="other">
		/// Структурный контест, заданный объектом типа <see cref="StructureContext"/>.
		/// </param>
		/// <returns>
		/// 0, если значения совпадают.
		/// Меньше 0, если текущее значение меньше, чем <paramref name="other"/>.
		/// Больше 0, если текущее значение больше, чем <paramref name="other"/>.
		/// </returns>
		public int CompareTo(StructureContext other)
		{
			return this.Value - other.Value;
		}

		/// <summary>
		/// Ускоряет сравнения со структурным контекстом переданным в виде целого числа.
		/// </summary>
		/// <param name="obj">
		/// Структурный контест, заданный целым числом.
		/// </param>
		/// <returns>
		/// true если значения равны.
		/// </returns>
		public bool Equals(int obj)
		{
			return this.Value == obj;
		}

		/// <summary>
		/// Ускоряет сравнения со структурным контекстом переданным в виде строки.
		/// </summary>
		/// <param name="obj">
		/// Структурный контест, заданный строкой.
		/// </param>
		/// <returns>
		/// true если значения равны.
		/// </returns>
		public bool Equals(string obj)
		{
			StructureContext tmp;
			// Null or "" equals only the empty state; an unparsable string equals nothing.
			if(!StructureContext.TryParse(obj, out tmp))
				return false;

			return this.Value == tmp.Value;
		}

		/// <summary>
		/// Ускоряет сравнения со структурным контекстом, переданым объектом типа <see cref="StructureContext"/>.
		/// </summary>
		/// <param name="obj">
		/// Структурный контест, заданный объектом типа <see cref="StructureContext"/>.
		/// </param>
		/// <returns>
		/// true если значения равны.
		/// </returns>
		public bool Equals(StructureContext obj)
		{
			return this.Value == obj.Value;
		}

		/// <summary>
		/// Пытается создать объект структурного контекста из строкового значения.
		/// </summary>
		/// <param name="value">
		/// Строковое значение.
		/// </param>
		/// <param name="result">
		/// Возвращает созданный объект структурного контекста.
		/// </param>
		/// <returns>
		/// <c>true</c> если <paramref name="value"/> имеет корректную длину и состоит только из числовых символов и <paramref name="result"/> содержит созданный объект контекста;
		/// иначе - <c>false</c> и <paramref name="result"/> содержит объект контекста с пустым(недоступным) состоянием.
		/// </returns>
		public static bool TryParse(string value, out StructureContext result)
		{
			// result stays empty unless four digits are read, so it is empty on false too. Null or
			// "" returns true, so only the return value separates bad input from empty input.
			result = new StructureContext(-1);
			if(string.IsNullOrEmpty(value))
				return true;

			if(value.Length != 4)
				return false;
			int tmp = value[0] - '0';
			if(tmp < 0 || tmp > 9)
				return false;
			int newContext = tmp;
			tmp = value[1] - '0';
			if(tmp < 0 || tmp > 9)
				return false;
			newContext = newContext * 10 + tmp;
			tmp = value[2] - '0';
			if(tmp < 0 || tmp > 9)
				return false;
			newContext = newContext * 10 + tmp;
			tmp = value[3] - '0';
			if(tmp < 0 || tmp > 9)
				return false;
			newContext = newContext * 10 + tmp;

			result = new StructureContext(newContext);

			return true;
		}

		#region Native operators
		public static bool operator <(StructureContext left, StructureContext right)
		{
			return left.Value < right.Value;
		}

		public static bool operator >(StructureContext left, StructureContext right)
		{
			return left.Value > right.Value;
		}

		public static bool operator <=(StructureContext left, StructureContext right)
		{
			return left.Value <= right.Value;
		}

		public static bool operator >=(StructureContext left, StructureContext right)
		{
			return left.Value >= right.Value;
		}

		public static bool operator ==(StructureContext left, StructureContext right)
		{
			return left.Value == right.Value;
		}

		public static bool operator !=(StructureContext left, StructureContext right)
		{
			return left.Value != right.Value;
		}

		/// <summary>
		/// A null or "" string matches only the empty state. An invalid string never matches, so !=
		/// gives true for it.
		/// </summary>
		public static bool operator ==(StructureContext left, string right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(StructureContext left, string right)
		{
			return !left.Equals(right);
		}

		public static bool operator ==(string left, StructureContext right)
		{
			return right.Equals(left);
		}

		public static bool operator !=(string left, StructureContext right)
		{
			return !right.Equals(left);
		} 
		#endregion

		#region Casts
		/// <summary>
		/// Неявное преобразование строки в объекта типа <see cref="StructureContext"/>.
		/// </summary>
		/// <param name="value">
		/// Строковое значение.
		/// Длина строки может быть равна либо 0, что означает пустое значение, либо быть равной 4 числовым символам. 
		/// Допускаются только символы '0' - '9' в любом сочетании.
		/// </param>
		/// <exception cref="ArgumentException">
		/// Если длина строки не равна 0 или 4 или в строке присутствуют нечисловые символы.
		/// </exception>
		[SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
		public static implicit operator StructureContext(string value)
		{
			// Throws ArgumentException on invalid text, so an implicit conversion in a plain
			// assignment can throw.
			return new StructureContext(value);
		}

		[SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
		public static implicit operator string(StructureContext value)
		{
			// The empty state converts to String.Empty, never to null.
			return value.ToString();
		}

		/// <summary>
		/// Неявное преобразование целого числа в объект типа <see cref="StructureContext"/>.
		/// </summary>
		/// <param name="value">
		/// Целочисленное значение из диапазона [0, 9999] или -1 если должно быть создано пустое значение.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Если значение <paramref name="value"/> меньше 0 или больше 9999.
		/// </exception>
		[SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
		public static implicit operator StructureContext(int value)
		{
			return new StructureContext(value);
		}

		[SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
		public static implicit operator int(StructureContext value)
		{
			// The empty state converts to -1.
			return value.Value;
		}

		/// <summary>
		/// Неявное преобразование целого числа в объект типа <see cref="StructureContext"/>.
		/// </summary>
		/// <param name="value">
		/// Целочисленное значение из диапазона [0, 9999] или -1 если должно быть создано пустое значение.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Если значение <paramref name="value"/> меньше 0 или больше 9999.
		/// </exception>
		[SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Параметр с типом Nullable")]
		public static implicit operator StructureContext(long value)
		{
			return new StructureContext(value);
		}

		[SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
		[SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", MessageId = "0", Justification = "Параметр с типом Nullable")]
		public static explicit operator long(StructureContext value)
		{
			return value.Value;
		}
		#endregion

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Сравниваем целое значение конструкцией is")]
		public override bool Equals(object obj)
		{
			// Null equals only the empty state. Boxed int, short and long are compared with Value,
			// so a boxed -1 also equals the empty state.
			if(obj == null && !this.hasValue)
				return true;
			if(obj is StructureContext)
				return this.Value == ((StructureContext) obj).Value;
			if(obj is int)
				return this.Value == (int) obj;
			if(obj is short)
				return this.Value == (short) obj;
			if(obj is long)
				return this.Value == (long) obj;
			string tmp = obj as string;
			return tmp != null && this.Equals(tmp);
		}

		/// <summary>
		/// Same output as ToString. The result is zero-padded to four digits, so 42 gives "0042";
		/// the empty state gives String.Empty.
		/// </summary>
		public string GetStringValue()
		{
			if (!hasValue)
				return String.Empty;

			int val = this.context;
			char[] result = new char[4];
			result[3] = (char)('0' + (val % 10));
			val /= 10;
			result[2] = (char)('0' + (val % 10));
			val /= 10;
			result[1] = (char)('0' + (val % 10));
			val /= 10;
			result[0] = (char)('0' + (val % 10));

			return new string(result);
		}

		public override int GetHashCode()
		{
			// Each state has its own Value (-1 to 9999), which keeps hashing consistent with
			// Equals between contexts.
			return this.Value;
		}

		public override string ToString()
		{
			if(!this.hasValue)
				return String.Empty;

			int val = this.context;
			char[] result = new char[4];
			result[3] = (char)('0' + (val % 10));
			val /= 10;
			result[2] = (char)('0' + (val % 10));
			val /= 10;
			result[1] = (char)('0' + (val % 10));
			val /= 10;
			result[0] = (char)('0' + (val % 10));

			return new string(result);
		}
	} 
}
