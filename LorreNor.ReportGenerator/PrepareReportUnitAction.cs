using System;
using System.Collections.Generic;
using System.IO;
using LorreNor.Catalog;
using LorreNor.Shared;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Представляет действие метаданных, описывающих подготовку отчета, сопоставленные с расширяемым каталогом.
    /// </summary>
    [PrepareReportAction]
    public sealed class PrepareReportUnitAction: IPrepareReportActionInternal, IPrepareReportAction, IEnumerable<IPrepareReportActionInternal>, IPrepareReportUnitAction
    {
        #region Константы

        /// <summary>
        /// Содержит описание форматов данных поддерживаемых объектом <see cref="PrepareReportUnitAction"/>.
        /// </summary>
        private const string StiReportDataFormat = "Stimulsoft Reports 2016.1";

        #endregion
        #region Поля

        /// <summary>
        /// Содержит код отчета.
        /// </summary>
        private String reportCode;

        /// <summary>
        /// Содержит хэш код кода отчета.
        /// </summary>
        private Int32 reportCodeHash;

        /// <summary>
        /// Содержит адрес модуля подготовки отчета.
        /// </summary>
        private CatalogAddress prepareReportUnitAddress;

        /// <summary>
        /// Содержит ссылку на дочернее действие.
        /// </summary>
        private IPrepareReportActionInternal childAction;

        /// <summary>
        /// Содержит хэш значение для не учитывающего регистр символов параметра комманды <see cref="IPrepareReportActionInternal.ParametersIntHash"/>.
        /// </summary>
        private Int64 parametersLongHash;

        /// <summary>
        /// Содержит хэш значение для не учитывающего регистр символов параметра комманды <see cref="IPrepareReportActionInternal.ParametersIntHash"/>.
        /// </summary>
        private Int32 parametersIntHash;

        #endregion
        #region Конструкторы

        /// <summary>
        /// Инициализирует новый экземпляр объекта <see cref="PrepareReportUnitAction"/>.
        /// </summary>
        public PrepareReportUnitAction()
        {
        }

        /// <summary>
        /// Инициализирует новый экземпляр объекта <see cref="PrepareReportUnitAction"/>.
        /// </summary>
        /// <param name="prepareReportUnitAddress">
        /// Ссылка на объект подготовки отчета.
        /// </param>
        /// <param name="reportCode">
        /// Код отчета.
        /// </param>
        /// <param name="nextAction">
        /// Ссылка на дочернее (последующее) действие.
        /// </param>
        /// <exception cref="ArgumentException">
        /// <para>или</para>
        /// <para><paramref name="reportCode"/> имеет значение: <see langword="null"/>.</para>
        /// <para>-или</para>
        /// <para><paramref name="reportCode "/> равен <see cref="String.Empty"/>.</para>
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="prepareReportUnitAddress"/> име<see langword="null "/> значение: <see langword="null"/>.</para>
        /// </exception>
        internal PrepareReportUnitAction(String reportCode, CatalogAddress prepareReportUnitAddress, IPrepareReportActionInternal nextAction = null)
        {
            // An empty report code is rejected because the code is both hashed and written out as
            // a parameter.
            if (String.IsNullOrEmpty(reportCode))
                throw new ArgumentException(LorreNor.Shared.ErrorMessage.ValueCannotBeEmpty, "reportCode");

            this.reportCode = reportCode;
            // The null check sits inside the assignment, so the report code has already been
            // stored when a null address throws.
            this.prepareReportUnitAddress = prepareReportUnitAddress ?? throw new ArgumentNullException("prepareReportUnitAddress");
            this.childAction = nextAction;
            // The report code hash is computed here and again whenever parameters are read; the
            // parameterless constructor leaves it at zero until then.
            this.reportCodeHash = PearsonHash.CalculateInt(this.reportCode);
        }

        /// <summary>
        /// Создает новый экземпляр объекта <see cref="IPrepareReportAction"/>.
        /// </summary>
        /// <param name="prepareReportUnitAddress">
        /// Адрес элемента формирования отчета.
        /// </param>
        /// <param name="reportCode">
        /// Код формируемого отчета.
        /// </param>
        /// <param name="nextAction">
        /// Дочернее действие по формированию отчета.
        /// </param>
        /// <exception cref="ArgumentException">
        /// <para>или</para>
        /// <para><paramref name="reportCode"/> имеет значение: <see langword="null"/>.</para>
        /// <para>-или</para>
        /// <para><paramref name="reportCode "/> равен <see cref="String.Empty"/>.</para>
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="prepareReportUnitAddress"/> име<see langword="null "/> значение: <see langword="null"/>.</para>
        /// </exception>
        public static IPrepareReportAction Create(string reportCode, CatalogAddress prepareReportUnitAddress, IPrepareReportUnitAction nextAction = null)
        {
            // The cast throws InvalidCastException if nextAction does not also implement
            // IPrepareReportActionInternal; a null nextAction passes through.
            return new PrepareReportUnitAction(reportCode, prepareReportUnitAddress, (IPrepareReportActionInternal)nextAction);
        }
        #endregion

        /// <summary>
        /// Возвращает ссылку на объект по подготовке печатной формы.
        /// </summary>
        public CatalogAddress PrepareReportUnitAddress
        {
            get
            {
                return this.prepareReportUnitAddress;
            }
        }

        #region Методы

        /// <summary>
        /// Выполняет подсчет хешей для параметров.
        /// </summary>
        /// <param name="unitAddress">
        /// Адрес объекта готовки отчета.
        /// </param>
        /// <exception cref="ArgumentException">
        /// <para><paramref name="unitAddress"/> имеет значение: <see langword="null"/>.</para>
        /// <para>-или</para>
        /// <para><paramref name="unitAddress "/> равен <see cref="String.Empty"/>.</para> 
        /// </exception>
        private void CalculateHash(String unitAddress)
        {
            // Both hashes are derived from the address text, so an empty address cannot yield a
            // meaningful hash.
            if (String.IsNullOrEmpty(unitAddress))
                throw new ArgumentException(LorreNor.Shared.ErrorMessage.ValueCannotBeEmpty, "unitAddress");

            this.parametersIntHash = PearsonHash.CalculateInt(unitAddress);
            this.parametersLongHash = PearsonHash.CalculateLong(unitAddress);
        }

        #endregion
        #region Реализация интерфейса IPrepareReportActionInternal

        /// <summary>
        /// Возвращает код отчета.
        /// </summary>
        public string ReportCode
        {
            get 
            {
                return this.reportCode;
            }
        }

        /// <summary>
        /// Проверяет корректность (готовность к выполнению) действия.
        /// </summary>
        /// <param name="exception">
        /// <para>При невозможности выполнения действия - ссылка на объект исключения, содержащий причину невозможности.</para>
        /// <para>При отвсутствии ошибок - <see langword=" null"/>.</para>
        /// </param>
        /// <returns>
        /// <para>При корректном действии - значение <see langword="true"/>.</para>
        /// <para>При наличии ошибок - значение <see langword="false"/>, и <paramref name="exception"/> содержит ссылку на объект исключения, 
        /// содержащий причину невозможности корректного выполнения метаданных.</para>
        /// </returns>
        public bool Validate(out Exception exception)
        {
            exception = null;
            // Validation always succeeds; address problems are reported through HasParameters and
            // executor lookup instead.
            return true;
        }

        /// <summary>
        /// Возвращает родительское действие.
        /// </summary>
        IPrepareReportActionInternal IPrepareReportActionInternal.Parent
        {
            get
            {
                // No parent is ever recorded, because this action refuses to bind to one.
                return null;
            }
        }

        /// <summary>
        /// Указывает индекс в подчиненной итерации действия, начиная с 0.
        /// </summary>
        /// <param name="index">
        /// Проверяемый индекс.
        /// </param>
        /// <returns>
        /// Ссылку на дочернее действие с указанным индексом.
        /// </returns>
        IPrepareReportActionInternal IPrepareReportActionInternal.this[Int32 index]
        {
            get 
            {
                // At most one child exists, so only index 0 is valid, and only while a child is
                // attached.
                if (index != 0 || this.childAction == null)
                    throw new ArgumentOutOfRangeException("index", index, ErrorMessage.ValueOutOfRange);

                return this.childAction;
            }
        }

        /// <summary>
        /// Возвращает количество добавленных действий.
        /// </summary>
        public Int32 Count
        {
            get 
            {
                return this.childAction == null ? 0 : 1;
            }
        }

        /// <summary>
        /// Указывает, ожидается ли наличие параметров у текущего действия.
        /// </summary>
        public bool ExpectParameters
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// Указывает, есть ли параметры у текущего действия.
        /// </summary>
        public bool HasParameters
        {
            get
            {
                // A missing or invalid address means the expected parameters are absent.
                return this.prepareReportUnitAddress != null && this.prepareReportUnitAddress.Validate();
            }
        }

        /// <summary>
        /// Возвращает хэш значение для не учитывающего регистр символов параметра комманды <see cref="IPrepareReportActionInternal.ParametersIntHash"/>.
        /// </summary>
        public Int64 ParametersLongHash
        {
            get
            {
                // Both parameter hashes stay zero until the parameters have been saved or read.
                return this.parametersLongHash;
            }
        }

        /// <summary>
        /// Возвращает хэш значение для не учитывающего регистр символов параметра комманды <see cref="IPrepareReportActionInternal.ParametersIntHash"/>.
        /// </summary>
        public Int32 ParametersIntHash
        {
            get
            {
                return this.parametersIntHash;
            }
        }

        /// <summary>
        /// Возвращает хэш кода отчета.
        /// </summary>
        public Int32 ReportCodeHash
        {
            get 
            {
                return this.reportCodeHash;
            }
        }

        /// <summary>
        /// Присоединяет указанное дочернее действие к текущему действию.
        /// </summary>
        /// <param name="action">
        /// Присоединяемое действие.
        /// </param>
        /// <param name="exception">
        /// <para>При невозможности присоединения - ссылка на объект исключения, содержащий причину невозможности.</para>
        /// <para>При отвсутствии ошибок - <see langword=" null"/>.</para>
        /// </param>
        /// <returns>
        /// <para>При успешном присоединении - значение <see langword="true"/>.</para>
        /// <para>При наличии ошибок - значение <see langword="false"/>, и <paramref name="exception"/> содержит ссылку на объект исключения.</para>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="action"/>  равен <see langword="null" />.
        /// </exception>
        bool IPrepareReportActionInternal.TryAddAction(IPrepareReportActionInternal action, out Exception exception)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            // Only one child is allowed; a second attach fails without replacing the first.
            if (this.childAction != null)
            {
                exception = new PrepareReportUnitActionBindException("Данное действие уже содержит присоединенное действие.");
                return false;
            }

            // The child is stored only after it accepts the parent, so a refused bind leaves this
            // action unchanged.
            if (!action.TryBindToParent(this, out exception))
            {
                // The child's own reason is wrapped as the inner exception.
                exception = new PrepareReportUnitActionBindException("Не удалось присоединить дочернее действие, т.к. оно отвергло эту операцию.", exception);
                return false;
            }

            this.childAction = action;
            exception = null;
            return true;
        }

        /// <summary>
        /// Производит попытку присоединения текущего действия к родительскому действию. 
        /// </summary>
        /// <param name="parentAction">
        /// Присоединяемое действие.
        /// </param>
        /// <param name="exception">
        /// <para>При невозможности присоединения - ссылка на объект исключения, содержащий причину невозможности.</para>
        /// <para>При отвсутствии ошибок - <see langword=" null"/>.</para>
        /// </param>
        /// <returns>
        /// <para>При успешном присоединении - значение <see langword="true"/>.</para>
        /// <para>При наличии ошибок - значение <see langword="false"/>, и <paramref name="exception"/> содержит ссылку на объект исключения.</para>
        /// </returns>
        bool IPrepareReportActionInternal.TryBindToParent(IPrepareReportActionInternal parentAction, out Exception exception)
        {
            // This action is always a root, so binding it under another action is always refused.
            exception = new PrepareReportUnitActionBindException("Данное действие не может быть присоединено к родителю, т.к. является корневым.");
            return false;
        }

        /// <summary>
        /// Возвращает описание формата данных необходимых для восстановления параметров команды в текущем окружении.
        /// </summary>
        /// <returns>
        /// Описание формата данных необходимых для восстановления параметров в последующих попытках чтения. 
        /// <para>
        /// Используемый формат описания данных определяется соглашениями об используемом синтаксическом анализаторе соответствующего
        /// типа, использующим данные. Как правило описание состоит из двух основных частей: идентификатор используемого объекта и
        /// его версии в формате [Название объекта] [версия объекта].
        /// </para>
        /// </returns>
        string IPrepareReportActionInternal.GetDataFormat()
        {
            return StiReportDataFormat;
        }

        /// <summary>
        /// Производит проверку поддержки объектом переданного формата данных.
        /// </summary>
        /// <param name="dataFormat">
        /// Строковое описание проверяемого формата данных.
        /// </param>
        /// <returns>
        /// Значение <see langword="true"/> если объект может прочитать данные в предложенном формате, 
        /// в противном случае значение <see langword="false"/>.
        /// </returns>
        bool IPrepareReportActionInternal.CheckSupportDataFormat(String dataFormat)
        {
            // The comparison is ordinal and case-sensitive, so the format string must match
            // exactly.
            return StiReportDataFormat.Equals(dataFormat);
        }

        /// <summary>
        /// Сохраняет параметры команды в двоичном формате и выполняет подсчет их хеша.
        /// </summary>
        /// <param name="serviceProvider">
        /// Окружение, которое может быть использовано для сохранения дополнительных данных, необходимых для выполнения метаданных.
        /// </param>
        /// <param name="writer">
        /// Объект записи двоичных данных.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="writer"/> равен <see langword="null" />.
        /// </exception>
        void IPrepareReportActionInternal.SaveParameters(IServiceProvider serviceProvider, BinaryWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            
            // The address string is written and then hashed, so the hashes match what was
            // persisted.
            string unitAddress = this.prepareReportUnitAddress.ToString();

            // The report code is written before the address, and the readers depend on this order.
            writer.Write(this.reportCode);
            writer.Write(unitAddress);

            this.CalculateHash(unitAddress);
        }

        /// <summary>
        /// Сохраняет параметры команды в текстовом формате и выполняет подсчет их хеша.
        /// </summary>
        /// <param name="serviceProvider">
        /// Окружение, которое может быть использовано для сохранения дополнительных данных, необходимых для выполнения метаданных.
        /// </param>
        /// <param name="writer">
        /// Объект записи текстовых данных.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="writer"/> равен <see langword="null" />.
        /// </exception>
        void IPrepareReportActionInternal.SaveParameters(IServiceProvider serviceProvider, TextWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");
            
            String unitAddress = this.prepareReportUnitAddress.ToString();

            // In text form the report code and the address take one line each, in that order,
            // which assumes neither contains a line break.
            writer.WriteLine(this.reportCode);
            writer.WriteLine(unitAddress);
            
            this.CalculateHash(unitAddress);
        }

        /// <summary>
        /// Пробует прочитать параметры команды из двоичных данных в переданном формате.
        /// </summary>
        /// <param name="serviceProvider">
        /// Окружение, которое может быть использовано для восстановления дополнительных данных, необходимых для выполнения метаданных.
        /// </param>
        /// <param name="reader">
        /// Объект чтения двоичных данных.
        /// </param>
        /// <param name="dataFormat">
        /// Строковое описание формата данных.
        /// </param>
        /// <param name="exception">
        /// Если операция завершена с ошибкой, то фиксирует возникшее исключение, иначе <see langword="null"/>.
        /// </param>
        /// <returns>
        /// Если операция завершилась успешно значение <see langword="true"/> иначе <see langword="false"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="reader"/> равен <see langword="null" />.
        /// </exception>
        bool IPrepareReportActionInternal.TryReadParameters(IServiceProvider serviceProvider, String dataFormat, BinaryReader reader, out Exception exception)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Для поддержки обратной совместимости присутствует проверка строкового описания формата данных
            // На текущём этапе опим формат единственный в результате такая проверка избыточна. 
            // В случае расширения функциональности пакета возможно потребуется отвязка этой части кода.
            if (!StiReportDataFormat.Equals(dataFormat))
            {
                exception = new NotSupportedFormatException(
                    "Действие [",
                    this.GetType().FullName,
                    "] не поддерживает формат данных с описанием: ",
                    dataFormat);

                return false;
            }

            // Any read or parse failure comes back as false with the exception, not as a throw.
            try
            {
                String code = reader.ReadString();
                String unitAddress = reader.ReadString();

                this.prepareReportUnitAddress = CatalogAddress.Parse(unitAddress);
                this.reportCode = code;

                // reportCodeHash is recomputed here, so after a read it reflects the code just read.
                this.reportCodeHash = PearsonHash.CalculateInt(this.reportCode);
                this.CalculateHash(unitAddress);

                exception = null;
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Пробует прочитать параметры команды из текстовых данных в переданном формате.
        /// </summary>
        /// <param name="serviceProvider">
        /// Окружение, которое может быть использовано для восстановления дополнительных данных, необходимых для выполнения метаданных.
        /// </param>
        /// <param name="reader">
        /// Объект чтения текстовых данных.
        /// </param>
        /// <param name="dataFormat">
        /// Строковое описание формата данных.
        /// </param>
        /// <param name="exception">
        /// Если операция завершена с ошибкой, то фиксирует возникшее исключение, иначе <see langword="null"/>.
        /// </param>
        /// <returns>
        /// Если операция завершилась успешно значение <see langword="true"/> иначе <see langword="false"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="reader"/> равен <see langword="null" />.
        /// </exception>
        bool IPrepareReportActionInternal.TryReadParameters(IServiceProvider serviceProvider, String dataFormat, TextReader reader, out Exception exception)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");

            // Для поддержки обратной совместимости присутствует проверка строкового описания формата данных
            // На текущём этапе опим формат единственный в результате такая проверка избыточна. 
            // В случае расширения функциональности пакета возможно потребуется отвязка этой части кода.
            if (!StiReportDataFormat.Equals(dataFormat))
            {
                exception = new NotSupportedFormatException(
                    "Действие [",
                    this.GetType().FullName,
                    "] не поддерживает формат данных с описанием: ",
                    dataFormat);

                return false;
            }

            try
            {
                // At end of input ReadLine returns null, which then fails inside Parse or
                // CalculateHash and is caught as a read failure.
                String code = reader.ReadLine();
                String unitAddress = reader.ReadLine();

                this.prepareReportUnitAddress = CatalogAddress.Parse(unitAddress);
                this.reportCode = code;
                this.reportCodeHash = PearsonHash.CalculateInt(this.reportCode);

                this.CalculateHash(unitAddress);

                exception = null;
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Производит попытку найти конкурирующего решателя для текущего действия.
        /// </summary>
        /// <param name="serviceCollection">
        /// Контекст выполнения.
        /// </param>
        /// <param name="context">
        /// Контекст формирования отчета.
        /// </param>
        /// <param name="actionIndex">
        /// Индекс в исполняемой последовательности текущего действия.
        /// </param>
        /// <param name="actionExecutor">
        /// При наличии - ссылка на объект исполняющий команду. 
        /// </param>
        /// <param name="exception">
        /// <para>При невозможности решения - ссылка на объект исключения, содержащий причину невозможности.</para>
        /// <para>При отсутствии ошибок - <see langword=" null"/>.</para>
        /// </param>
        /// <returns>
        /// <para>При успешном нахождении исполнителя значение <see langword="true"/> и переменная, передаваемая по параметру <paramref name="actionExecutor"/> 
        /// содержит ссылку на объект выполняющий команду, а переменная, передаваемая по параметру<paramref name="exception"/> - <see langword="null" />.</para>
        /// <para>При наличии ошибок - значение <see langword="false"/>, переменная, передаваемая по параметру<paramref name="actionExecutor"/> - 
        /// <see langword="null" />, а переменная, передаваемая по параметру<paramref name="exception"/></para> - ссылка на объект исключения, 
        /// содержащий причину невозможности корректного поиска и выполнения метаданных.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="serviceCollection"/> равен <see langword="null" />;</para>
        /// <para>-или-</para>
        /// <para><paramref name="context"/> равен <see langword="null" />.</para>
        /// </exception>
        bool IPrepareReportActionInternal.TryLookupExecutor(IReadOnlyServiceCollection serviceCollection, PrepareReportContext context, Int32 actionIndex, out IPrepareReportActionExecutor actionExecutor, out Exception exception)
        {
            if (serviceCollection == null)
                throw new ArgumentNullException("serviceCollection");

            if (context == null)
                throw new ArgumentNullException("context");

            PrepareReportUnitExecutor unitExecutor;
            // Executor selection uses the request's private token together with this action's code
            // and address.
            if (PrepareReportUnitTools.TryChooseBestExecutor(serviceCollection, context.RequestPrivateToken, this.reportCode, this.prepareReportUnitAddress, out unitExecutor, out exception))
            {
                // The executor records the action index so its position in the execution sequence
                // is preserved.
                actionExecutor = new ActionExecutor(actionIndex, context, unitExecutor);
                exception = null;
                return true;
            }

            actionExecutor = null;
            // The lookup failure is wrapped, and the original reason is kept as the inner
            // exception.
            exception = new PrepareReportUnitExecutorException(
                "Не удалось получить исполнителя прикладного элемента формирования отчета (см. вложенное исключение).",
                exception);

            return false;
        }

        #endregion
        #region Реализация интерфейса IEnumerable<IPrepareReportActionInternal>

        /// <summary>
        /// Возвращает перечислитель, выполняющий итерацию в перечисляемой коллекции.  
        /// </summary>
        /// <returns>
        /// Перечислитель коллекции.
        /// </returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<IPrepareReportActionInternal>)this).GetEnumerator();
        }

        /// <summary>
        /// Возвращает перечислитель, выполняющий итерацию в перечисляемой коллекции.  
        /// </summary>
        /// <returns>
        /// Перечислитель коллекции.
        /// </returns>
        System.Collections.Generic.IEnumerator<IPrepareReportActionInternal> System.Collections.Generic.IEnumerable<IPrepareReportActionInternal>.GetEnumerator()
        {
            if (this.childAction == null)
                yield break;
            // The enumeration yields the single child, if there is one, and nothing otherwise.
            yield return childAction;
        }

        #endregion

        #region Класс ActionExecutor

        /// <summary>
        /// Реализует обработчик команды <see cref="PrepareReportUnitExecutor"/>.
        /// </summary>
        private class ActionExecutor : IPrepareReportActionExecutor
        {
            #region Поля

            /// <summary>
            /// Номер действия в последовательности выполняющихся действий.
            /// </summary>
            private readonly Int32 actionIndex;

            /// <summary>
            /// Контекст формирования отчета.
            /// </summary>
            private readonly PrepareReportContext context;

            /// <summary>
            /// Исполнитель формирователя печатной формы.
            /// </summary>
            private readonly PrepareReportUnitExecutor unitExecutor;

            #endregion
            #region Конструкторы

            /// <summary>
            /// Создает новый экземпляр класса  <see cref="ActionExecutor"/>.
            /// </summary>
            /// <param name="actionIndex">
            /// Номер действия в последовательности выполняющихся действий.
            /// </param>
            /// <param name="context">
            /// Контекст формирования отчета.
            /// </param>
            /// <param name="unitExecutor">
            /// Исполнитель формирователя печатной формы.
            /// </param>
            /// <exception cref="ArgumentNullException">
            /// <para><paramref name="context"/>  равен <see langword="null"/>;</para>
            /// <para>-или-</para>
            /// <para><paramref name="unitExecutor"/>  равен <see langword="null"/>;</para>
            /// </exception>
            public ActionExecutor(Int32 actionIndex, PrepareReportContext context, PrepareReportUnitExecutor unitExecutor)
            {
                if (context == null)
                    throw new ArgumentNullException("context");
                if (unitExecutor == null)
                    throw new ArgumentNullException("unitExecutor");

                this.actionIndex = actionIndex;
                this.context = context;
                this.unitExecutor = unitExecutor;
            }

            #endregion
            #region Свойства

            /// <summary>
            /// Возвращает индекс в подчиненной итерации действия, начиная с 0.
            /// </summary>
            public Int32 ActionIndex
            {
                get
                {
                    return this.actionIndex;
                }
            }

            #endregion
            #region Методы

            /// <summary>
            /// Производит попытку присоединения дочернего исполнителя.
            /// </summary>
            /// <param name="actionExecutorIndex">
            /// Индекс в дочерней итерации действия, начиная с 0.
            /// </param>
            /// <param name="actionExecutor">
            /// Присоединяемый дочерний исполнитель.
            /// </param>
            /// <param name="exception">
            /// При возникновении исключения - ссылка на объект содержащий информацию о причине ошибки присоединения,
            /// если присоединение прошло успешно - <see langword="null"/>.
            /// </param>
            /// <returns>
            /// <para>При успешном присоединении - значение <see langword="true"/>.</para>
            /// <para>При наличии ошибок - значение <see langword="false"/> и параметр <paramref name="exception"/>
            /// содержит ссылку на объект соответствующий исключению.
            /// </para>
            /// </returns>
            public Boolean TryAddChildExecutor(Int32 actionExecutorIndex, IPrepareReportActionExecutor actionExecutor, out Exception exception)
            {
                // Leaf executor: every attempt to add a child executor is refused.
                exception = new PrepareReportActionExecutingException("Данный исполнитель не предполагает дочерних исполнителей.");
                return false;
            }

            /// <summary>
            /// Выполняет действия в текущем.
            /// </summary>
            /// <param name="exception">
            /// При возникновении исключения - ссылка на объект содержащий информацию о причине ошибки выполнения,
            /// иначе - <see langword="null"/>.
            /// </param>
            /// <returns>
            /// <para>При успешном выполнении - значение <see langword="true"/>.</para>
            /// <para>При наличии ошибок - значение <see langword="false"/> и параметр <paramref name="exception"/>
            /// содержит ссылку на объект соответствующий исключению.
            /// </para>
            /// </returns>
            /// <remarks>
            /// При неудачном выполнении действия дочерние не выполняются.
            /// </remarks>
            public Boolean TryExecute(out Exception exception)
            {
                // Execution and preparation both go to the unit executor with the context captured
                // when lookup succeeded.
                return unitExecutor.TryExecute(this.context, out exception);
            }

            /// <summary>
            /// Выполняет подготовку данных для формирования печатной формы.
            /// </summary>
            /// <param name="exception">
            /// При возникновении исключения - ссылка на объект содержащий информацию о причине ошибки выполнения,
            /// иначе - <see langword="null"/>.
            /// </param>
            /// <returns>
            /// <para>При успешном выполнении - значение <see langword="true"/>.</para>
            /// <para>При наличии ошибок - значение <see langword="false"/> и параметр <paramref name="exception"/>
            /// содержит ссылку на объект соответствующий исключению.
            /// </para>
            /// </returns>
            /// <remarks>
            /// При неудачном выполнении действия дочерние не выполняются.
            /// </remarks>
            public Boolean TryPrepare(out Exception exception)
            {
                return unitExecutor.TryPrepare(this.context, out exception);
            }
            #endregion
        }

        #endregion
    }
}
