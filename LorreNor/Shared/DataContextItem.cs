using System;
using System.Diagnostics.Contracts;
using LorreNor.Utils;

namespace LorreNor.Shared
{
    /// <summary>
    /// Класс, который позволяет следить за изменением типизированного элемента
    /// контекста.
    /// </summary>
    /// <typeparam name="TItem">Тип элемента контекста</typeparam>
    public sealed class ChangableDataContextItem<TItem> : ITypedDataContextItem<TItem>
    {
        /// <summary>
        /// Every member reads from and writes to this wrapped item. The wrapper keeps no value of
        /// its own.
        /// </summary>
        private ITypedDataContextItem<TItem> item;
        /// <summary>
        /// May be null. The setters then only forward the value.
        /// </summary>
        private Action<IDataContextItem> changedHandler;

        /// <summary>
        /// Создает экземпляр типизированного элемента контекста
        /// </summary>
        /// <param name="item">Оборачиваемый типизированный элемент контекста</param>
        /// <param name="changedHandler">Делегат, который будет вызван при изменении значения контрола</param>
        public ChangableDataContextItem(ITypedDataContextItem<TItem> item, Action<IDataContextItem> changedHandler)
        {
            if (item == null) throw new ArgumentNullException("item");

            this.item = item;
            this.changedHandler = changedHandler;
        }

        /// <summary>
        /// Значение элемента контекста
        /// </summary>
        /// <threadsafety static="false" instance="true" />
        public TItem ContextItemValue
        {
            get { return item.ContextItemValue; }
            set
            {
                // The handler runs only after the wrapped item has accepted the value, so it is
                // not called if this assignment throws. It receives the wrapped item, not this
                // wrapper.
                item.ContextItemValue = value;

                if (changedHandler != null)
                    changedHandler(this.item);
            }
        }

        /// <summary>
        /// Типизированный доступ только для чтения
        /// </summary>
        /// <threadsafety static="true" instance="true" />
        public ITypedDataContextItem<TItem> TypedReadOnly
        {
            get { return item.TypedReadOnly; }
        }

        /// <summary>
        /// Имя
        /// </summary>
        /// <threadsafety static="true" instance="true" />
        public string Name
        {
            get { return item.Name; }
        }

        /// <summary>
        /// Тип значения
        /// </summary>
        /// <threadsafety static="true" instance="true" />
        public Type ItemType
        {
            get { return item.ItemType; }
        }

        /// <summary>
        /// Значение
        /// </summary>
        /// <threadsafety static="false" instance="true" />
        public object ItemValue
        {
            get { return item.ItemValue; }
            set
            {
                // Same rule as ContextItemValue: the handler gets the wrapped item and runs only
                // after the assignment succeeds.
                item.ItemValue = value;
                if (changedHandler != null)
                    changedHandler(item);
            }
        }

        /// <summary>
        /// Только для чтения
        /// </summary>
        /// <threadsafety static="true" instance="true" />
        public bool IsReadOnly
        {
            get { return item.IsReadOnly; }

        }

        /// <summary>
        /// Доступ к данным только для чтения
        /// </summary>
        /// <threadsafety static="true" instance="true" />
        public IDataContextItem ReadOnly
        {
            get { return item.ReadOnly; }
        }
    }
    

    /// <summary>
    /// Реализация элемента контекста которая позволяет следить за версиями изменения
    /// данных для сложных случаев.
    /// </summary>
    /// <typeparam name="TItem">Тип элемемента контекста</typeparam>
    public sealed class ValidatableDataContextItem<TItem> : TypedDataContextItem<TItem>, IVersionContainer
    {
        private readonly Action<IDataContextItem> changedHandler; 
        private readonly Action<ValidationData<TItem>> validationHandler;
        /// <summary>
        /// Changed only inside the locked setter, through ValidationStrategy and the wrap below.
        /// Version reads it without the lock.
        /// </summary>
        private ulong version;

        /// <summary>
        /// Создает экземпляр элемента контекста
        /// </summary>
        /// <param name="name">Имя</param>
        public ValidatableDataContextItem(string name)
            : this(name, default(TItem))
        {
        }

        /// <summary>
        /// Создает экземпляр элемента контекста
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение элемента контекста</param>
        public ValidatableDataContextItem(string name, TItem value)
            : this(name, value, (Action<ValidationData<TItem>>)null, (Action<IDataContextItem>)null)
        {
        }

        /// <summary>
        /// Создает экземпляр элемента контекста
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение элемента контекста</param>
        /// <param name="changedHandler">Обработчик, который будет вызван при изменении значения элемента контекста</param>
        public ValidatableDataContextItem(string name, TItem value, Action<IDataContextItem> changedHandler)
            : this(name, value, null, changedHandler)
        {
        }            

        /// <summary>
        /// Создает экземпляр элемента контекста
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение элемента контекста</param>
        /// <param name="validationHandler">Обработчик, который будет вызван при изменении значения элемента контекста из вне</param>
        public ValidatableDataContextItem(string name, TItem value, Action<ValidationData<TItem>> validationHandler)
            : this(name, value, validationHandler, null)
        {
        }

        /// <summary>
        /// Создает экземпляр элемента контекста
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="validationHandler">Обработчик, который будет вызван при изменении значения элемента контекста из вне</param>
        public ValidatableDataContextItem(string name, Action<ValidationData<TItem>> validationHandler)
            : this(name, default(TItem), validationHandler, null)
        {
        }            

        /// <summary>
        /// Создает экземпляр элемента контекста
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="changedHandler">Обработчик, который будет вызван при изменении значения элемента контекста из кода</param>
        public ValidatableDataContextItem(string name, Action<IDataContextItem> changedHandler)
            : this(name, default(TItem), null, changedHandler)
        {
        }            

        /// <summary>
        /// Создает экземпляр элемента контекста
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="value">Значение элемента контекста</param>
        /// <param name="validationHandler">Обработчик, который будет вызван при изменении значения элемента контекста из вне</param>
        /// <param name="changedHandler">Обработчик, который будет вызван при изменении значения элемента контекста из кода</param>
        public ValidatableDataContextItem(string name, TItem value, Action<ValidationData<TItem>> validationHandler, Action<IDataContextItem> changedHandler)
            : base(name)
        {
            // Both handlers must be stored before the value is assigned below. Otherwise the
            // initial assignment would not reach changedHandler.
            this.validationHandler = validationHandler;
            this.changedHandler = changedHandler;
            // Assigned through the overridden property, so the initial value follows the same path
            // as later sets and changedHandler already runs once here.
            ContextItemValue = value;
        }

        /// <summary>
        /// Значение элемента контекста
        /// </summary>
        /// <threadsafety static="false" instance="true"/>
        public override TItem ContextItemValue
        {
            [return : NotNull]
            get
            {
                // Reads and writes share the lock on this instance, so a read never overlaps a set
                // in progress.
                lock (this)
                {
                    return base.ContextItemValue;
                }
            }
            set
            {
                lock (this)
                {
                    base.ContextItemValue = value;

                    // Called while the lock is held. Other threads reading or writing the value
                    // wait until the handler returns.
                    if (changedHandler != null)
                        changedHandler(this);

                    // A version left at UInt64.MaxValue after a set is reset to 0. For example,
                    // MaxValue becomes 0 and the counter continues from there.
                    if (version == UInt64.MaxValue)
                        version = 0; // Всегда оборачиваем версию.
                }
            }
        }

        /// <summary>
        /// Получает версию
        /// </summary>
        /// <threadsafety static="true" instance="true" />
        public ulong Version
        {
            // Not locked, so a read during a set can see the version from before or after it.
            [Pure]
            get { return version; }
        }

        /// <summary>
        /// Проверяет новое значение
        /// </summary>
        /// <param name="value">Новое значение</param>
        /// <remarks>Никаких побочных эффектов метод не должен вызывать, кроме обработки версии</remarks>
        protected override void ValidationStrategy(TItem value)
        {
            // Without a handler, every check adds one: version 5 becomes 6. With a handler, the
            // version becomes whatever the handler leaves in data.version, and if it is left
            // untouched it stays 5.
            if (validationHandler != null)
            {
                // The handler gets the current version, the new value and this item. It reports
                // back by writing throwException and version.
                var data = new ValidationData<TItem>
                               {
                                   currentItem = this,
                                   newValue = value,
                                   version = version
                               };
                validationHandler(data);

                // Thrown before version is copied back, so a rejected value leaves the version
                // unchanged.
                if (data.throwException != null)
                    throw data.throwException;

                version = data.version;
            }
            else
            {
                version++;
            }
        }
    }

    /// <summary>
    /// Данные о проверке значения
    /// </summary>
    /// <typeparam name="TItem">Тип значения</typeparam>
    public class ValidationData<TItem>
    {
        /// <summary>
        /// Текущий элемент контекста
        /// </summary>
        public ValidatableDataContextItem<TItem> currentItem;

        /// <summary>
        /// Новое значение
        /// </summary>
        public TItem newValue;

        /// <summary>
        /// Исключение, которое нужно выбросить в результате проверки
        /// </summary>
        public Exception throwException;

        /// <summary>
        /// Версия проверки, результат увеличения версии
        /// </summary>
        public ulong version;
    }
}
