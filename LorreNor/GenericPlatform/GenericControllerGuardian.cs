/*
 * Owns one content controller for one performer task and manages its lifetime. Initialize
 * publishes the context's private and shared contexts into the sandbox service collection.
 * LazyBuild then resolves the model and the controller from that collection, so the registered
 * contexts are available during resolution. Dispose tears the pieces down and tells the unit
 * service this guardian is gone. The nested environment is passed to the controller in LazyBuild.
 * It exposes the context, a read-only view of the services, and ways to find, create and dispose
 * child controls through the unit service.
 */
namespace LorreNor.GenericPlatform
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using LorreNor.GenericHost;
	using LorreNor.Shared;
	using LorreNor.Catalog.Units;


	/// <summary>
	/// Содержит в себе контроллер контента и осуществляет четко структурированную инициализацию/освобождение контроллера.
	/// </summary>
	[DebuggerDisplay("{PerformerTaskKey}: {Metadata.Name} [{Metadata.MasterTypeName}]")]
	sealed class GenericControllerGuardian : IDisposable
	{
		readonly long performerTaskKey;
		readonly GenericControlMetadata metadata;
		readonly GenericContentControllerContext context;
		readonly SandboxPublicServiceCollectionAdapter serviceCollection;
		readonly IGenericContentControllerEnvironment controllerEnvironment;

		/// <summary>
		/// Set only by LazyBuild and cleared by Dispose. Null means the controller is not built yet
		/// or has already been torn down.
		/// </summary>
		IGenericContentController controller;
		/// <summary>
		/// Not readonly because Dispose clears it. A second Dispose therefore finds everything null
		/// and does nothing.
		/// </summary>
		IControlUiUnitService controlUiUnitService;
		/// <summary>
		/// Stays null when the metadata has no model type. In that case only the controller field
		/// shows that LazyBuild already ran.
		/// </summary>
		object model;


		public GenericControllerGuardian(IControlUiUnitService controlUiUnitService, GenericControlMetadata metadata, long taskKey, GenericContentControllerContext context, SandboxPublicServiceCollectionAdapter serviceCollection)
		{
			this.controlUiUnitService = controlUiUnitService;
			this.metadata = metadata;
			this.performerTaskKey = taskKey;
			this.context = context;
			this.serviceCollection = serviceCollection;
			// The environment keeps a back reference to this guardian, so it always reads the
			// guardian's current fields.
			this.controllerEnvironment = new GenericContentControllerEnvironment(this);
		}


		public long PerformerTaskKey
		{
			get
			{
				return this.performerTaskKey;
			}
		}

		public GenericControlMetadata Metadata
		{
			get
			{
				return this.metadata;
			}
		}

		public IGenericContentController Controller
		{
			get
			{
				return this.controller;
			}
		}

		public GenericContentControllerContext Context
		{
			get
			{
				return this.context;
			}
		}

		public IGenericContentControllerEnvironment ControllerEnvironment
		{
			get
			{
				return this.controllerEnvironment;
			}
		}

		/// <summary>
		/// Инициализирует <see cref="serviceCollection"/> данными, необходимыми для работы дочернего контроллера.
		/// </summary>
		public void Initialize()
		{
			this.serviceCollection.Add<IGenericPrivateContext>(this.context.PrivateContext);
			this.serviceCollection.Add<IGenericSharedContext>(this.context.SharedContext);
		}

		public void LazyBuild()
		{
			if (this.controller != null ||
				this.model != null)
			{
				throw new InvalidOperationException("Данный метод может быть вызван только однократно.");
			}

			Type modelType = this.metadata.ModelType;

			if (modelType != null)
			{
				object resolvedModel = this.serviceCollection.Resolve(modelType);
				// The resolved model is registered in the collection before the controller is
				// resolved, so this same instance is available to the controller's resolution.
				this.serviceCollection.Add(modelType, resolvedModel);
				this.model = resolvedModel;
			}

			IGenericContentController resolvedController = (IGenericContentController)this.serviceCollection.Resolve(this.metadata.MasterType);
			// The controller is initialized before it is stored. If Initialize throws, the field
			// stays null and Dispose will skip it.
			resolvedController.Initialize(this.controllerEnvironment);
			this.controller = resolvedController;
		}

		/// <summary>
		/// The controller, the model and the unit-service notification each have their own
		/// try/catch/finally. A failure in one is swallowed and does not stop the others, and each
		/// finally block nulls its field either way.
		/// </summary>
		public void Dispose()
		{
			try
			{
				IDisposable disposableController = this.controller;

				if (disposableController != null)
				{
					disposableController.Dispose();
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				this.controller = null;
			}

			try
			{
				IDisposable disposableModel = this.model as IDisposable;

				if (disposableModel != null)
				{
					disposableModel.Dispose();
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				this.model = null;
			}

			try
			{
				IControlUiUnitService unitService = this.controlUiUnitService;

				if (unitService != null)
				{
					unitService.DisposeController(this);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				this.controlUiUnitService = null;
			}
		}


		sealed class GenericContentControllerEnvironment : IGenericContentControllerEnvironment
		{
			readonly GenericControllerGuardian lifetimeContainer;


			public GenericContentControllerEnvironment(GenericControllerGuardian lifetimeContainer)
			{
				this.lifetimeContainer = lifetimeContainer;
			}


			public GenericContentControllerContext ControllerContext
			{
				get
				{
					return this.lifetimeContainer.context;
				}
			}

			public IReadOnlyServiceCollection ServiceCollection
			{
				get
				{
					return this.lifetimeContainer.serviceCollection;
				}
			}


			/// <summary>
			/// An iterator, so the null check and the query to the unit service run only when
			/// enumeration starts, not at the call. Entries with no context type are skipped. The
			/// rest are yielded if their context type can be assigned to the requested type.
			/// </summary>
			public IEnumerable<IGenericControlMetadata> SelectControls(Type assignableContextType)
			{
				if (assignableContextType == null)
				{
					throw new ArgumentNullException("assignableContextType");
				}

				IReadOnlyCollection<IGenericControlMetadata> controlMetadatas = this.lifetimeContainer.controlUiUnitService.GetControlMetadatas();

				foreach (IGenericControlMetadata controlMetadata in controlMetadatas)
				{
					if (controlMetadata.ContextType == null)
					{
						continue;
					}

					if (assignableContextType.IsAssignableFrom(controlMetadata.ContextType))
					{
						yield return controlMetadata;
					}
				}
			}

			public IEnumerable<IGenericControlMetadata> SelectControls(Type assignableContextType, Type assignableModelType)
			{
				if (assignableContextType == null)
				{
					throw new ArgumentNullException("assignableContextType");
				}

				if (assignableModelType == null)
				{
					throw new ArgumentNullException("assignableModelType");
				}

				IReadOnlyCollection<IGenericControlMetadata> controlMetadatas = this.lifetimeContainer.controlUiUnitService.GetControlMetadatas();

				// Unlike the one-argument overload, only GenericContentControlMetadata entries are
				// considered. Both types must be present and assignable: for example, requesting
				// GenericControlContext and object yields every content control that has both a
				// context type and a model type.
				foreach (GenericContentControlMetadata controlMetadata in controlMetadatas.OfType<GenericContentControlMetadata>())
				{
					if (controlMetadata.ContextType == null ||
						controlMetadata.ModelType == null)
					{
						continue;
					}

					if (assignableContextType.IsAssignableFrom(controlMetadata.ContextType) &&
						assignableModelType.IsAssignableFrom(controlMetadata.ModelType))
					{
						yield return controlMetadata;
					}
				}
			}

			public bool TryCreateControlContext(IGenericControlMetadata metadata, out GenericControlContext controlContext, out Exception exception)
			{
				// Checked eagerly. Null or any other metadata implementation throws
				// ArgumentException before the unit service is called.
				GenericContentControlMetadata contentControlMetadata = metadata as GenericContentControlMetadata;

				if (contentControlMetadata == null)
				{
					throw new ArgumentException("Переданы некорректные метаданные", "metadata");
				}

				return this.lifetimeContainer.controlUiUnitService.TryCreateControlContext(contentControlMetadata, out controlContext, out exception);
			}

			public GenericControlGuardian CreateControlGuardian(GenericControlContext controlContext)
			{
				return this.lifetimeContainer.controlUiUnitService.CreateControlGuardian(controlContext);
			}

			public void DisposeControl(GenericControlGuardian controlGuardian)
			{
				this.lifetimeContainer.controlUiUnitService.DisposeControl(controlGuardian);
			}
		}
	}
}
