using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Базовый класс контекста опций для инкапсуляции структуры хранения.
    /// Гарантирует целостность контекста опций, даже для неопределённой реализации контекста.
    /// </summary>
    [Serializable]
    public class OptionsDataContextBase : IDataContext
    {
        /// <summary>
        /// Конструктор класса контекста опций.
        /// </summary>
        /// <param name="name">[ И ] Краткое название контекста опций, используемое как идентификатор контекста.</param>
        /// <param name="ufName">[ И ] Отображаемое имя контекста, строится по формуле: Название модуля + Краткое название контекста.</param>
        /// <param name="description">[ И ] Описание контекста.</param>
        public OptionsDataContextBase(string name, string ufName, string description)
        {
            // Adding defaults is allowed until Freeze is called.
            AddDefaultFrozen = false;
            // The short name becomes part of the context name, so a null or empty name is refused
            // here instead of producing an unnamed context.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            shortName = name;
            this.ufName = ufName;
            this.description = description;


            // Создаём контейнер для хранения опций-по-умолчанию в группах (базовая структура).
            defaultContext = new DataContextHelper(new DataContext(string.Format("Context: DefaultOptionsDataContext[{0}]", GetType().Name)));
            // Создаём контейнер для опций, переопределённых пользователем.
            context = new DataContextHelper(new DataContext(string.Format("Context: {0}[{1}]", GetType().FullName, shortName), defaultContext.InternalContext, true));

            // Создаём обёртку для контейнера, дающую разрешения на изменение и получение опций.
            internalContext = new DataContextRoWrapper(context, new DataContextRoWrapperOptions()
            {
                CanAddItem = false,
                CanClear = true,
                CanCreateChildContext = false,
                CanRemoveItem = true
            });
        }

        #region Fields, Properties
        private readonly DataContextHelper context;
        private readonly DataContextHelper defaultContext;
        private readonly string description;
        private readonly IDataContext internalContext; // доступы для внутренней обработки.
        private readonly string shortName;
        readonly string ufName;

        /// <summary>
        /// Краткое имя контекста.
        /// </summary>
        /// <remarks>Используется для внутренней идентификации контекста.</remarks>
        public string ShortName { get { return shortName; } }

        /// <summary>
        /// Полное имя контекста.
        /// </summary>
        /// <remarks>Используется для отображения пользователю.</remarks>
        public string UfName { get { return ufName; } }

        /// <summary>
        /// Описание контекста.
        /// </summary>
        public string Description { get { return description; } }

        /// <summary>
        /// Состояние добавления новых опций-по-умолчанию для контекста опций.
        /// </summary>
        public bool AddDefaultFrozen { get; private set; }
        #endregion

        /// <summary>
        /// Запретить добавление новых опций-по-умолчанию для контекста опций.
        /// </summary>
        public void Freeze()
        {
            // This cannot be undone. Once frozen, both AddDefault overloads throw
            // InvalidOperationException, but existing defaults can still be read and overridden.
            AddDefaultFrozen = true;
        }
        /// <summary>
        /// Получает словарь значений-по-умолчанию для опций текущего контекста опций.
        /// </summary>
        /// <returns>Словарь значений-по-умолчанию для опций текущего контекста опций.</returns>
        public IEnumerable<KeyValuePair<string, IDefaultOptionItem>> GetAllDefaults()
        {
            // Anything in the default container that is not an IDefaultOptionItem is skipped, so
            // the result can hold fewer entries than the container.
            foreach (IDataContextItem item in defaultContext)
                if (item is IDefaultOptionItem)
                    yield return new KeyValuePair<string, IDefaultOptionItem>(item.Name, (IDefaultOptionItem)item);
        }


        #region Добавление значения по умолчанию
        /// <summary>
        /// Добавить новый элемент со значением-по-умолчанию в контекст.
        /// </summary>
        /// <typeparam name="TItem">Тип значения элемента.</typeparam>
        /// <param name="item">Элемент для добавления.</param>
        public void AddDefault<TItem>(DefaultOptionItem<TItem> item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            // The frozen check runs after the null check, so a null item still gets
            // ArgumentNullException even after Freeze.
            if (AddDefaultFrozen)
                throw new System.InvalidOperationException("Добавление новых опций запрещено.");
            defaultContext.Add(item);
        }
        /// <summary>
        /// Добавить новый элемент со значением-по-умолчанию в контекст.
        /// </summary>
        /// <param name="item">Элемент для добавления.</param>
        /// <remarks>Имя элемента должно быть типа string, а тип значения - object.</remarks>
        public void AddDefault(IDataContextItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (AddDefaultFrozen)
                throw new System.InvalidOperationException("Добавление новых опций запрещено.");
            defaultContext.Add(item);
        }
        /// <summary>
        /// Проверяет наличие элемента со значением-по-умолчанию в контексте.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <returns>Возвращает <value>true</value> если элемент с заданным именем существует в контексте, или <value>false</value> в противном случае.</returns>
        public bool ContainsDefault(string name)
        {
            return defaultContext.Contains(name);
        }
        /// <summary>
        /// Проверяет наличие элемента со значением-по-умолчанию в контексте.
        /// </summary>
        /// <param name="item">Элемент для поиска.</param>
        /// <returns>Возвращает <value>true</value> если элемент существует в контексте, или <value>false</value> в противном случае.</returns>
        /// <remarks>Метод ищет только совпадения по имени (<see cref="IDataContextItem.Name"/>).</remarks>
        public bool ContainsDefault(IDataContextItem item)
        {
            return defaultContext.Contains(item, true);
        }
        #endregion

        #region Изменение значения
        /// <summary>
        /// Установить значение параметра.
        /// </summary>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="value">[И] Значение параметра.</param>
        public void SetOptionValue(string name, object value)
        {
            IDataContextItem defItem;
            // A value can only be set for a name that has a registered default, because the
            // default supplies the type and the validation rule.
            if (!defaultContext.TryGetItem(name, out defItem))
                throw new KeyNotFoundException(string.Format("Default Item with name [{0}] not found.", name));
            IDefaultOptionItem defOption = (IDefaultOptionItem)defItem;
            IDataContextItem item = context.Acquire(name, true, defItem.ItemType);
            string message;
            // Validation runs before any listener is told. A rejected value raises neither
            // Changing nor Changed.
            if (!defOption.Validate(value, out message))
            {
                throw new FormatException(string.Format("Ошибка [{1}] при проверке параметра: [{0}].", defOption.UfName, message));
            }
            // Changing is raised before the value is stored, so a handler still reads the old
            // value. Changed is raised after it is stored, so a handler reads the new value.
            if (Changing != null)
                Changing(this, new OptionsDataContextEventArgs(this, name));
            item.ItemValue = value;
            if (Changed != null)
                Changed(this, new OptionsDataContextEventArgs(this, name));
        }
        /// <summary>
        /// Установить значение параметра.
        /// </summary>
        /// <typeparam name="T">Тип значения параметра.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="value">[И] Значение параметра.</param>
        public void SetOptionValue<T>(string name, T value)
        {
            ITypedDataContextItem<T> defItem;
            // The typed lookup requires the default to have been registered with type T. A
            // registration under another type counts as not found here.
            if (!defaultContext.TryGetTypedItem<T>(name, out defItem))
                throw new KeyNotFoundException(string.Format("Default Item with name [{0}] not found.", name));
            IDefaultOptionItem defOption = (IDefaultOptionItem)defItem;
            ITypedDataContextItem<T> item = context.Acquire<T>(name, true);
            string message;
            if (!defOption.Validate(value, out message))
            {
                throw new FormatException(string.Format("Ошибка [{1}] при проверке параметра: [{0}].", defOption.UfName, message));
            }
            if (Changing != null)
                Changing(this, new OptionsDataContextEventArgs(this, name));
            item.ContextItemValue = value;
            if (Changed != null)
                Changed(this, new OptionsDataContextEventArgs(this, name));
        }
        /// <summary>
        /// Установить значение параметра.
        /// </summary>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="value">[И] Значение параметра.</param>
        /// <param name="message">[ИЛ] Сообщение об ошибке.</param>
        /// <returns>Возвращает <value>true</value>, если операция установки значения завершилась успешно.</returns>
        /// <remarks>
        /// Метод не бросает исключений если операция не удалась.
        /// Вместо этого возвращается сообщение об ошибке в параметре <paramref name="message"/>.
        /// </remarks>
        public bool TrySetOptionValue(string name, object value, out string message)
        {
            IDataContextItem defItem;
            // Same rules as SetOptionValue, but a missing default or a validation failure is
            // reported through message and false instead of an exception. Exceptions thrown by
            // listeners still propagate.
            if (!defaultContext.TryGetItem(name, out defItem))
            {
                message = string.Format("Default Item with name [{0}] not found.", name);
                return false;
            }
            IDefaultOptionItem defOption = (IDefaultOptionItem)defItem;
            IDataContextItem item = context.Acquire(name, true, defItem.ItemType);
            if (!defOption.Validate(value, out message))
            {
                message = string.Format("Ошибка [{1}] при проверке параметра: [{0}].", defOption.UfName, message);
                return false;
            }
            if (Changing != null)
                Changing(this, new OptionsDataContextEventArgs(this, name));
            item.ItemValue = value;
            if (Changed != null)
                Changed(this, new OptionsDataContextEventArgs(this, name));
            // On success message is an empty string, never null.
            message = string.Empty;
            return true;
        }
        /// <summary>
        /// Установить значение параметра.
        /// </summary>
        /// <typeparam name="T">Тип значения параметра.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="value">[И] Значение параметра.</param>
        /// <param name="message">[ИЛ] Сообщение об ошибке.</param>
        /// <returns>Возвращает <value>true</value>, если операция установки значения завершилась успешно.</returns>
        /// <remarks>
        /// Метод не бросает исключений если операция не удалась.
        /// Вместо этого возвращается сообщение об ошибке в параметре <paramref name="message"/>.
        /// </remarks>
        public bool TrySetOptionValue<T>(string name, T value, out string message)
        {
            ITypedDataContextItem<T> defItem;
            // Typed counterpart of TrySetOptionValue. The default must be registered with type T.
            if (!defaultContext.TryGetTypedItem<T>(name, out defItem))
            {
                message = string.Format("Default Item with name [{0}] not found.", name);
                return false;
            }
            IDefaultOptionItem defOption = (IDefaultOptionItem)defItem;
            ITypedDataContextItem<T> item = context.Acquire<T>(name, true);
            if (!defOption.Validate(value, out message))
            {
                message = string.Format("Ошибка [{1}] при проверке параметра: [{0}].", defOption.UfName, message);
                return false;
            }
            if (Changing != null)
                Changing(this, new OptionsDataContextEventArgs(this, name));
            item.ContextItemValue = value;
            if (Changed != null)
                Changed(this, new OptionsDataContextEventArgs(this, name));
            message = string.Empty;
            return true;
        }
        #endregion

        #region События
        /// <summary>
        /// Происходит перед изменением значения элемента.
        /// </summary>
        public event ChangeOptionEventHandler Changing;
        /// <summary>
        /// Происходит после изменения значения элемента.
        /// </summary>
        public event ChangeOptionEventHandler Changed;
        #endregion

        #region Получение значений
        /// <summary>
        /// Возвращает значения, установленное для заданного параметра.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <returns>Значение, установленное для этого параметра.</returns>
        public T GetOptionValue<T>(string name)
        {
            ITypedDataContextItem<T> item;
            // A user override takes precedence, and the registered default is used only when there
            // is no override.
            if (context.TryGetTypedItem<T>(name, out item))
                return item.ContextItemValue;
            if (defaultContext.TryGetTypedItem<T>(name, out item))
                return item.ContextItemValue;
            // Thrown only when neither container has the name with type T.
            throw new KeyNotFoundException(string.Format("Default Item with name [{0}] not found.", name));
        }
        /// <summary>
        /// Возвращает значения, установленное для заданного параметра или локально заданное значение.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="localDefaultValue">[И] Локальное значение поумолчанию.</param>
        /// <returns>Значение, установленное для этого параметра, или <paramref name="localDefaultValue"/> если параметр не существует.</returns>
        public T GetOptionValue<T>(string name, T localDefaultValue)
        {
            ITypedDataContextItem<T> item;
            if (context.TryGetTypedItem<T>(name, out item))
                return item.ContextItemValue;
            if (defaultContext.TryGetTypedItem<T>(name, out item))
                return item.ContextItemValue;
            // The local fallback is used only when the name exists in neither container, including
            // when it exists but with another type.
            return localDefaultValue;
        }
        /// <summary>
        /// Возвращает значения, установленное для заданного параметра.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="result">[ВЛ] Значение, установленное для этого параметра, 
        /// или значение поумолчанию для заданного типа, если параметр не существует.</param>
        /// <returns>Возвращает <value>true</value> если параметр существует, иначе <value>false</value>.</returns>
        public bool TryGetOptionValue<T>(string name, out T result)
        {
            // result is reset first, so on false it holds default(T), for example 0 for int or
            // null for a reference type.
            result = default(T);
            ITypedDataContextItem<T> item;
            if (context.TryGetTypedItem<T>(name, out item))
            {
                result = item.ContextItemValue;
                return true;
            }
            if (defaultContext.TryGetTypedItem<T>(name, out item))
            {
                result = item.ContextItemValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Возвращает значение-по-умолчанию, установленное для заданного параметра.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <returns>Значение-по-умолчанию, установленное для этого параметра.</returns>
        public T GetOptionDefault<T>(string name)
        {
            ITypedDataContextItem<T> item;
            // Reads only the registered default and ignores any user override.
            if (defaultContext.TryGetTypedItem<T>(name, out item))
                return item.ContextItemValue;
            throw new KeyNotFoundException(string.Format("Default Item with name [{0}] not found.", name));
        }
        /// <summary>
        /// Возвращает значение-по-умолчанию, установленное для заданного параметра или локально заданное значение.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="localDefaultValue">[И] Локальное значение поумолчанию.</param>
        /// <returns>Значение, установленное для этого параметра, или <paramref name="localDefaultValue"/> если параметр не существует.</returns>
        public T GetOptionDefault<T>(string name, T localDefaultValue)
        {
            ITypedDataContextItem<T> item;
            if (defaultContext.TryGetTypedItem<T>(name, out item))
                return item.ContextItemValue;
            return localDefaultValue;
        }
        /// <summary>
        /// Возвращает значение-по-умолчанию, установленное для заданного параметра.
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения.</typeparam>
        /// <param name="name">[И] Идентификатор параметра.</param>
        /// <param name="result">[ВЛ] Значение, установленное для этого параметра, 
        /// или значение поумолчанию для заданного типа, если параметр не существует.</param>
        /// <returns>Возвращает <value>true</value> если параметр существует, иначе <value>false</value>.</returns>
        public bool TryGetOptionDefault<T>(string name, out T result)
        {
            result = default(T);
            ITypedDataContextItem<T> item;
            if (defaultContext.TryGetTypedItem<T>(name, out item))
            {
                result = item.ContextItemValue;
                return true;
            }
            return false;
        }
        #endregion

        #region IDataContext Implementation
        /// <summary>
        /// Краткое имя контекста.
        /// </summary>
        /// <remarks>Используется для внутренней идентификации контекста.</remarks>
        public string Name { get { return internalContext.Name; } }
        /// <summary>
        /// Получает признак скрывания родительского контекста.
        /// </summary>
        public bool HideParentContext { get { return internalContext.HideParentContext; } }
        /// <summary>
        /// Получает родительский контекст.
        /// </summary>
        public IDataContext ParentContext { get { return internalContext.ParentContext; } }
        /// <summary>
        /// Получает количество элементов в контексте (вместе с родительским контекстом, если есть).
        /// </summary>
        public int Count { get { return internalContext.Count; } }
        /// <summary>
        /// Создаёт дочерний контекст на основе текущего.
        /// </summary>
        /// <param name="name">Краткое имя контекста.</param>
        /// <returns>Дочерний контекст.</returns>
        /// <remarks>Полное имя контекста будет создано так: "[родительскоеПолноеИмя].[name]".</remarks>
        public IDataContext CreateChildContext(string name)
        {
            // Goes through the wrapper, which is configured to refuse creating child contexts.
            return internalContext.CreateChildContext(name);
        }
        /// <summary>
        /// Создаёт дочерний контекст на основе текущего.
        /// </summary>
        /// <param name="name">Краткое имя контекста.</param>
        /// <param name="hideParentContext">Признак скрывания родительского контекста.</param>
        /// <returns>Дочерний контекст.</returns>
        /// <remarks>
        /// Полное имя контекста будет создано так: "[родительскоеПолноеИмя].[name]".
        /// <para>Если признак <i>hideParentContext</i> установлен, то доступ к элементам родительского контекста 
        /// будет запрещён, так что детям-потомкам также не будет доступен родительский контекст.</para>
        /// </remarks>
        public IDataContext CreateChildContext(string name, bool hideParentContext)
        {
            return internalContext.CreateChildContext(name, hideParentContext);
        }
        /// <summary>
        /// Добавляет новый элемент в контекст.
        /// </summary>
        /// <param name="item">Элемент для добавления.</param>
        public void Add(IDataContextItem item)
        {
            // Goes through the wrapper, which is configured to refuse adding items.
            internalContext.Add(item);
        }
        /// <summary>
        /// Добавляет новые элементы в контекст.
        /// </summary>
        /// <param name="items">Элементы для добавления.</param>
        public void AddRange(IEnumerable<IDataContextItem> items)
        {
            internalContext.AddRange(items);
        }
        /// <summary>
        /// Удаляет элемент из контекста.
        /// </summary>
        /// <param name="item">Элемент.</param>
        /// <returns>Возвращает <value>true</value> если элемент успешно удалён из контекста.</returns>
        public bool Remove(IDataContextItem item)
        {
            return internalContext.Remove(item);
        }
        /// <summary>
        /// Удаляет элемент из контекста.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <returns>Возвращает <value>true</value> если элемент успешно удалён из контекста.</returns>
        public bool Remove(string name)
        {
            // Removing an override makes later reads return the registered default again.
            return internalContext.Remove(name);
        }
        /// <summary>
        /// Удаляет все элементы из текущего контекста.
        /// </summary>
        /// <remarks>В родительском контексте не удаляются.</remarks>
        public void Clear()
        {
            // Clears only the user overrides. Defaults stay in place, so every option reads back
            // as its default.
            internalContext.Clear();
        }
        /// <summary>
        /// Проверяет наличие элемента в контексте.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <returns>Возвращает <value>true</value> если элемент с заданным именем существует в контексте, или <value>false</value> в противном случае.</returns>
        public bool Contains(string name)
        {
            return internalContext.Contains(name);
        }
        /// <summary>
        /// Проверяет наличие элемента в контексте.
        /// </summary>
        /// <param name="name">Имя элемента.</param>
        /// <param name="localOnly">Проверять наличие элемента только в текущем контексте, но не в родительском.</param>
        /// <returns>Возвращает <value>true</value> если элемент с заданным именем существует в контексте, или <value>false</value> в противном случае.</returns>
        public bool Contains(string name, bool localOnly)
        {
            return internalContext.Contains(name, localOnly);
        }
        /// <summary>
        /// Проверяет наличие элемента в контексте.
        /// </summary>
        /// <param name="item">Элемент для поиска.</param>
        /// <param name="localOnly">Проверять наличие элемента только в текущем контексте, но не в родительском.</param>
        /// <returns>Возвращает <value>true</value> если элемент существует в контексте, или <value>false</value> в противном случае.</returns>
        /// <remarks>Метод ищет только совпадения по имени (<see cref="IDataContextItem.Name"/>).</remarks>
        public bool Contains(IDataContextItem item, bool localOnly)
        {
            return internalContext.Contains(item, localOnly);
        }
        /// <summary>
        /// Получить элемент из текущего контекста по имени.
        /// </summary>
        /// <remarks>
        /// Если элемент не передан (*передано значение null*), то метод возвращает первый элемент в контексте.
        /// </remarks>
        /// <param name="name">Имя контекстного элемента (может быть null).</param>
        /// <returns>Возвращает элемент контекста.</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// Бросается если искомый элемент не найден в контексте.
        /// </exception>
        public IDataContextItem GetItem(string name)
        {
            return internalContext.GetItem(name);
        }
        /// <summary>
        /// Получить элемент из текущего контекста по имени.
        /// </summary>
        /// <remarks>
        /// Если элемент не передан (*передано значение null*), то метод возвращает первый элемент в контексте.
        /// </remarks>
        /// <param name="name">Имя контекстного элемента (может быть null).</param>
        /// <param name="localOnly">Искать элемент только в текущем контексте.</param>
        /// <returns>Возвращает элемент контекста.</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">
        /// Бросается если искомый элемент не найден в контексте.
        /// </exception>
        public IDataContextItem GetItem(string name, bool localOnly)
        {
            return internalContext.GetItem(name, localOnly);
        }
        /// <summary>
        /// Получить элемент из текущего контекста по имени.
        /// </summary>
        /// <remarks>
        /// Если элемент не передан (*передано значение null*), то метод возвращает первый элемент в контексте.
        /// </remarks>
        /// <param name="name">Имя контекстного элемента (может быть null).</param>
        /// <param name="item">Искомый элемент контекста.</param>
        /// <returns>Возвращает <value>true</value> если искомый элемент был найден в котексте.</returns>
        public bool TryGetItem(string name, out IDataContextItem item)
        {
            return internalContext.TryGetItem(name, out item);
        }
        /// <summary>
        /// Получить элемент из текущего контекста по имени.
        /// </summary>
        /// <remarks>
        /// Если элемент не передан (*передано значение null*), то метод возвращает первый элемент в контексте.
        /// </remarks>
        /// <param name="name">Имя контекстного элемента (может быть null).</param>
        /// <param name="localOnly">Искать элемент только в текущем контексте.</param>
        /// <param name="item">Искомый элемент контекста.</param>
        /// <returns>Возвращает <value>true</value> если искомый элемент был найден в котексте.</returns>
        public bool TryGetItem(string name, bool localOnly, out IDataContextItem item)
        {
            return internalContext.TryGetItem(name, localOnly, out item);
        }
        /// <summary>
        /// Признак только-чтения контекста.
        /// </summary>
        public bool IsReadOnly { get { return internalContext.IsReadOnly; } }
        /// <summary>
        /// Получает признак того, что контекст был удалён.
        /// </summary>
        /// <remarks>
        /// Если данное свойство установлено в <value>true</value>, то любое обращение к методам и поолям
        /// контекста приведёт к ошибкам.
        /// </remarks>
        public bool IsDisposed { get { return internalContext.IsDisposed; } }
        #endregion

        #region IEnumerable<IDataContextItem> Implementation
        /// <summary>
        /// Возвращает перечислитель текущей коллекции.
        /// </summary>
        /// <returns>Перечислитель для итератки по коллекции.</returns>
        public IEnumerator<IDataContextItem> GetEnumerator()
        {
            return internalContext.GetEnumerator();
        }
        /// <summary>
        /// Возвращает перечислитель текущей коллекции.
        /// </summary>
        /// <returns>Перечислитель для итератки по коллекции.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return internalContext.GetEnumerator();
        }
        #endregion

        #region serialization/deserialization
        public virtual void Serialize(XmlWriter writer, Action<KeyValuePair<IDefaultOptionItem, Exception>> exceptionHandler)
        {
            // The description is written as an XML comment ahead of the root element. Deserialize
            // ignores it.
            writer.WriteComment(description);
            writer.WriteStartElement("OptionsDataContext");
            writer.WriteAttributeString("shortName", shortName);
            writer.WriteAttributeString("longName", Name);
            foreach (IDefaultOptionItem item in defaultContext.OfType<IDefaultOptionItem>())
            {
                IDataContextItem optionValue;
                // Only options the user has overridden locally are written. Options still at their
                // default are omitted and fall back to the default again when read back.
                if (!context.TryGetItem(item.Name, true, out optionValue))
                    continue;
                try
                {
                    // The value is converted before any XML is written for this item. If the
                    // serializer throws, the writer has not opened an "Item" element, and the
                    // other options are still written.
                    string optionItemString = item.Serializer(optionValue);
                    writer.WriteComment(item.Description);
                    writer.WriteStartElement("Item");
                    writer.WriteAttributeString("name", item.Name);
                    writer.WriteString(optionItemString);
                    writer.WriteEndElement();
                }
                catch (Exception exception)
                {
                    // A null handler means conversion failures are dropped silently and the item
                    // is left out of the output.
                    if (exceptionHandler != null)
                        exceptionHandler(new KeyValuePair<IDefaultOptionItem, Exception>(item, exception));
                }
            }
            // Closes the "OptionsDataContext" element opened above, even when some items failed.
            writer.WriteEndElement();
        }
        public virtual void Deserialize(XmlReader reader, Action<KeyValuePair<IDefaultOptionItem, Exception>> exceptionHandler)
        {
            // The defaults are copied to a list once, so the loop below does not re-enumerate the
            // default container for every item.
            var options = GetAllDefaults().ToList();
            // Scans forward through the reader for every "Item" element, whatever its parent, so
            // items that match no registered default are skipped without error.
            while (reader.ReadToFollowing("Item"))
            {
                string optionname = reader.GetAttribute("name");
                // An item whose name matches no registered default is ignored. ReadString consumes
                // the element's text, so the text is read from inside the loop, once for each
                // match.
                foreach (var option in options.Where(item => item.Key == optionname))
                {
                    try
                    {
                        IDataContextItem optionItem = option.Value.Deserializer(reader.ReadString());
                        // This goes through SetOptionValue, so a restored value is validated and
                        // raises Changing and Changed just like a user edit.
                        SetOptionValue(option.Key, optionItem.ItemValue);
                    }
                    catch (FormatException exception)
                    {
                        if (exceptionHandler != null)
                            exceptionHandler((new KeyValuePair<IDefaultOptionItem, Exception>(option.Value, exception)));
                    }
                    catch (InvalidCastException exception)
                    {
                        if (exceptionHandler != null)
                            exceptionHandler((new KeyValuePair<IDefaultOptionItem, Exception>(option.Value, exception)));
                    }
                }
            }
        }
        #endregion
    }
}
