namespace LorreNor.Shared
{
    using System;

    /// <summary>
    /// Представляет собой ссылку на событие.
    /// </summary>
    [Serializable]
    public sealed class EventBind : IEquatable<EventBind>
    {
        private readonly string eventName;
        private readonly string chainName;
        private readonly ApplyDirection direction;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="EventBind"/>.
        /// </summary>
        /// <param name="eventName">Имя события.</param>
        /// <param name="chainName">Имя цепочки.</param>
        /// <param name="direction">Направление при вызове.</param>
        public EventBind(string eventName, string chainName, ApplyDirection direction)
        {
            // Empty names are rejected as well as null, both with ArgumentNullException, so an
            // instance built here always carries non-empty names.
            if (string.IsNullOrEmpty(eventName))
                throw new ArgumentNullException("eventName");
            if (string.IsNullOrEmpty(chainName))
                throw new ArgumentNullException("chainName");
            this.eventName = eventName;
            this.chainName = chainName;
            this.direction = direction;
        }

        /// <summary>
        /// Оператор проверки на эквивалентность.
        /// </summary>
        /// <param name="left">Левый операнд оператора.</param>
        /// <param name="right">Правый операнд оператора.</param>
        /// <returns>Возвращает <see langword="true"/> - если объекты эквивалентны и <see langword="false"/> в противоположном случае.</returns>
        public static bool operator ==(EventBind left, EventBind right)
        {
            // Static object.Equals handles null: two null operands are equal, one null makes them
            // unequal, otherwise it calls the virtual Equals.
            return Equals(left, right);
        }

        /// <summary>
        /// Оператор проверки на неэквивалентность.
        /// </summary>
        /// <param name="left">Левый операнд оператора.</param>
        /// <param name="right">Правый операнд оператора.</param>
        /// <returns>Возвращает <see langword="false"/> - если объекты эквивалентны и <see langword="true"/> в противоположном случае.</returns>
        public static bool operator !=(EventBind left, EventBind right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Имя события.
        /// </summary>
        public string EventName
        {
            get { return this.eventName; }
        }

        /// <summary>
        /// Имя цепочки обработчиков.
        /// </summary>
        public string ChainName
        {
            get { return this.chainName; }
        }

        /// <summary>
        /// Направление при вызове.
        /// </summary>
        public ApplyDirection Direction
        {
            get { return this.direction; }
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return this.Equals(obj as EventBind);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Combines the same three fields Equals compares, so equal binds hash alike; the
            // multiply by 397 is expected to overflow and wrap.
            unchecked
            {
                var result = this.eventName != null ? this.eventName.GetHashCode() : 0;
                result = (result * 397) ^ (this.chainName != null ? this.chainName.GetHashCode() : 0);
                result = (result * 397) ^ (int)this.direction;
                return result;
            }
        }

        /// <inheritdoc />
        public bool Equals(EventBind other)
        {
            // This uses the overloaded ==, which goes to static object.Equals; that settles null
            // before calling back here, so there is no recursion.
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Names are compared ordinally and case-sensitively; the same names with a different
            // direction make a different bind.
            return string.Equals(this.eventName, other.eventName) && string.Equals(this.chainName, other.chainName) && this.direction == other.direction;
        }
    }
}
