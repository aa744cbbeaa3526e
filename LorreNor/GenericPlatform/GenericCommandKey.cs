using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Группирующий тип ключ для ассоциирования обработчиков и экземпляров команд
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Index}: {Id} ({ElementType})")]
    public sealed class GenericCommandKey :
        IEquatable<GenericCommandKey>
    {
        /// <summary>
        /// Предопределнный тип-значение обозначающее отсутсвие ключа
        /// </summary>
        public static readonly GenericCommandKey Unregistered =
            new GenericCommandKey(GenericCommandBroker.Current, Guid.Empty, 0, typeof(object));

        /// <summary>
        /// Precomputed once, because all the fields it depends on are read-only.
        /// </summary>
        private readonly int hashCode;

        /// <summary>
        /// Инициализирует экземпляр GenericCommandKey
        /// </summary>
        /// <param name="broker"></param>
        /// <param name="id"></param>
        /// <param name="index"></param>
        /// <param name="elementType"></param>
        public GenericCommandKey(GenericCommandBroker broker, Guid id, long index, Type elementType)
        {
            Index = index;
            ElementType = elementType;
            Broker = broker;
            Id = id;
            // Overflow in the multiply is allowed. For example, index 1 gives 397, which is then
            // XORed with the id hash, and so on for the type.
            unchecked
            {
                var hashCode = Index.GetHashCode();
                hashCode = (hashCode * 397) ^ Id.GetHashCode();
                // A null element type adds 0 to the hash.
                hashCode = (hashCode * 397) ^ (ElementType != null ? ElementType.GetHashCode() : 0);
                this.hashCode = hashCode;
            }
        }

        /// <summary>Реализует оператор ==.</summary>
        /// <returns>Возвращает <see langword="true" /> , если параметры равны; в противном случае возвращает <see langword="false" />.</returns>
        /// <param name="left">Первый реализуемый объект</param>
        /// <param name="right">Второй реализуемый объект</param>
        public static bool operator ==(GenericCommandKey left, GenericCommandKey right)
        {
            return Equals(left, right);
        }

        /// <summary>Реализует оператор !=.</summary>
        /// <returns>Возвращает <see langword="true" /> , если параметры не равны; в противном случае возвращает <see langword="false" />.</returns>
        /// <param name="left">Первый реализуемый объект</param>
        /// <param name="right">Второй реализуемый объект</param>
        public static bool operator !=(GenericCommandKey left, GenericCommandKey right)
        {
            return !Equals(left, right);
        }

        public long Index { get; }
        public Guid Id { get; }
        public Type ElementType { get; }
        public GenericCommandBroker Broker { get; }

        #region Overrides of Object

        /// <summary>
        ///   Определяет, равен ли заданный объект текущему объекту.
        /// </summary>
        /// <returns>
        ///   Значение true, если заданный объект равен текущему объекту; в противном случае — значение false.
        /// </returns>
        /// <param name="obj">Объект, который требуется сравнить с текущим объектом.</param>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Checks the exact type. The class is sealed, so this only filters out other types.
            if (obj.GetType() != GetType()) return false;
            return Equals((GenericCommandKey) obj);
        }

        /// <summary>
        ///   Выполняет хэш-функцию для определенного типа.
        /// </summary>
        /// <returns>
        ///   Хэш-функция для текущего объекта <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            return hashCode;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Throws if ElementType is null, because .Name is read directly.
            return string.Format("Element({0}[{1}]: {2})", ElementType.Name, Index, Id);
        }

        #endregion

        #region Implementation of IEquatable<in GenericCommandKey>

        /// <summary>
        ///   Указывает, равен ли текущий объект другому объекту того же типа.
        /// </summary>
        /// <returns>
        /// Значение true, если текущий объект равен параметру <paramref name="other" />; в противном случае — значение false.
        /// </returns>
        /// <param name="other">Объект, который требуется сравнить с данным объектом.</param>
        public bool Equals(GenericCommandKey other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // The broker is compared by reference, so equal fields under different brokers are
            // different keys. The broker is left out of the hash, which only lets such keys share
            // a bucket.
            return Index == other.Index && Id.Equals(other.Id) && ElementType == other.ElementType &&
                   ReferenceEquals(Broker, other.Broker);
        }

        #endregion
    }
}
