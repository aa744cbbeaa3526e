using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Regulations;
using LorreNor.Shared;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описание запуска модели.
	/// </summary>
	[Serializable]
	public sealed class ModelEnqueueDescription
	{
		/// <summary>
		/// Адрес модели в строковом виде.
		/// </summary>
		internal string AddressInternal;

		/// <summary>
		/// Creates an new instance of <see cref="ModelEnqueueDescription"/>.
		/// </summary>
		public ModelEnqueueDescription()
		{
			// The default Parameters is a zero-length array, so Add on it throws
			// NotSupportedException. Assign a new collection before adding items.
			Parameters = new IDataContextItem[0];
			// Every description starts with a structure context, so StructureContext is not null
			// unless it is set to null.
			this.StructureContext = new StructureContext(-1);
		}

		/// <summary>
		/// Gets or sets ключ сессии инициатора запуска.
		/// </summary>
		internal ulong RequesterSessionKey { get; set; }

		/// <summary>
		/// Gets опции запуска модели.
		/// </summary>
		internal IExecuteModelOption[] Options { get; private set; }

		/// <summary>
		/// Gets or sets причина размещения.
		/// </summary>
		internal EnqueueReason EnqueueReason { get; set; }

		/// <summary>
		/// Gets or sets ключ домена.
		/// </summary>
		internal long DomainKey { get; set; }

		/// <summary>
		/// Gets or sets ключ модели.
		/// </summary>
		internal long ModelKey { get; set; }

		/// <summary>
		/// Gets or sets ключ шага.
		/// </summary>
		internal long StepKey { get; set; }

		/// <summary>
		/// Gets or sets адрес модели.
		/// </summary>
		public Uri Address
		{
			// A new Uri is built on each read. A null AddressInternal throws
			// ArgumentNullException, and a malformed string throws UriFormatException. Setting
			// null throws NullReferenceException.
			get { return new Uri(AddressInternal); }
			set { AddressInternal = value.OriginalString; }
		}

		/// <summary>
		/// Gets or sets параметры запуска.
		/// </summary>
		public ICollection<IDataContextItem> Parameters { get; set; }

		/// <summary>
		/// Gets or sets контекст структуры.
		/// </summary>
		public StructureContext StructureContext { get; set; }

		/// <summary>
		/// Добавляет связи рецепта с регламентами.
		/// </summary>
		/// <param name="regulationTokens">Токены регламентов.</param>
		public void AddRegulationRelations(params RegulationToken[] regulationTokens)
		{
			AddOption(new RegulationWorkProcessRelations(regulationTokens));
		}

		/// <summary>
		/// Добавляет опцию запуска модели.
		/// </summary>
		/// <param name="option">Опция.</param>
		internal void AddOption(IExecuteModelOption option)
		{
			if (option == null)
				throw new ArgumentNullException("option");

			// At most one option per type is allowed. An option whose type is, or derives from,
			// the type of an option already added is refused with ArgumentException. A second
			// RegulationWorkProcessRelations is an example.
			if (Options != null && Options.Any(r => r.GetType().IsInstanceOfType(option)))
				throw new ArgumentException(
					string.Format("Опция с типом [{0}] уже была добавлена в описание запуска модели.", option.GetType().Name),
					"option");

			// A new array is built instead of changing the old one, so arrays handed out earlier
			// by Options keep their contents.
			var options = new List<IExecuteModelOption>(2);
			if (Options != null)
				options.AddRange(Options);

			options.Add(option);
			Options = options.ToArray();
		}

		/// <summary>
		/// Попытка получить опцию заданного типа.
		/// </summary>
		/// <typeparam name="TOption">Тип опции.</typeparam>
		/// <param name="option">Найденная опция.</param>
		/// <returns>Признак наличия опции.</returns>
		internal bool TryGetOption<TOption>(out TOption option) where TOption : IExecuteModelOption
		{
			option = default(TOption);
			if (Options == null)
				return false;

			// OfType also matches subtypes and interfaces, and the first match in insertion order
			// wins.
			foreach (var found in Options.OfType<TOption>())
			{
				option = found;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Возвращает опцию заданного типа или значение по умолчанию.
		/// </summary>
		/// <typeparam name="TOption">Тип опции.</typeparam>
		/// <returns>Опция.</returns>
		internal TOption GetOptionOrDefault<TOption>() where TOption : IExecuteModelOption
		{
			if (Options == null)
				return default(TOption);

			// For a reference type TOption, a missing option gives null.
			return Options.OfType<TOption>().FirstOrDefault();
		}
	}
}
