using System;
using System.Collections.Concurrent;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
    /// <summary>
    /// Описатель виртуального репозитория, реализующего конкретный функционал (приём документа или приём вложенных файлов).
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Task: (Provider:{providerName}; Kind: {kind})")]
    public abstract class ProviderKind : ISerializable, IEquatable<ProviderKind>
    {
        #region Implementation details
        /// <summary>
        /// Конструктор для сериализации.
        /// </summary>
        /// <param name="info">Описание процесса сериализации.</param>
        /// <param name="context">Контекст сериализации/десереализации.</param>
        protected ProviderKind(SerializationInfo info, StreamingContext context)
        {
            // Entry names "dk", "pk", "p", "k" and "pp" must match GetObjectData; purpose is
            // stored as an int.
            this.domainKey = info.GetInt64("dk");
            this.providerKey = info.GetInt64("pk");
            this.providerName = info.GetString("p");
            this.kind = info.GetString("k");
            this.purpose = (DocumentFlowProviderPurpose) info.GetInt32("pp");
        }

        #endregion

        /// <summary>
        /// Ключ домена.
        /// </summary>
        private readonly long domainKey;

        /// <summary>
        /// Ключ провайдера репозитория.
        /// </summary>
        private readonly long providerKey;

        /// <summary>
        /// Наименование конкретного репозитория.
        /// </summary>
        private readonly string providerName;

        /// <summary>
        /// Тип репозитория, может быть <see langword="null" />.
        /// </summary>
        private readonly string kind;

        /// <summary>
        /// Цель репозитория.
        /// </summary>
        private readonly DocumentFlowProviderPurpose purpose;

        /// <summary>
        /// Конструктор на базе перечисленных значений идентификаторов и имени.
        /// </summary>
        /// <param name="purpose">Назначение провайдера репозитория</param>
        /// <param name="domainKey">Идентификационный ключ домена (ресурса -- ContainerKey)</param>
        /// <param name="providerKey">Идентификационный ключ провайдера</param>
        /// <param name="providerName">Имя провайдера, соответствует ActivityName. Не может быть пустым или <see langword="null" /></param>
        /// <param name="kind">Тип провайдера, может быть пустым или <see langword="null" /></param>
        internal ProviderKind(DocumentFlowProviderPurpose purpose, long domainKey, long providerKey, string providerName, string kind)
        {
            this.purpose = purpose;
            this.domainKey = domainKey;
            this.providerKey = providerKey;
            this.providerName = providerName;
            // An empty kind is normalized to null, so "" and null compare and hash the same.
            this.kind = string.IsNullOrEmpty(kind) ? null : kind;
        }

        #region Известные типы

        /// <summary>
        /// Коллекция <see cref="DocumentFlowProviderPurpose" /> и методов для получения экземпляра репозитория 
        /// </summary>
        private static readonly ConcurrentDictionary<DocumentFlowProviderPurpose, Func<long, long, string, string, ProviderKind>> KindFactories;

        /// <summary>
        /// Добавить знакомый тип в репозиторий.
        /// </summary>
        /// <param name="purpose"><see cref="DocumentFlowProviderPurpose" /></param>
        /// <param name="createFactory">Метод для получения экземпляра репозитория</param>
        protected internal static void AddKnownKind(DocumentFlowProviderPurpose purpose, Func<long, long, string, string, ProviderKind> createFactory)
        {
            // TryAdd keeps the first factory registered for a purpose; later registrations for it
            // are ignored without error.
            KindFactories.TryAdd(purpose, createFactory);
        }

        static ProviderKind()
        {
            // The four built-in purposes are registered when the type is first used, before any
            // Create call can look them up.
            KindFactories = new ConcurrentDictionary<DocumentFlowProviderPurpose, Func<long, long, string, string, ProviderKind>>();
            AddKnownKind(DocumentFlowProviderPurpose.Attach, AttachKind.Create);
            AddKnownKind(DocumentFlowProviderPurpose.Document, DocumentKind.Create);
            AddKnownKind(DocumentFlowProviderPurpose.Task, TaskKind.Create);
            AddKnownKind(DocumentFlowProviderPurpose.Signature, SignatureKind.Create);
        }

        /// <summary>
        /// Получить <see cref="ProviderKind" /> в зависимости от <paramref name="purpose" />
        /// </summary>
        /// <param name="purpose"><see cref="DocumentFlowProviderPurpose" /></param>
        /// <param name="domainKey">Идентификационный ключ домена (ресурса -- ContainerKey)</param>
        /// <param name="providerKey">Идентификационный ключ провайдера</param>
        /// <param name="providerName">Имя провайдера, соответствует ActivityName. Не может быть пустым или <see langword="null" /></param>
        /// <param name="kind">Тип провайдера, может быть пустым или <see langword="null" /></param>
        /// <returns>ProviderKind для указанной <paramref name="purpose" /></returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="purpose" /> имеет неизвестное значение</exception>
        internal static ProviderKind Create(DocumentFlowProviderPurpose purpose, long domainKey, long providerKey, string providerName, string kind)
        {
            // Only purposes with a registered factory can be created; others throw
            // ArgumentOutOfRangeException.
            if (!KindFactories.TryGetValue(purpose, out var invoke))
            {
                throw new ArgumentOutOfRangeException(nameof(purpose), purpose, @"Передано недопустимое значение");
            }

            return invoke(domainKey, providerKey, providerName, kind);
        }
        #endregion

        /// <summary>
        /// Имя типа репозитория внутри репозитория.
        /// </summary>
        public string Kind
        {
            get { return this.kind; }
        }

        /// <summary>
        /// Имя провайдера.
        /// </summary>
        public string ProviderName
        {
            get { return this.providerName; }
        }

        /// <summary>
        /// Прикладной ключ провайдера.
        /// </summary>
        public long ProviderKey
        {
            get { return this.providerKey; }
        }

        /// <summary>
        /// Ключ домена.
        /// </summary>
        internal long DomainKey
        {
            get { return this.domainKey; }
        }

        /// <summary>
        /// Цель провайдера репозитория.
        /// </summary>
        internal DocumentFlowProviderPurpose Purpose
        {
            get { return this.purpose; }
        }

        /// <summary>
        /// Признак того, что экземпляр не инициализирован.
        /// Это случается при сохранении "битых" значений атрибутов типов, которые использованы в качестве вложения документа.
        /// Например, при сохранении их
        /// виджетов.
        /// </summary>
        public bool IsUndefined()
        {
            // Relies on the enum order: only values from Attach to Signature inclusive count as
            // valid purposes.
            return domainKey == 0 || providerKey == 0 ||
                string.IsNullOrEmpty(providerName) ||
                this.Purpose < DocumentFlowProviderPurpose.Attach || this.Purpose > DocumentFlowProviderPurpose.Signature;
        }

        #region Solid stuff
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;

            var other = obj as ProviderKind;
            return (other != null) && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash uses a case-insensitive string hash, matching Equals, which compares names
            // ignoring case.
            var hashCode = -325371098;
            hashCode = hashCode * -1521134295 + this.purpose.GetHashCode();
            hashCode = hashCode * -1521134295 + this.domainKey.GetHashCode();
            hashCode = hashCode * -1521134295 + this.providerKey.GetHashCode();
            hashCode = hashCode * -1521134295 + (this.providerName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.providerName));
            hashCode = hashCode * -1521134295 + (this.kind == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.kind));
            return hashCode;
        }

        /// <summary>
        /// Сравнение на равенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд равно второму; иначе ложь.</returns>
        public static bool operator ==(ProviderKind left, ProviderKind right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Сравнение на неравенство.
        /// </summary>
        /// <param name="left">Первый операнд.</param>
        /// <param name="right">Второй операнд.</param>
        /// <returns>Истина, если первый операнд не равен второму; иначе ложь.</returns>
        public static bool operator !=(ProviderKind left, ProviderKind right)
        {
            return !object.Equals(left, right);
        }

        /// <inheritdoc />
        public bool Equals(ProviderKind other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Names and kinds are compared with OrdinalIgnoreCase; a null kind equals only another
            // null kind.
            return (this.purpose == other.purpose) &&
                   (this.domainKey == other.domainKey) &&
                   (this.providerKey == other.providerKey) &&
                   (string.Equals(this.providerName, other.providerName, StringComparison.OrdinalIgnoreCase)) &&
                   (string.Equals(this.kind, other.kind, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc />
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("dk", this.domainKey);
            info.AddValue("pk", this.providerKey);
            info.AddValue("p", this.providerName);
            info.AddValue("k", this.kind);
            info.AddValue("pp", (int) this.purpose);
        }
        #endregion
    }
}
