using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Номер, однозначно идентифицирующий цифровую подпись PKCS#7 в местном репозитории.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("SRN: {this.recordNumber} ({this.signatureKey})")]
    public class SignatureRecordNumber : ISerializable, IEquatable<SignatureRecordNumber>
    {
        /// <summary>
        /// Неопределенный (пустой) идентификатор цифровой подписи.
        /// </summary>
        public static readonly SignatureRecordNumber Undefined = new SignatureRecordNumber();

        /// <summary>
        /// Прикладной ключ цифровой подписи. Может быть равным нулю.
        /// </summary>
        private readonly long signatureKey;

        /// <summary>
        /// Номер цифровой подписи PKCS#7.
        /// </summary>
        private readonly Guid recordNumber;

        /// <summary>
        /// Сравнивает текущий экземпляр с другим (допустимо передача пустой ссылки).
        /// </summary>
        /// <param name="other">Другой <see cref="SignatureRecordNumber" />.</param>
        /// <returns>Истина, если экземпляры совпадают; ложь в противном случае.</returns>
        public bool Equals(SignatureRecordNumber other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Equality uses only the Guid; the key is derived from it, so comparing keys would add
            // nothing.
            return this.recordNumber == other.recordNumber;
        }

        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="recordNumber">Номер цифровой подписи.</param>
        private SignatureRecordNumber(Guid recordNumber)
        {
            this.recordNumber = recordNumber;
            // Same layout as attach numbers: zero first eight bytes mean the last eight bytes hold
            // the application key.
            var recordNumberBytes = this.recordNumber.ToByteArray();
            var checkField = BitConverter.ToInt64(recordNumberBytes, 0);
            this.signatureKey = checkField == 0 ? BitConverter.ToInt64(recordNumberBytes, 8) : 0;
        }

        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="signatureKey">Прикладной ключ (идентификатор) цифровой подписи.</param>
        internal SignatureRecordNumber(long signatureKey)
        {
            this.signatureKey = signatureKey;
            // Puts the key in bytes 8-15 with zeros before them, so the Guid constructor decodes
            // the same key. Key 0 gives Guid.Empty.
            this.recordNumber = new Guid(0, 0, 0, BitConverter.GetBytes(this.signatureKey));
        }

        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="info">Описание процесса сериализации.</param>
        /// <param name="context">Контекст сериализации/десереализации.</param>
        internal SignatureRecordNumber(SerializationInfo info, StreamingContext context)
        {
            // Only the Guid is serialized; the key is rebuilt from it with the same rule as the
            // Guid constructor.
            this.recordNumber = (Guid)info.GetValue("rn", typeof(Guid));

            var byteArray = this.recordNumber.ToByteArray();
            var checkField = BitConverter.ToInt64(byteArray, 0);
            this.signatureKey = checkField == 0 ? BitConverter.ToInt64(byteArray, 8) : 0;
        }

        /// <summary>
        /// Создать экземпляр идентификатора.
        /// </summary>
        /// <param name="signatureRecordNumber">Образец для инициализации.</param>
        /// <exception cref="ArgumentNullException"><paramref name="signatureRecordNumber" /> is <c>null</c>.</exception>
        internal SignatureRecordNumber(SignatureRecordNumber signatureRecordNumber)
        {
            if (signatureRecordNumber == null) throw new ArgumentNullException(nameof(signatureRecordNumber));

            this.recordNumber = signatureRecordNumber.recordNumber;
            this.signatureKey = signatureRecordNumber.signatureKey;
        }

        /// <summary>
        /// Создать идентификатор, обозначающий ссылку на несуществующую цифровую подпись.
        /// </summary>
        private SignatureRecordNumber()
        {
            this.signatureKey = 0;
            this.recordNumber = Guid.Empty;
        }

        /// <summary>
        /// Получить экземпляр на основе строкового представления номера цифровой подписи.
        /// </summary>
        /// <param name="value">Строковое представление номера цифровой подписи.</param>
        /// <returns>Экземпляр.</returns>
        public static SignatureRecordNumber Parse(string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            Guid recordNumber;
            if (!Guid.TryParse(value, out recordNumber))
                throw new ArgumentException(@"Переданная строка не является строкой Guid.", nameof(value));

            return new SignatureRecordNumber(recordNumber);
        }

        /// <summary>
        /// Получить признак конвертируемости из строки, и их возможность в случае удачной конвертации.
        /// </summary>
        /// <param name="value">Строковое представление номера цифровой подписи.</param>
        /// <param name="recordNumber"><see cref="SignatureRecordNumber" />, полученный в случае успешной конвертации; в противном случае <see cref="Undefined" />.</param>
        /// <returns>Истина, если переданная строка содержит корректное значение <see cref="System.Guid" /> и строка была сконвертирована в экземпляр <see cref="SignatureRecordNumber" />; в противном случае ложь.</returns>
        public static bool TryParse(string value, out SignatureRecordNumber recordNumber)
        {
            Guid guid;
            if (!Guid.TryParse(value, out guid))
            {
                recordNumber = Undefined;
                return false;
            }

            // The constructor does not throw in the shown code; the catch only keeps TryParse from
            // throwing.
            try
            {
                recordNumber = new SignatureRecordNumber(guid);
                return true;
            }
            catch
            {
                recordNumber = Undefined;
                return false;
            }
        }

        /// <summary>
        /// Получить экземпляр на основе номера цифровой подписи.
        /// </summary>
        /// <param name="recordNumber">Номер записи о цифровой подписи (SignatureRecordNumber).</param>
        /// <returns>Экземпляр.</returns>
        public static SignatureRecordNumber Parse(Guid recordNumber)
        {
            return new SignatureRecordNumber(recordNumber);
        }

        /// <summary>
        /// Получить признак конвертируемости из строки, и их возможность в случае удачной конвертации.
        /// </summary>
        /// <param name="recordNumber">Номер записи о цифровой подписи (SignatureRecordNumber).</param>
        /// <param name="signatureRecordNumber"><see cref="SignatureRecordNumber" />, полученный в случае успешной конвертации; в противном случае <see cref="Undefined" />.</param>
        /// <returns>Истина, если <see cref="System.Guid" /> корректен и был сконвертирован в экземпляр <see cref="SignatureRecordNumber" />; в противном случае ложь.</returns>
        public static bool TryParse(Guid recordNumber, out SignatureRecordNumber signatureRecordNumber)
        {
            try
            {
                signatureRecordNumber = new SignatureRecordNumber(recordNumber);
                return true;
            }
            catch
            {
                signatureRecordNumber = Undefined;
                return false;
            }
        }

        /// <summary>
        /// Сравнение на равенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд равно второму; в противном случае ложь.</returns>
        public static bool operator ==(SignatureRecordNumber left, SignatureRecordNumber right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Сравнение на неравенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд не равно второму; в противном случае ложь.</returns>
        public static bool operator !=(SignatureRecordNumber left, SignatureRecordNumber right)
        {
            return !object.Equals(left, right);
        }

        /// <summary>
        /// Объект, выполняющих сравнение двух экземпляров <see cref="SignatureRecordNumber" />.
        /// </summary>
        public static IEqualityComparer<SignatureRecordNumber> Comparer { get { return EqualityComparerInstance; } }

        /// <summary>
        /// Номер записи о цифровой подписи (<see cref="System.Guid" />).
        /// </summary>
        public Guid RecordNumber { get { return this.recordNumber; } }

        /// <summary>
        /// Признак того, что идентификатор неопределен (ссылается на несуществующую цифровую подпись).
        /// Символизирует наличие ссылки не несуществующую цифровую подпись.
        /// </summary>
        public bool IsUndefined { get { return Undefined.Equals(this); } }

        /// <summary>
        /// Признак того, что идентификатор имеет прикладной ключ (идентификатор) цифровой подписи.
        /// </summary>
        internal bool HasKey { get { return (0 != this.signatureKey); } }

        /// <summary>
        /// Прикладной ключ (идентификатор) цифровой подписи.
        /// </summary>
        internal long SignatureKey { get { return this.signatureKey; } }

        #region Solid stuff

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            var other = obj as SignatureRecordNumber;
            return (other != null) && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return this.recordNumber.GetHashCode();
        }

        /// <summary>
        /// Породить информацию о сериализированном объекте.
        /// </summary>
        /// <param name="info">Описание процесса сериализации.</param>
        /// <param name="context">Контекст сериализации/десереализации.</param>
        internal virtual void GetObjectDataInternal(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("rn", this.recordNumber, typeof(Guid));
        }

        #endregion

        #region Implementation details
        [Serializable]
        private sealed class EqualityComparer : IEqualityComparer<SignatureRecordNumber>
        {
            /// <inheritdoc />
            public bool Equals(SignatureRecordNumber x, SignatureRecordNumber y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null) return false;
                if (y == null) return false;
                return x.recordNumber == y.recordNumber;
            }

            /// <inheritdoc />
            public int GetHashCode(SignatureRecordNumber obj)
            {
                return obj.GetHashCode();
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectDataInternal(info, context);
        }

        private static readonly IEqualityComparer<SignatureRecordNumber> EqualityComparerInstance = new EqualityComparer();
        #endregion
    }
}
