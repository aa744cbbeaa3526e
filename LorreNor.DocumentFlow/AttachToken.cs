using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using GalveBex.Integration;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Токен вложения.
    /// </summary>
    [Serializable]
    public sealed class AttachToken : AttachRecordNumber, IEquatable<AttachToken>
    {
        /// <summary>
        /// Every field is readonly and set only by the two constructors, so a token never changes
        /// after it is built or deserialized.
        /// </summary>
        private readonly string objectToken;
        private readonly long itemIndex;
        private readonly Guid attachHash;
        private readonly DocumentRecordNumber documentRecordNumber;
        private readonly string formatTypeName;
        private readonly string mimeType;
        private readonly string fileName;
        private readonly AttachKind attachKind;
        private readonly DateTime fileCreateDateUtc;
        private readonly DateTime fileModifyDateUtc;
        private readonly GlobalRecordId recordId;
        private readonly ReadOnlyCollection<SignatureToken> signatures;
        private readonly long length;

        /// <summary>
        /// The base constructor takes the record number that equality and hashing inherit from
        /// AttachRecordNumber.
        /// </summary>
        internal AttachToken(string objectToken, long itemIndex, AttachRecordNumber attachRecordNumber,
            Guid attachHash, DocumentRecordNumber documentRecordNumber, string mimeType, string fileName,
            AttachKind attachKind, DateTime fileCreateDateUtc, DateTime fileModifyDateUtc,
            GlobalRecordId recordId, IList<SignatureToken> signatures, long length)
            : base(attachRecordNumber)
        {
            this.objectToken = objectToken;
            this.itemIndex = itemIndex;
            this.attachHash = attachHash;
            this.documentRecordNumber = documentRecordNumber;
            this.mimeType = mimeType;
            this.fileName = fileName;
            this.attachKind = attachKind;
            this.fileCreateDateUtc = fileCreateDateUtc;
            this.fileModifyDateUtc = fileModifyDateUtc;
            this.recordId = recordId;
            // The list is wrapped, not copied, so later changes to it by the caller show through
            // Signatures.
            this.signatures = new ReadOnlyCollection<SignatureToken>(signatures);
            this.length = length;

            // The format is fixed here from the file name given at creation. For "report.tar.gz"
            // Path.GetExtension returns ".gz", so the format is "gz". With no extension,
            // formatTypeName stays null.
            var ext = Path.GetExtension(fileName);
            if (!string.IsNullOrWhiteSpace(ext))
            {
                // The leading dot is stripped so the stored format is the bare extension.
                if (ext[0] == '.')
                    ext = ext.Substring(1);
                this.formatTypeName = ext;
            }
        }

        private AttachToken(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.objectToken = info.GetString("oi");
            this.itemIndex = info.GetInt64("ii");
            this.attachHash = (Guid)info.GetValue("ah", typeof(Guid));
            // The concrete type name of documentRecordNumber is stored next to its value, because
            // the field may hold a subclass. Reading it back needs that exact type.
            var typeFullName = info.GetString("drt");
            // With throwOnError set to true, an unknown name throws here rather than returning
            // null.
            var type = Type.GetType(typeFullName, true);
            if (type == null)
                throw new SerializationException("Тип " + typeFullName + " не найден");
            // This cast needs the type read under "drt", so "drt" must be read before "dr".
            this.documentRecordNumber = (DocumentRecordNumber)info.GetValue("dr", type);
            this.formatTypeName = info.GetString("ft");
            this.mimeType = info.GetString("mt");
            this.fileName = info.GetString("fn");
            this.attachKind = (AttachKind)info.GetValue("kind", typeof(AttachKind));
            this.fileCreateDateUtc = info.GetDateTime("cd");
            this.fileModifyDateUtc = info.GetDateTime("md");
            this.recordId = (GlobalRecordId)info.GetValue("ri", typeof(GlobalRecordId));
            this.signatures = new ReadOnlyCollection<SignatureToken>((SignatureToken[])info.GetValue("sg", typeof(SignatureToken[])));
            this.length = info.GetInt64("l");
        }

        /// <summary>
        /// The keys written here must match the keys read in the serialization constructor.
        /// Renaming a key breaks reading of tokens already serialized.
        /// </summary>
        internal override void GetObjectDataInternal(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectDataInternal(info, context);
            info.AddValue("oi", this.objectToken);
            info.AddValue("ii", this.itemIndex);
            info.AddValue("ah", this.attachHash, typeof(Guid));
            // The runtime type is written, not the declared one, so a derived record number
            // survives the round trip. This needs documentRecordNumber to be non-null.
            var type = this.documentRecordNumber.GetType();
            info.AddValue("drt", type.FullName);
            info.AddValue("dr", this.documentRecordNumber, type);
            info.AddValue("ft", this.formatTypeName);
            info.AddValue("mt", this.mimeType);
            info.AddValue("fn", this.fileName);
            info.AddValue("kind", this.attachKind, typeof(AttachKind));
            info.AddValue("cd", this.fileCreateDateUtc);
            info.AddValue("md", this.fileModifyDateUtc);
            info.AddValue("ri", this.recordId);
            // The signatures are written as an array because the constructor reads them back as
            // SignatureToken[].
            info.AddValue("sg", this.signatures.ToArray(), typeof(SignatureToken[]));
            info.AddValue("l", this.length);
        }

        /// <summary>
        /// Порядковый номер элемента <see cref="AttachCollection"/> на основе которого был создан маркер. Номера начинаются с 1.
        /// </summary>
        public long ItemIndex => this.itemIndex;

        internal string ObjectToken => this.objectToken;

        /// <summary>
        /// Номер записи объекта документооборота, к которому относится данное вложение.
        /// </summary>
        /// <remarks>
        /// Не гарантируется, что данный номер соответствует записи объекта, являющейся владельцем этого вложения.
        /// В случае, если вложение является подчиненным, данный номер - результат проекции обычного владельца, полученного через провайдер.
        /// </remarks>
        public DocumentRecordNumber DocumentRecordNumber => this.documentRecordNumber;

        /// <summary>
        /// Строковое представление формата файла, содержащего тело вложения.
        /// </summary>
        /// <remarks>
        /// Значением свойства является фиксированное на сервере расширение файла.
        /// При присвоении вложению расширения (возможно в процессе конвертации), данное свойство
        /// остается неизменным.
        /// Если расширение файла отсутствует или пустое, данное свойство возвращает нулевую ссылку.
        /// </remarks>
        public string FormatTypeName => this.formatTypeName;

        /// <summary>
        /// Mime-тип тела вложения.
        /// </summary>
        /// <remarks>
        /// Тип может задаваться вызывающим клиентом, но не может быть предоставлен обработчиками объекта документооборота.
        /// </remarks>
        public string MimeType => this.mimeType;

        /// <summary>
        /// Имя файла, содержащего тело вложения.
        /// </summary>
        public string FileName => this.fileName;

        /// <summary>
        /// Вид вложения.
        /// </summary>
        public AttachKind AttachKind => this.attachKind;

        /// <summary>
        /// Время (UTC) создания файла, содержащего тело вложения.
        /// </summary>
        /// <remarks>
        /// Сервер сохраняет это время со смещением, соответствующим указанному клиентом.
        /// Если на стороне клиента соответствующее значение отсутствует, сервер сохраняет
        /// это значение со смещением нуля.
        /// </remarks>
        public DateTime FileCreateDateUtc => this.fileCreateDateUtc;

        /// <summary>
        /// Время (UTC) последней модификации файла, содержащего тело вложения.
        /// </summary>
        /// <remarks>
        /// Сервер сохраняет это время со смещением, соответствующим указанному клиентом.
        /// Если на стороне клиента соответствующее значение отсутствует, сервер сохраняет
        /// это значение со смещением нуля.
        /// </remarks>
        public DateTime FileModifyDateUtc => this.fileModifyDateUtc;

        /// <summary>
        /// Глобальный номер записи в блобе, содержащей тело файла.
        /// </summary>
        public GlobalRecordId RecordId => this.recordId;

        /// <summary>
        /// Данные об электронных подписях тела вложения.
        /// </summary>
        public ReadOnlyCollection<SignatureToken> Signatures => this.signatures;

        /// <summary>
        /// Длина файла, содержащего тело вложения, в байтах.
        /// </summary>
        public long Length => this.length;

        internal Guid AttachHash => this.attachHash;

        /// <summary>
        /// Only the inherited record number (through InternalEquals), the document record number
        /// and the kind decide equality. The file name, dates, length, hash and signatures are
        /// ignored.
        /// </summary>
        public bool Equals(AttachToken other)
        {
            if (object.ReferenceEquals(other, null))
                return false;
            else if (object.ReferenceEquals(this, other))
                return true;
            else
                return InternalEquals(this, other) &&
                    object.Equals(this.documentRecordNumber, other.documentRecordNumber) &&
                    object.Equals(this.attachKind, other.attachKind);
        }

        /// <summary>
        /// A reference of another type makes the as-cast give null, so the result is false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            else if (object.ReferenceEquals(this, obj))
                return true;
            else
            {
                var other = obj as AttachToken;
                return !object.ReferenceEquals(other, null) && this.Equals(other);
            }
        }

        /// <summary>
        /// This hashes the same members Equals compares, so equal tokens always get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            // Overflow in the multiply is allowed to wrap and must not throw.
            unchecked
            {
                var result = base.GetHashCode();
                result = (result * 397) ^ (this.documentRecordNumber != null ? this.documentRecordNumber.GetHashCode() : 0);
                result = (result * 397) ^ (this.attachKind != null ? this.attachKind.GetHashCode() : 0);
                return result;
            }
        }

        /// <summary>
        /// object.Equals handles null on either side before it calls the overridden Equals.
        /// </summary>
        public static bool operator ==(AttachToken left, AttachToken right) => object.Equals(left, right);
        public static bool operator !=(AttachToken left, AttachToken right) => !object.Equals(left, right);
    }
}
