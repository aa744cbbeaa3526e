using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LorreNor.Instrumentation;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Набор полей, однозначно идентифицирующих учетный номер документа.
    /// </summary>
    [Serializable]
    [RealtimeMonitoringSnapshot(FieldFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, PropertyFlags = System.Reflection.BindingFlags.Default)]
    [System.Diagnostics.DebuggerDisplay("DRN: {this.RecordNumber} ({this.documentKey})")]
    public class DocumentRecordNumber : ISerializable, IEquatable<DocumentRecordNumber>
    {
        /// <summary>
        /// Неопределенный (пустой) учетный номер документа.
        /// </summary>
        public static readonly DocumentRecordNumber Undefined = new DocumentRecordNumber(Guid.Empty);

        /// <summary>
        /// Учетный номер документа.
        /// </summary>
        private readonly Guid recordNumber;

        /// <summary>
        /// Идентификатор документа. Может быть равным нулю.
        /// </summary>
        private long documentKey;

        /// <summary>
        /// Сравнивает текущий экземпляр с другим (допустимо передача пустой ссылки).
        /// </summary>
        /// <param name="other">Другой <see cref="DocumentRecordNumber" />.</param>
        /// <returns>Истина, если экземпляры совпадают; ложь в противном случае.</returns>
        public bool Equals(DocumentRecordNumber other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // A key of 0 means it is not yet assigned, so an instance without a key equals a keyed
            // one with the same Guid.
            if (this.documentKey == 0 || other.documentKey == 0)
                return this.recordNumber.Equals(other.recordNumber);

            return this.documentKey == other.documentKey && this.recordNumber.Equals(other.recordNumber);
        }

        /// <summary>
        /// Создать экземпляр учетного номера документа.
        /// </summary>
        /// <param name="recordNumber">Учетный номер документа.</param>
        private DocumentRecordNumber(Guid recordNumber)
        {
            // documentKey stays 0 here; it can be assigned once later through DocumentKey.
            this.recordNumber = recordNumber;
        }

        /// <summary>
        /// Создать экземпляр учетного номера документа.
        /// </summary>
        /// <param name="recordNumber">Учетный номер документа.</param>
        /// <param name="documentKey">Идентификатор документа. Может быть равным нулю.</param>
        internal DocumentRecordNumber(Guid recordNumber, long documentKey)
        {
            this.documentKey = documentKey;
            this.recordNumber = recordNumber;
        }

        /// <summary>
        /// Создать экземпляр учетного номера документа.
        /// </summary>
        /// <param name="info">Описание процесса сериализации.</param>
        /// <param name="context">Контекст сериализации/десереализации.</param>
        internal DocumentRecordNumber(SerializationInfo info, StreamingContext context)
        {
            // Unlike the attach and signature numbers, the key is stored separately in the stream
            // under "dk", because it is not encoded in the Guid.
            this.documentKey = info.GetInt64("dk");
            this.recordNumber = (Guid)info.GetValue("rn", typeof(Guid));
        }

        /// <summary>
        /// Создать экземпляр.
        /// </summary>
        /// <param name="documentRecordNumber">Образец для инициализации.</param>
        /// <exception cref="ArgumentNullException"><paramref name="documentRecordNumber" /> is <c>null</c>.</exception>
        internal DocumentRecordNumber(DocumentRecordNumber documentRecordNumber)
        {
            if (documentRecordNumber == null) throw new ArgumentNullException(nameof(documentRecordNumber));

            this.documentKey = documentRecordNumber.documentKey;
            this.recordNumber = documentRecordNumber.recordNumber;
        }

        /// <summary>
        /// Получить экземпляр на основе строкового представления учетного номера документа.
        /// </summary>
        /// <param name="value">Строковое представление учетного номера документа.</param>
        /// <returns>Экземпляр.</returns>
        public static DocumentRecordNumber Parse(string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));

            Guid recordNumber;
            if (!Guid.TryParse(value, out recordNumber))
                throw new ArgumentException(@"Переданная строка не является строкой Guid.", nameof(value));

            return new DocumentRecordNumber(recordNumber);
        }

        /// <summary>
        /// Получить экземпляр на основе номера записи документа.
        /// </summary>
        /// <param name="value">Номер записи о документе.</param>
        /// <returns>Экземпляр.</returns>
        public static DocumentRecordNumber Parse(Guid value)
        {
            return new DocumentRecordNumber(value);
        }

        /// <summary>
        /// Получить признак конвертируемости из строки, и их возможность в случае удачной конвертации.
        /// </summary>
        /// <param name="value">Строковое представление учетного номера документа.</param>
        /// <param name="recordNumber"><see cref="DocumentRecordNumber" />, полученный в случае успешной конвертации; в противном случае <see cref="Undefined" />.</param>
        /// <returns>Истина, если передана строка содержит корректное значение <see cref="System.Guid" />; в противном случае false.</returns>
        public static bool TryParse(string value, out DocumentRecordNumber recordNumber)
        {
            Guid guid;
            if (!Guid.TryParse(value, out guid))
            {
                recordNumber = Undefined;
                return false;
            }

            // No try/catch is needed: the Guid constructor only stores the value.
            recordNumber = new DocumentRecordNumber(guid);
            return true;
        }

        /// <summary>
        /// Сравнение на равенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд равно второму; в противном случае ложь.</returns>
        public static bool operator ==(DocumentRecordNumber left, DocumentRecordNumber right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Сравнение на неравенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд не равно второму; в противном случае ложь.</returns>
        public static bool operator !=(DocumentRecordNumber left, DocumentRecordNumber right)
        {
            return !object.Equals(left, right);
        }

        /// <summary>
        /// Объект, выполняющих сравнение двух экземпляров <see cref="DocumentRecordNumber" />.
        /// </summary>
        public static IEqualityComparer<DocumentRecordNumber> Comparer { get { return RecordNumberDocumentIdComparerInstance; } }

        /// <summary>
        /// Номер записи о документе.
        /// </summary>
        public Guid RecordNumber { get { return this.recordNumber; } }

        /// <summary>
        /// Признак того, что идентификатор неопределен. Символизирует наличие ссылки не несуществующий документ.
        /// </summary>
        public bool IsUndefined { get { return Undefined.Equals(this) || Guid.Empty.Equals(this.recordNumber); } }

        /// <summary>
        /// Признак того, что номер имеет прикладной номер <see cref="System.Int64" />.
        /// </summary>
        internal bool HasKey { get { return 0 != this.documentKey; } }

        /// <summary>
        /// Прикладной номер (идентификатор). Может быть равным нулю.
        /// </summary>
        internal long DocumentKey
        {
            get { return this.documentKey; }
            set
            {
                // Zero is reserved for "not assigned", so it cannot be set explicitly.
                if (value == 0) throw new ArgumentException("Нельзя назначить идентификатор документа равным [0].");
                // The key may be set only once; this keeps the hash and equality from changing
                // after the instance is stored, because a key can be added but never replaced.
                if (this.documentKey != 0) throw new InvalidOperationException("Идентификатор документа уже присвоен. Изменять идентификатор документа запрещено.");
                this.documentKey = value;
            }
        }

        #region Solid stuff
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            var other = obj as DocumentRecordNumber;
            return (other != null) && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Only the Guid is hashed, because documentKey can change from 0 to a value after the
            // instance has been placed in a hash set.
            return this.recordNumber.GetHashCode();
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            GetObjectDataInternal(info, context);
        }

        /// <summary>
        /// Породить информацию о сериализированном объекте.
        /// </summary>
        /// <param name="info">Описание процесса сериализации.</param>
        /// <param name="context">Контекст сериализации/десереализации.</param>
        internal virtual void GetObjectDataInternal(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("rn", this.RecordNumber);
            // The getter of DocumentKey is used, so a key of 0 is written as 0 and restored as
            // unassigned.
            info.AddValue("dk", this.DocumentKey);
        }
        #endregion

        #region Helpers and private stuff
        /// <summary>
        /// Получить ключ документа, если он определен.
        /// </summary>
        /// <returns><see cref="System.Int64" />, ключ документа.</returns>
        /// <exception cref="InvalidOperationException">Ключ документа не определен.</exception>
        internal long GetDocumentKey()
        {
            var documentKey = this.documentKey;
            // Callers that need a real key get an exception instead of a silent 0.
            if (documentKey == 0) throw new InvalidOperationException("Идентификатор документа не присвоен.");
            return documentKey;
        }

        /// <summary>
        /// Породить текстовое описание номера документа для целей диагностики.
        /// </summary>
        /// <returns>Текстовое описание.</returns>
        internal string MakeDiagnosticString()
        {
            // Format "N" prints the Guid as 32 hex digits without hyphens, for example "[<32
            // hex>:15]".
            return $"[{this.recordNumber:N}:{this.documentKey}]";
        }

        [Serializable]
        private sealed class RecordNumberDocumentIdEqualityComparer : IEqualityComparer<DocumentRecordNumber>
        {
            /// <inheritdoc />
            public bool Equals(DocumentRecordNumber x, DocumentRecordNumber y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null) return false;
                if (y == null) return false;
                // Unlike Equals, this comparer also requires equal keys, so an instance without a
                // key and a keyed one with the same Guid are different here. Hashes still agree
                // because only the Guid is hashed.
                return x.recordNumber.Equals(y.recordNumber) && x.documentKey == y.documentKey;
            }

            /// <inheritdoc />
            public int GetHashCode(DocumentRecordNumber obj)
            {
                return obj.GetHashCode();
            }
        }

        private static readonly IEqualityComparer<DocumentRecordNumber> RecordNumberDocumentIdComparerInstance = new RecordNumberDocumentIdEqualityComparer();
        #endregion
    }
}
