#nullable enable

using System;

using LorreNor.GenericPlatform.Automation;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Контекст для контроллера контрола
	/// </summary>
	public class GenericContext
	{
		/// <summary>
		/// The name is checked for null but may be empty; it is passed unchanged to both adapters
		/// built over this context.
		/// </summary>
		private readonly string contextName;
		private readonly NamedParameters privateParameters;
		private readonly NamedParameters sharedParameters;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="contextName">Наименование контекста</param>
		internal GenericContext(string contextName)
		{
			// Without this check a null name would pass silently into every adapter and into
			// ContextName.
			if (null == contextName)
				throw new ArgumentNullException(nameof(contextName));

			this.contextName = contextName;
			privateParameters = new NamedParameters();
			sharedParameters = new NamedParameters();
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="contextName">Наименование контекста</param>
		/// <param name="privateParameters">Закрытые именованные параметры</param>
		/// <param name="sharedParameters">Открытые именованные параметры</param>
		internal GenericContext(string contextName, NamedParameters privateParameters, NamedParameters sharedParameters)
		{
			if (null == contextName)
				throw new ArgumentNullException(nameof(contextName));

			// Both parameter sets are stored by reference, so a caller that keeps them sees every
			// later change made through the adapters.
			if (null == privateParameters)
				throw new ArgumentNullException(nameof(privateParameters));

			if (null == sharedParameters)
				throw new ArgumentNullException(nameof(sharedParameters));

			this.contextName = contextName;
			this.privateParameters = privateParameters;
			this.sharedParameters = sharedParameters;
		}

		/// <summary>
		/// Наименование контекста
		/// </summary>
		public string ContextName => contextName;

		/// <summary>
		/// Закрытые параметры контрола
		/// </summary>
		internal NamedParameters PrivateParameters => privateParameters;

		/// <summary>
		/// Доступные всем 
		/// </summary>
		internal NamedParameters SharedParameters => sharedParameters;

		/// <summary>
		/// Адаптер для открытого контекста
		/// </summary>
		protected sealed class SharedContextAdapter : IGenericSharedContext
		{
			/// <summary>
			/// No null checks here; the only shown caller passes a name and sets already checked by
			/// the base constructor.
			/// </summary>
			private readonly string contextName;
			private readonly NamedParameters namedParameters;

			/// <summary>
			/// Конструктор
			/// </summary>
			/// <param name="contextName">Наименование контекста</param>
			/// <param name="namedParameters">Список именованных параметров</param>
			internal SharedContextAdapter(string contextName, NamedParameters namedParameters)
			{
				this.contextName = contextName;
				this.namedParameters = namedParameters;
			}

			/// <inheritdoc />
			public string ContextName => contextName;

			/// <inheritdoc />
			public bool TryGetSharedParameter<TType>(string name, out TType value) =>
				namedParameters.TryGetValue(name, out value);

			/// <inheritdoc />
			public TType GetSharedParameter<TType>(string name) => namedParameters.GetValue<TType>(name);

			/// <inheritdoc />
			public void SetSharedParameter<TType>(string name, TType value) => namedParameters.SetValue(name, value);

			/// <inheritdoc />
			public void SetSharedParameter(string name, object value, Type type) =>
				namedParameters.SetValue(name, value, type);
		}

		/// <summary>
		/// Адаптер для закрытого канала контекста
		/// </summary>
		protected sealed class PrivateContextAdapter : IGenericPrivateContext
		{
			private readonly string contextName;
			private readonly NamedParameters namedParameters;

			/// <summary>
			/// Конструктор
			/// </summary>
			/// <param name="contextName">Наименование контекста</param>
			/// <param name="namedParameters">Список именованнных параметров</param>
			internal PrivateContextAdapter(string contextName, NamedParameters namedParameters)
			{
				this.contextName = contextName;
				this.namedParameters = namedParameters;
			}

			/// <inheritdoc />
			public string ContextName => contextName;

			/// <inheritdoc />
			public bool TryGetPrivateParameter<TType>(string name, out TType value) =>
				namedParameters.TryGetValue(name, out value);

			/// <inheritdoc />
			public TType GetPrivateParameter<TType>(string name) => namedParameters.GetValue<TType>(name);

			/// <inheritdoc />
			public void SetPrivateParameter<TType>(string name, TType value) => namedParameters.SetValue(name, value);

			/// <inheritdoc />
			public void SetPrivateParameter(string name, object value, Type type) =>
				namedParameters.SetValue(name, value, type);
		}

	}
}
