namespace LorreNor.Shared
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;

    /// <summary>Цепочка стратегии с набором стратегий для различных событий.</summary>
    [DebuggerDisplay("{Name}{DebbugerView}")]
    public sealed class StrategyChain : IStrategyChain, IList<IStrategy>
    {
        /// <summary>Имя цепочки.</summary>
        private readonly string chainName;

        /// <summary>Объект блокировки.</summary>
        private readonly object lockObject;

        /// <summary>Список стратегия.</summary>
        private volatile List<IStrategy> strategies;


        /// <summary>Инициализирует экземпляр класса <see cref="StrategyChain"/>.</summary>
        /// <param name="chainName">Имя цепочки.</param>
        /// <exception cref="ArgumentException">Пустая строка <paramref name="chainName"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="chainName"/> равен null.</exception>
        public StrategyChain(string chainName)
            : this(chainName, null)
        {
        }

        /// <summary>Инициализирует экземпляр класса <see cref="StrategyChain"/>.</summary>
        /// <param name="chainName">Имя цепочки.</param>
        /// <param name="strategies">Перечень стратегий.</param>
        /// <exception cref="ArgumentException">Пустая строка <paramref name="chainName"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="chainName"/> равен null.</exception>
        public StrategyChain(string chainName, IEnumerable<IStrategy> strategies)
        {
            // Empty names are rejected with ArgumentNullException, not the ArgumentException the
            // docs mention.
            if (string.IsNullOrEmpty(chainName))
                throw new ArgumentNullException("chainName");

            this.lockObject = new object();
            this.chainName = chainName;
            // The input sequence is copied, so later changes to the caller's collection do not
            // affect the chain.
            this.strategies = strategies == null ? new List<IStrategy>() : new List<IStrategy>(strategies);
        }

        /// <summary>Инициализирует экземпляр класса <see cref="StrategyChain"/>.</summary>
        /// <param name="chainName">Имя цепочки.</param>
        /// <param name="strategies">Перечень стратегий.</param>
        /// <param name="copy">Создать копию списка.</param>
        /// <exception cref="ArgumentException">Пустая строка <paramref name="chainName"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="chainName"/> равен null. ИЛИ <paramref name="strategies"/> равен null.</exception>
        public StrategyChain(string chainName, List<IStrategy> strategies, bool copy)
        {
            if (string.IsNullOrEmpty(chainName))
                throw new ArgumentNullException("chainName");

            if (strategies == null)
                throw new ArgumentNullException("strategies");

            this.lockObject = new object();
            this.chainName = chainName;
            // With copy false the caller's list becomes the live list; mutating it directly
            // bypasses the copy-on-write scheme used by the members below.
            this.strategies = copy ? strategies.ToList() : strategies;
        }

        /// <summary>Получает строку, отображаемую в отладчике. Билдер не выполняет блокировку, поэтому возможно исключение, которое будет проигнорировано.</summary>
        private string DebbugerView
        {
            get
            {
                // The field is read once into a local so the count and the contents come from the
                // same snapshot even if a writer swaps the list.
                List<IStrategy> currentStrategies = this.strategies;
                if (currentStrategies == null || currentStrategies.Count == 0)
                    return ": <empty>";

                return string.Format(":{0} [{1}]", currentStrategies.Count, string.Join<IStrategy>(";", currentStrategies));
            }
        }

        /// <summary>Преобразует список стратегии в ReadOnly.</summary>
        /// <returns>ReadOnly список стратегии,</returns>
        public ReadOnlyCollection<IStrategy> AsReadOnly()
        {
            List<IStrategy> strategies = this.CloneStrategies();
            return strategies.AsReadOnly();
        }

        /// <summary>Создает копию списка стратегии.</summary>
        /// <returns>Копия списка.</returns>
        private List<IStrategy> CloneStrategies() => new List<IStrategy>(this.strategies);

        /// <summary>Выполняет вставку нового списка стратегии.</summary>
        /// <param name="newStrategies">Новый список стратегии.</param>
        private void SwapStrategies(List<IStrategy> newStrategies)
        {
            // Writers never modify a published list: they clone, change the clone and publish it
            // here, so readers holding the old reference see a consistent, unchanging list.
            this.strategies = newStrategies;
            Thread.MemoryBarrier();
        }


        /// <summary>Получает количество стратегии в цепочке.</summary>
        public int Count => this.strategies.Count;

        /// <summary>Получиает значения указывающее, является ли коллекция только для чтения.</summary>
        public bool IsReadOnly => false;


        /// <summary>Добавляет новую стратегию в список. Если список упорядочен, то стратегия добавляется в конец списка.</summary>
        /// <param name="item">Добавляемая стратегия.</param>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> равен null.</exception>
        /// <exception cref="ArgumentException">Стратегия уже добавлена в цепочку.</exception>
        public void Add(IStrategy item)
        {
            // Contains runs outside the lock, so two concurrent Add calls with the same strategy
            // can both pass the duplicate check.
            if (this.Contains(item))
                throw new ArgumentException("item");

            if (item == null)
                throw new ArgumentNullException("item");

            lock (this.lockObject)
            {
                // Cloning happens under the lock so concurrent writers do not lose each other's
                // changes by publishing from the same snapshot.
                List<IStrategy> result = this.CloneStrategies();
                result.Add(item);
                this.SwapStrategies(result);
            }
        }

        /// <summary>Выполняет очистку текущего списка стратегии.</summary>
        public void Clear() => this.SwapStrategies(new List<IStrategy>());

        /// <summary>Получает значение, указывающее, содержится ли указанное значение в <see cref="ICollection{IStrategy}"/>.</summary>
        /// <param name="item">Значение, требуемое поместить в <see cref="ICollection{IStrategy}"/>.</param>
        /// <returns>
        /// Значение true, если <paramref name="item"/> имеется в <see cref="ICollection{IStrategy}"/>, в противном случае — значение false.
        /// </returns>
        public bool Contains(IStrategy item) => this.strategies.Contains(item);


        /// <summary>Копирует все стратегии текущего списка в массив, начиная с указанного получателем <paramref name="arrayIndex"/> индекса массива.</summary>
        /// <param name="array">Одномерный массив, в который копируются эелементы из списка.</param>
        /// <param name="arrayIndex">Отсчитывающий от нуля индекс в списке <paramref name="array"/>.</param>
        public void CopyTo(IStrategy[] array, int arrayIndex)
        {
            // All strategies of the current list are copied into the array starting at arrayIndex.
            this.strategies.CopyTo(array, arrayIndex);
        }

        /// <summary>Удаляет первое вхождение указанного значения из <see cref="ICollection{T}"/>.</summary>
        /// <param name="item">Объект, который требуется удалить из <see cref="ICollection{T}"/>.</param>
        /// <returns>
        /// true, если <paramref name="item"/> был успешно удален из <see cref="ICollection{T}"/>;
        /// в противном случае — значение false. Этот метод также возвращает значение false, если <paramref name="item"/> не найден в <see
        /// cref="ICollection{T}"/>.
        /// </returns>
        /// <exception cref="NotSupportedException"><see cref="ICollection{T}" /> доступен только для чтения.</exception>
        public bool Remove(IStrategy item)
        {
            lock (this.lockObject)
            {
                List<IStrategy> result = this.CloneStrategies();
                bool success = result.Remove(item);
                // The clone is published even when nothing was removed, so every call replaces the
                // list reference.
                this.SwapStrategies(result);
                return success;
            }
        }


        /// <summary>Получает или задает стратегию по индексу.</summary>
        /// <param name="index">Индекс стратегии.</param>
        /// <value>Новая стратегия.</value>
        /// <returns>Стратегия.</returns>
        public IStrategy this[int index]
        {
            // Index reads take no lock; each read sees whichever list is current at that moment,
            // so a count read earlier may not match.
            get => this.strategies[index];
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                lock (this.lockObject)
                {
                    List<IStrategy> result = this.CloneStrategies();
                    result[index] = value;
                    this.SwapStrategies(result);
                }
            }
        }

        /// <summary>Получает индекс в <see cref="IList{IStrategy}"/> указанной стратегии.</summary>
        /// <param name="item">Стратегия, индекс которой требуется определить в списке.</param>
        /// <returns>
        /// Индекс объекта <paramref name="item"/>, если он найден в списке <see cref="IList{IStrategy}"/>; в противном случае — значение -1.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> равно null.</exception>
        public int IndexOf(IStrategy item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            return this.strategies.IndexOf(item);
        }

        /// <summary>Вставляет в список <see cref="IList{IStrategy}"/> элемент по указанному индексу.</summary>
        /// <param name="index">Ширина массива, которая равна нулю.</param>
        /// <param name="item">Объект, вставляемый в <see cref="IList{IStrategy}"/>.</param>
        /// <remarks>При клонировании списка не выполняется проверка на повторное добавление экземпляра.</remarks>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> равно null.</exception>
        public void Insert(int index, IStrategy item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            lock (this.lockObject)
            {
                List<IStrategy> result = this.CloneStrategies();
                // Insert does not check for duplicates, unlike Add, so the same strategy can
                // appear twice.
                result.Insert(index, item);
                this.SwapStrategies(result);
            }
        }

        /// <summary>Выполняет удаление стратегии по указанному индексу.</summary>
        /// <param name="index">Индекс получаемой стратегии.</param>
        public void RemoveAt(int index)
        {
            lock (this.lockObject)
            {
                List<IStrategy> result = this.CloneStrategies();
                result.RemoveAt(index);
                this.SwapStrategies(result);
            }
        }


        /// <summary>Получает имя цепочки стратегии.</summary>
        public string Name => this.chainName;

        /// <summary>Формирует массив стратегии с учетом порядка их применения.</summary>
        /// <param name="direction">Порядок применения.</param>
        /// <returns>Массив стратегии с учетом порядка их применения.</returns>
        public IStrategy[] MakeStrategyList(ApplyDirection direction)
        {
            // A single snapshot is taken so that Count and the indexed reads below come from the
            // same list.
            List<IStrategy> strategies = this.strategies;
            if (direction != ApplyDirection.Reverse)
                return strategies.ToArray();

            int count = strategies.Count;
            IStrategy[] result = new IStrategy[count];
            for (int i = 0; i < count; i++)
            {
                // Reversed copy: for count 3 the result is [s2, s1, s0].
                result[i] = strategies[count - i - 1];
            }

            return result;
        }

        #region Interfaces Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumeration walks the list that was current when it started; swaps made during the
            // loop are not seen and do not invalidate it.
            return this.strategies.GetEnumerator();
        }

        public IEnumerator<IStrategy> GetEnumerator()
        {
            return this.strategies.GetEnumerator();
        }

        #endregion
    }
}
