using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Номер, однозначно идентифицирующий вложенный файл в местном репозитории.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("ARN: {this.recordNumber} ({this.attachKey})")]
    public class AttachRecordNumber : ISerializable, IEquatable<AttachRecordNumber>
    {
        /// <summary>
        /// Неопределенный (пустой) идентификатор вложенного файла.
        /// </summary>
        public static readonly AttachRecordNumber Undefined = new AttachRecordNumber();

        /// <summary>
        /// Прикладной ключ вложенного файла. Может быть равным нулю.
        /// </summary>
        private readonly long attachKey;

        /// <summary>
        /// Номер вложенного файла.
        /// </summary>
        private readonly Guid recordNumber;

        /// <summary>
        /// Сравнивает текущий экземпляр с другим (допустимо передача пустой ссылки).
        /// </summary>
        /// <param name="other">Другой <see cref="AttachRecordNumber" />.</param>
        /// <returns>Истина, если экземпляры совпадают; ложь в противном случае.</returns>
        public bool Equals(AttachRecordNumber other)
        {
            // A null argument is unequal, never an exception, so callers may compare against
            // optional values.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return InternalEquals(this, other);
        }

        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="recordNumber">Номер вложенного файла.</param>
        private AttachRecordNumber(Guid recordNumber)
        {
            this.recordNumber = recordNumber;
            // A record number whose first eight bytes are all zero is treated as an encoded
            // application key; the key is read from the last eight bytes. For example, a Guid
            // built from key 42 by the long constructor yields attachKey 42 again here.
            var recordNumberBytes = this.recordNumber.ToByteArray();
            var checkField = BitConverter.ToInt64(recordNumberBytes, 0);
            // Any Guid with a non-zero first half carries no key, so attachKey stays 0 and
            // HasKey reports false for it.
            this.attachKey = checkField == 0 ? BitConverter.ToInt64(recordNumberBytes, 8) : 0;
        }
        
        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="attachKey">Прикладной ключ (идентификатор) вложения.</param>
        internal AttachRecordNumber(long attachKey)
        {
            this.attachKey = attachKey;
            // The inverse of the decoding above: Guid(int 0, short 0, short 0, eight key bytes)
            // puts zeros in bytes 0-7 and the key bytes in 8-15, so decoding returns the same key.
            // Key 0 produces Guid.Empty.
            this.recordNumber = new Guid(0, 0, 0, BitConverter.GetBytes(this.attachKey));
        }

        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="info">Описание процесса сериализации.</param>
        /// <param name="context">Контекст сериализации/десереализации.</param>
        internal AttachRecordNumber(SerializationInfo info, StreamingContext context)
        {
            // Only the Guid travels in the stream; the key is recomputed from it, so the stored
            // form never disagrees with the key.
            this.recordNumber = (Guid) info.GetValue("rn", typeof (Guid));

            var byteArray = this.recordNumber.ToByteArray();
            var checkField = BitConverter.ToInt64(byteArray, 0);
            // Must match the decoding in the Guid constructor, otherwise a round trip through
            // serialization would change equality and IsUndefined.
            this.attachKey = checkField == 0 ? BitConverter.ToInt64(byteArray, 8) : 0;
        }

        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="attachRecordNumber">Образец для инициализации.</param>
        /// <exception cref="ArgumentNullException"><paramref name="attachRecordNumber" /> is <c>null</c>.</exception>
        internal AttachRecordNumber(AttachRecordNumber attachRecordNumber)
        {
            // A copy shares both fields exactly, so it is equal to its source under every
            // comparison here.
            if (attachRecordNumber == null) throw new ArgumentNullException(nameof(attachRecordNumber));

            this.recordNumber = attachRecordNumber.recordNumber;
            this.attachKey = attachRecordNumber.attachKey;
        }

        /// <summary>
        /// Создать идентификатор, обозначающий ссылку на несуществующий файл.
        /// </summary>
        private AttachRecordNumber()
        {
            this.attachKey = 0;
            this.recordNumber = Guid.Empty;
        }

        /// <summary>
        /// Получить экземпляр на основе строкового представления номера записи файла.
        /// </summary>
        /// <param name="value">Строковое представление номера записи файла.</param>
        /// <returns>Экземпляр.</returns>
        public static AttachRecordNumber Parse(string value)
        {
            // Null is rejected explicitly, unlike TryParse, which returns false and Undefined for
            // null.
            if (value == null) throw new ArgumentNullException(nameof(value));

            Guid recordNumber;
            if (!Guid.TryParse(value, out recordNumber))
                throw new ArgumentException(@"Переданная строка не является строкой Guid.", nameof(value));

            return new AttachRecordNumber(recordNumber);
        }

        /// <summary>
        /// Получить признак конвертируемости из строки, и их возможность в случае удачной конвертации.
        /// </summary>
        /// <param name="value">Строковое представление номера записи файла.</param>
        /// <param name="recordNumber"><see cref="AttachRecordNumber" />, полученный в случае успешной конвертации; в противном случае <see cref="Undefined" />.</param>
        /// <returns>Истина, если переданная строка содержит корректное значение <see cref="System.Guid" /> и строка была сконвертирована в экземпляр <see cref="AttachRecordNumber" />; в противном случае ложь.</returns>
        public static bool TryParse(string value, out AttachRecordNumber recordNumber)
        {
            Guid guid;
            if (!Guid.TryParse(value, out guid))
            {
                recordNumber = Undefined;
                return false;
            }

            // The Guid constructor here does not throw in the shown code; the catch only keeps the
            // Try contract of never throwing.
            try
            {
                recordNumber = new AttachRecordNumber(guid);
                return true;
            }
            catch
            {
                recordNumber = Undefined;
                return false;
            }
        }

        /// <summary>
        /// Получить экземпляр на основе номера записи файла.
        /// </summary>
        /// <param name="recordNumber">Номер записи файла.</param>
        /// <returns>Экземпляр.</returns>
        public static AttachRecordNumber Parse(Guid recordNumber)
        {
            return new AttachRecordNumber(recordNumber);
        }

        /// <summary>
        /// Получить признак конвертируемости из строки, и их возможность в случае удачной конвертации.
        /// </summary>
        /// <param name="recordNumber">Номер записи файла.</param>
        /// <param name="attachRecordNumber"><see cref="AttachRecordNumber" />, полученный в случае успешной конвертации; в противном случае <see cref="Undefined" />.</param>
        /// <returns>Истина, если <see cref="System.Guid" /> корректен и был сконвертирован в экземпляр <see cref="AttachRecordNumber" />; в противном случае ложь.</returns>
        public static bool TryParse(Guid recordNumber, out AttachRecordNumber attachRecordNumber)
        {
            try
            {
                attachRecordNumber = new AttachRecordNumber(recordNumber);
                return true;
            }
            catch
            {
                attachRecordNumber = Undefined;
                return false;
            }
        }

        /// <summary>
        /// Сравнение на равенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд равно второму; в противном случае ложь.</returns>
        public static bool operator ==(AttachRecordNumber left, AttachRecordNumber right)
        {
            // object.Equals handles null operands and then calls the virtual Equals, so two nulls
            // are equal and one null is unequal.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Сравнение на неравенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд не равно второму; в противном случае ложь.</returns>
        public static bool operator !=(AttachRecordNumber left, AttachRecordNumber right)
        {
            return !object.Equals(left, right);
        }

        /// <summary>
        /// Объект, выполняющих сравнение двух экземпляров <see cref="AttachRecordNumber" />.
        /// </summary>
        public static IEqualityComparer<AttachRecordNumber> Comparer { get { return EqualityComparerInstance; } }

        /// <summary>
        /// Номер записи о файле.
        /// </summary>
        public Guid RecordNumber { get { return this.recordNumber; } }

        /// <summary>
        /// Признак того, что идентификатор неопределен (ссылается на неопределенный вложенный файл). Символизирует наличие ссылки не несуществующий вложенный файл.
        /// </summary>
        public bool IsUndefined { get { return Undefined.Equals(this); } }

        /// <summary>
        /// Признак того, что идентификатор имеет прикладной ключ (идентификатор) вложенного файла.
        /// </summary>
        internal bool HasKey { get { return 0 != this.attachKey; } }

        /// <summary>
        /// Прикладной ключ (идентификатор) вложенного файла.
        /// </summary>
        internal long AttachKey { get { return attachKey; } }

        #region Solid stuff

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            var other = obj as AttachRecordNumber;
            return (other != null) && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashing only the Guid keeps equal instances with equal hashes, since every equality
            // path requires equal Guids.
            return this.recordNumber.GetHashCode();
        }

        /// <summary>
        /// Породить информацию о сериализированном объекте.
        /// </summary>
        /// <param name="info">Описание процесса сериализации.</param>
        /// <param name="context">Контекст сериализации/десереализации.</param>
        internal virtual void GetObjectDataInternal(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("rn", this.recordNumber, typeof (Guid));
        }

        #endregion

        #region Implementation details
        [Serializable]
        private sealed class EqualityComparer : IEqualityComparer<AttachRecordNumber>
        {
            /// <inheritdoc />
            public bool Equals(AttachRecordNumber x, AttachRecordNumber y)
            {
                // This comparer looks at the Guid only and ignores attachKey.
                if (ReferenceEquals(x, y)) return true;
                if (x == null) return false;
                if (y == null) return false;
                return x.recordNumber == y.recordNumber;
            }

            /// <inheritdoc />
            public int GetHashCode(AttachRecordNumber obj)
            {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// Сравнить экземпляры.
        /// </summary>
        /// <param name="left">Первый (слева) операнд операции равенства.</param>
        /// <param name="right">Второй (справа) операнд операции равенства.</param>
        /// <returns>Истина, если экземпляры равны; ложь в противном случае.</returns>
        /// <remarks>Метод не проверяет на null и является protected, чтобы декларировать константность контракта метода.</remarks>
        protected static bool InternalEquals(AttachRecordNumber left, AttachRecordNumber right)
        {
            // When either side has no key, only the Guids are compared. Because the key is derived
            // from the Guid, equal Guids always imply equal keys, so the second branch gives the
            // same result.
            if (left.attachKey == 0 || right.attachKey == 0)
                return left.recordNumber == right.recordNumber;

            return 
                left.attachKey == right.attachKey &&
                left.recordNumber == right.recordNumber;
        }

        /// <summary>
        /// Explicit implementation delegates to the internal virtual method so derived types can
        /// add fields while keeping the "rn" entry.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectDataInternal(info, context);
        }

        private static readonly IEqualityComparer<AttachRecordNumber> EqualityComparerInstance = new EqualityComparer();
        #endregion
    }
}
