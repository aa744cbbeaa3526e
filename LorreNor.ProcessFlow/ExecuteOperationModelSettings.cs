using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Catalog;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Параметры управления запуском модели.
	/// </summary>
	[Serializable]
	public sealed class ExecuteOperationModelSettings
	{
		#region Constructors

		/// <summary>
		/// Private, so instances come only from RunAutomaticStep, which always sets a non-null
		/// ModelStepAddress.
		/// </summary>
		private ExecuteOperationModelSettings()
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Контекст структуры бизнес-процесса.
		/// </summary>
		/// <remarks>
		/// Используется для запуска операции с произвольной структурой контекста рабочего процесса, для построения
		/// конечного состояния контекста операции, а также для временного использования пользовательских реализаций
		/// некоторых методов контекста операции во время построения конечного состояния контекста операции.
		/// </remarks>
		internal StructureContext StructureContext { get; private set; }

		/// <summary>
		/// Адрес запускаемого шага модели.
		/// </summary>
		internal CatalogAddress ModelStepAddress { get; private set; }

		/// <summary>
		/// Ключ сессии, инициировавшей запуск.
		/// </summary>
		/// <remarks>Заполняется автоматически при использовании метода <see cref="IProcessFlowStorageAccessComponent.ExecuteOperation(Guid,string,ExecuteOperationModelSettings)"/>
		/// и ему подобных, а также при запуске операций из кода, инициированного вызовом одного из методов автозапуска операций <see cref="IProcessFlowStorageAccessComponent.HandleAutomaticOperations(AutoStepSearchSettings)"/>.
		/// При запуске операции вручную из произвольных макетов ключ сессии отсутствует и имеет значение по умолчанию 0.
		/// Параметр можно явно установить, однако методом, исходя из приведенных ниже требований:
		/// 1. Ключ сессии должен соответствовать хосту, на котором выполняется запуск с указаннымы параметрами;
		/// 2. Существующая, но уже закрытая сессия является некорректной и методом не используется;
		/// 3. Если существующей сессии, которая при этом находится в статусе Completed, явно установить ключ в настройках запуска операции,
		///    то для запускаемой операции будет сформирована исключительная ситуация <see cref="ExecuteOperationException"/>
		///    с кодом <see cref="ExecuteOperationErrorState.CompletedSession"/>;
		/// 4. При явном запуске операции под сервисом или компонентом доступа к хранилищу БП, в котором сессия с этим ключом была открыта,
		///    будет выполнена перезагрузка кэша и выполняться запуск операции. Однако важно учитывать, что такая перезагрузка кэша также
		///    относится и к другим, ранее прочитанным экземплярам объектов, в частности, к месту, от которого был инициирован запуск
		///    этой операции; при попытке работать с такими объектами будут сформированы исключительные ситуации типа
		///    <see cref="SessionOutOfServiceException"/>).
		/// </remarks>
		public ulong RequesterSessionKey { get; internal set; }

		/// <summary>
		/// Прочие опции исполнения модели.
		/// </summary>
		internal IExecuteModelOption[] Options { get; private set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Создает экземпляр, указывающий на необходимость выполнения запуска модели на выполнение операции шага автоматического шага.
		/// </summary>
		/// <param name="modelStepAddress">Адрес выполняемого шага модели.</param>
		public static ExecuteOperationModelSettings RunAutomaticStep(CatalogAddress modelStepAddress)
		{
			if (modelStepAddress == null)
			{
				throw new ArgumentNullException("modelStepAddress");
			}
			return new ExecuteOperationModelSettings()
			{
				ModelStepAddress = modelStepAddress
			};
		}

		/// <summary>
		/// Создает экземпляр, указывающий на необходимость выполнения запуска модели на выполнение операции шага автоматического шага
		/// с указанной структурой контекста бизнес-процесса.
		/// </summary>
		/// <param name="modelStepAddress">Адрес выполняемого шага модели.</param>
		/// <param name="structureContext">Структура контекста бизнес-процесса, с которой должна выполняться операция.</param>
		/// <remarks>Параметр <paramref name="structureContext"/> можно указать для использования пользовательских реализаций
		/// методов доступа к контексту операции.</remarks>
		public static ExecuteOperationModelSettings RunAutomaticStep(CatalogAddress modelStepAddress, StructureContext structureContext)
		{
			if (modelStepAddress == null)
			{
				throw new ArgumentNullException("modelStepAddress");
			}
			// structureContext may be null; then the result equals that of the one-argument
			// overload.
			return new ExecuteOperationModelSettings()
			{
				ModelStepAddress = modelStepAddress,
				StructureContext = structureContext
			};
		}

		/// <summary>
		/// Добавляет прочую опцию исполнения модели.
		/// </summary>
		/// <param name="option">Опция.</param>
		internal void AddOption(IExecuteModelOption option)
		{
			if (option == null)
			{
				throw new ArgumentNullException("option");
			}

			// Duplicates are judged by type. The option is refused if it is an instance of any
			// already added option's runtime type, subclasses included. A base-type option added
			// after a derived one passes this test.
			if (Options != null && Options.Any(r => r.GetType().IsInstanceOfType(option)))
			{
				throw new ArgumentException(string.Format("Опция с типом [{0}] уже была добавлена в описание запуска модели.", option.GetType().Name), "option");
			}

			// A new array replaces Options instead of growing it, so arrays already returned by
			// the getter do not change.
			var options = new List<IExecuteModelOption>(2);

			if (Options != null)
			{
				options.AddRange(Options);
			}

			options.Add(option);

			Options = options.ToArray();
		}

		/// <summary>
		/// Пытается получить опцию исполнения модели, если они присутствуют, у определенного типа.
		/// </summary>
		/// <typeparam name="TOption">Тип опции исполнения модели.</typeparam>
		/// <param name="option">Опция исполнения модели, найденная в случае успеха.</param>
		/// <returns>true, если опция исполнения модели найдена; в противном случае, false.</returns>
		internal bool TryGetOption<TOption>(out TOption option) where TOption : IExecuteModelOption
		{
			option = default(TOption);

			if (Options == null)
			{
				return false;
			}

			// OfType also matches options whose type derives from or implements TOption; the first
			// one in order of addition is returned.
			foreach (var o in Options.OfType<TOption>())
			{
				option = o;
				return true;	
			}

			return false;
		}

		/// <summary>
		/// Возвращает или опцию исполнения модели, если она присутствует, у определенного типа, или параметр по умолчанию
		/// для типа интересующей опции, если она отсутствует.
		/// </summary>
		/// <typeparam name="TOption">Тип опции исполнения модели.</typeparam>
		/// <returns>Опция исполнения модели, если она найдена, или значение по умолчанию для типа опции параметра.</returns>
		internal TOption GetOptionOrDefault<TOption>() where TOption : IExecuteModelOption
		{
			if (Options == null)
			{
				// For a reference or interface TOption the default is null, so callers must check
				// the result.
				return default(TOption);
			}
			foreach (var o in Options.OfType<TOption>())
			{
				return o;
			}
			return default(TOption);
		}

		#endregion Methods
	}
}
