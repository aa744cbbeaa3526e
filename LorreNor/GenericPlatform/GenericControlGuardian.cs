/*
 * Holds one generic control with its model and builds both on the first read of Control or Model.
 * Callers queue constructor values through AddModelParameter and AddControlParameter, and
 * Initialize and AddService put contexts and services into a sandbox service collection. All of
 * this must happen before that first read, because the build uses it only once. LazyBuild creates
 * the model, registers it as a service, then creates the control and sets the control's
 * DataContext to the model when the types allow. Dispose then releases the control, the model and
 * the tracked services, and notifies the UI unit service.
 */
namespace LorreNor.GenericPlatform
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Reflection;
	
	using LorreNor.GenericHost;
	
	[DebuggerDisplay("{PerformerTaskKey}: {Metadata.Name} [{Metadata.MasterTypeName}]")]
	public abstract class GenericControlGuardian : IDisposable
	{
		private readonly SandboxPublicServiceCollectionAdapter serviceCollection;
		
		/// <summary>
		/// Holds services that were added with withDisposing set and that implement IDisposable, so
		/// that Dispose can release them.
		/// </summary>
		private readonly List<IDisposable> disposingList;
		
		private readonly GenericFactoryParameters modelFactoryParameters;
		
		private readonly GenericFactoryParameters controlFactoryParameters;
		
		private object model;
		
		private IControlUiUnit control;
		
		private IControlUiUnitService controlUiUnitService;

		/// <summary>
		/// Becomes true once LazyBuild has started, so later reads of Control or Model skip the
		/// build.
		/// </summary>
		private bool waitBuild;
		
		internal GenericControlGuardian(IControlUiUnitService controlUiUnitService, GenericControlMetadata metadata, long taskKey, GenericControlContext context, ScenarioContext scenarioContext, SandboxPublicServiceCollectionAdapter serviceCollection)
		{
			ScenarioContext = scenarioContext;
			
			disposingList = new List<IDisposable>();
			
			this.controlUiUnitService = controlUiUnitService;
			
			Metadata = metadata;
			
			PerformerTaskKey = taskKey;
			
			this.serviceCollection = serviceCollection;
			
			Context = context;

			modelFactoryParameters = GenericFactoryEngine.Default.CreateParameters();
			
			controlFactoryParameters = GenericFactoryEngine.Default.CreateParameters();
			
			waitBuild = false;
		}
		
		public GenericControlContext Context
		{
			get;
		}

		public object Control
		{
			get
			{
				LazyBuild();
				
				return control;
			}
		}

		public object Model
		{
			get
			{
				LazyBuild();
				
				return model;
			}
		}
		
		internal ScenarioContext ScenarioContext
		{
			get;
		}
		
		internal long PerformerTaskKey
		{
			get;
		}
		
		internal GenericControlMetadata Metadata
		{
			get;
		}

		public void AddModelParameter<TParameter>(TParameter parameterValue)
		{
			// Registers an unnamed constructor value for the model by its type at priority 0, with
			// a value rule of weight 0.
			modelFactoryParameters.RegisterParameter(typeof(TParameter), 0, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		public void AddModelParameter<TParameter>(TParameter parameterValue, double priority)
		{
			modelFactoryParameters.RegisterParameter(typeof(TParameter), priority, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		public void AddModelParameter<TParameter>(string name, TParameter parameterValue)
		{
			modelFactoryParameters.RegisterParameter(typeof(TParameter), name, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		public void AddModelParameter<TParameter>(string name, TParameter parameterValue, double priority)
		{
			modelFactoryParameters.RegisterParameter(typeof(TParameter), name, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		public void AddControlParameter<TParameter>(TParameter parameterValue)
		{
			controlFactoryParameters.RegisterParameter(typeof(TParameter), 0, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		public void AddControlParameter<TParameter>(TParameter parameterValue, double priority)
		{
			controlFactoryParameters.RegisterParameter(typeof(TParameter), priority, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		public void AddControlParameter<TParameter>(string name, TParameter parameterValue)
		{
			controlFactoryParameters.RegisterParameter(typeof(TParameter), name, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		public void AddControlParameter<TParameter>(string name, TParameter parameterValue, double priority)
		{
			controlFactoryParameters.RegisterParameter(typeof(TParameter), name, GenericFactoryParameterRule.CreateValueRule(0, parameterValue));
		}

		internal void Initialize()
		{
			// Exposes the context's private and shared parts as services, so the model and control
			// built later can receive them.
			serviceCollection.Add<IGenericPrivateContext>(Context.PrivateContext);
			serviceCollection.Add<IGenericSharedContext>(Context.SharedContext);
		}
		
		internal void AddService<TService>(TService service, bool withDisposing)
		{
			serviceCollection.Add<TService>(service);
			
			// Only services that the caller asks to have disposed and that implement IDisposable
			// are tracked.
			if (withDisposing && (service is IDisposable) == true)
				disposingList.Add((IDisposable)service);
		}
		
		internal void AddModelParameter<TParameter>(string name, TParameter parameterValue, double priority, double weight)
		{
			modelFactoryParameters.RegisterParameter(typeof(TParameter), name, GenericFactoryParameterRule.CreateValueRule(weight, parameterValue));
		}

		internal void AddControlParameter<TParameter>(string name, TParameter parameterValue, double priority, double weight)
		{
			controlFactoryParameters.RegisterParameter(typeof(TParameter), name, GenericFactoryParameterRule.CreateValueRule(weight, parameterValue));
		}
		
		private void LazyBuild()
		{
			if (waitBuild == true)
				return;
			
			// The flag is raised before any work, so the build runs at most once. If creation
			// throws, later reads return the fields as they were left and do not retry.
			waitBuild = true;
			
			var modelType = Metadata.ModelType;
			var masterType = Metadata.MasterType;

			{
				if (modelType != null)
				{
					object m = null;
					
					if (modelFactoryParameters.HasParameters == true)
					{
						// Supplies the service collection to the factory as another source of
						// constructor arguments besides the queued values.
						modelFactoryParameters.RegisterParameter(0, GenericFactoryParameterRule.CreateServicesRule(0, serviceCollection));
						
						if (GenericFactoryEngine.Default.TryCreateInstance(modelType, modelFactoryParameters, GenericFactoryPolicy.Nothing, out m, out var exceptionOrNull) != true)
							throw exceptionOrNull;
					}
					
					// If no parameters were queued, the model is resolved from the service
					// collection instead.
					if (m == null)
					{
						m = serviceCollection.Resolve(modelType);
					}			
				
					model = m;
					
					// Registering the model lets the control built below receive it as a
					// dependency.
					serviceCollection.Add(modelType, m);				
				}
			}

			{
				object c = null;
				
				if (controlFactoryParameters.HasParameters)
				{
					controlFactoryParameters.RegisterParameter(0, GenericFactoryParameterRule.CreateServicesRule(0, serviceCollection));
					
					if (GenericFactoryEngine.Default.TryCreateInstance(masterType, controlFactoryParameters, GenericFactoryPolicy.Nothing, out c, out var exceptionOrNull) != true)
						throw exceptionOrNull;
				}
				
				if (c == null)
				{
					c = serviceCollection.Resolve(masterType);
				}

				if (model != null)
				{
					// The property is set only when its type accepts the model; for example, a
					// DataContext typed as object takes any model.
					var pi = masterType.GetProperty("DataContext", BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.Instance);
				
					if (pi != null && pi.PropertyType.IsInstanceOfType(model))
					{
						pi.SetValue(c, model);
					}
				}
				
				// This cast throws if the created object does not implement IControlUiUnit.
				control = (IControlUiUnit)c;
			}
		}
		
		public void Dispose()
		{
			// Each release step swallows its own exceptions so that the later steps still run, and
			// the finally blocks clear the fields even when Dispose throws.
			try
			{
				try
				{
					if (control != null)
						control.Dispose();
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				control = null;
			}
			
			try
			{
				try
				{
					if (model is IDisposable)
						((IDisposable)model).Dispose();
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				model = null;
			}
			
			foreach (var i in disposingList)
			{
				try
				{
					i.Dispose();
				}
				catch (Exception)
				{
					//Исключения быть не должно
				}
			}
			
			try
			{
				try
				{
					// The UI unit service is told last, after the guardian's own resources have
					// been released.
					if (controlUiUnitService != null)
						controlUiUnitService.DisposeControl(this);
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				controlUiUnitService = null;
			}
		}
	}
}
