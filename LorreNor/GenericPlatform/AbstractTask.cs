/*
 * Wraps delegates as schedulable tasks of four shapes: actions and functions, each with or without
 * a typed parameter, and each built from either a plain delegate or one that also receives the
 * task context. Each task records the delegate's method, a key derived from that method, and a
 * weak handler that rebuilds the delegate only while its target is still reachable; if the owner
 * has been collected, execution cancels the context instead of invoking the handler. The public
 * CreateTaskInstance methods hand the task and a new or converted typed context to
 * TaskInstanceInternal. DoExecute receives such a context, rethrows a stored failure, runs the
 * handler and, for functions, stores the returned value on the context. Success and failure
 * follow-up tasks are linked through the ContinueTask, ContinueAction and ContinueWith methods,
 * and the description comes from the constructor or, when that is null, from a
 * DescriptionAttribute on the handler method.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace LorreNor.GenericPlatform
{
  #region AbstractTask

  [DebuggerDisplay("AbstractTask: {DefaultKey}: {Description}}")]
  abstract internal class AbstractTask : IGenericTask
  {
	#region Initialize

	/// <summary>
	/// description may be null; GetDescription then derives the text from the handler method the
	/// first time it is asked for. executionMode is stored once and cannot change afterwards.
	/// </summary>
	protected AbstractTask( GenericTaskExecutionMode executionMode, string description )
	{
	  this.executionMode = executionMode;
	  this.description = description;
	}

	/// <summary>
	/// GetDescription inspects this method for a DescriptionAttribute. Each subclass in this file
	/// returns the method it took from its delegate in the constructor.
	/// </summary>
	public abstract MethodInfo GetHandlerMethodInfo();

	/// <summary>
	/// Returns state when it is a TType and the type's default otherwise, so a mismatched state
	/// never throws. For example, a string passed where TType is int yields 0, and null yields null
	/// for a reference TType and 0 for int, because null never passes the is test.
	/// </summary>
	protected static TType SafeCast<TType>( object state )
	{
	  if ( state is TType ) return ( TType )state;
	  return default( TType );
	}

	/// <summary>
	/// Builds the key from a depth prefix that is always 0, the declaring type followed by a colon,
	/// and the method's signature text. For void Run() declared in type N.Worker the result is
	/// "0:N.Worker:Void Run()"; a method with no declaring type gives "0:Void Run()". Only the
	/// method is used, so tasks built from the same method on different targets get the same key.
	/// </summary>
	protected static string MakeDefaultKey( MethodInfo actionmMethodInfo )
	{
	  if ( actionmMethodInfo == null )
		throw new ArgumentNullException( "actionmMethodInfo" );

	  string stringValue = actionmMethodInfo.ToString();
	  int methodDepth    = 0;
	  var declaringTypeKey = actionmMethodInfo.DeclaringType == null ?
		string.Empty : actionmMethodInfo.DeclaringType + ":";

	  return ( methodDepth + ":" + declaringTypeKey + stringValue );
	}

	#endregion


	#region Methods IGenericTask Members

	/// <summary>
	/// Each subclass casts taskContext to its own typed TaskContext and throws when that cast
	/// fails. The context must therefore be one that the same task's CreateTaskInstanceInternal
	/// built or converted.
	/// </summary>
	public abstract void DoExecute( ITaskInstanceInternal taskInstanceInternal, TaskContext taskContext );
	public abstract string DefaultKey { get; }

	#region Execution

	/// <summary>
	/// The three factory overloads differ only in how the typed context starts: empty, filled from
	/// a state object, or converted from a previous task's context.
	/// </summary>
	protected abstract ITaskInstanceInternal CreateTaskInstanceInternal(
	  string taskKey, long globalKey, AbstractTaskFactory abstractTaskFactory,
	  GenericTaskScenario scenario);

	protected abstract ITaskInstanceInternal CreateTaskInstanceInternal(
	  string taskKey, long globalKey, AbstractTaskFactory abstractTaskFactory,
	  GenericTaskScenario scenario, object state);

	protected abstract ITaskInstanceInternal CreateTaskInstanceInternal(
	  string taskKey, long globalKey, AbstractTaskFactory abstractTaskFactory,
	  GenericTaskScenario scenario, TaskContext taskContext);

	/// <summary>
	/// Used when chaining tasks: the earlier task's context is passed in, and the subclass converts
	/// it with Copy2Context to the context type this task expects.
	/// </summary>
	public ITaskInstanceInternal CreateContinueTaskInstance(string taskKey, long globalKey, AbstractTaskFactory abstractTaskFactory, GenericTaskScenario scenario, TaskContext taskContext)
	{
	  return CreateTaskInstanceInternal(taskKey, globalKey, abstractTaskFactory, scenario, taskContext);
	}

	public ITaskInstanceInternal CreateTaskInstance(
	  string taskKey, long globalKey, AbstractTaskFactory abstractTaskFactory,
	  GenericTaskScenario scenario)
	{
	  return CreateTaskInstanceInternal(taskKey, globalKey, abstractTaskFactory, scenario);
	}

	/// <summary>
	/// parameter always reaches the object overload, because an unconstrained TParameter converts
	/// implicitly only to object and never to TaskContext. The subclass then applies SafeCast, so a
	/// value of the wrong type becomes that type's default.
	/// </summary>
	public ITaskInstanceInternal CreateTaskInstance<TParameter>(
	  string taskKey, long globalKey, AbstractTaskFactory abstractTaskFactory,
	  GenericTaskScenario scenario, TParameter parameter)
	{
	  return CreateTaskInstanceInternal(taskKey, globalKey, abstractTaskFactory, scenario, parameter);
	}

	#endregion

	/// <summary>
	/// The lookup order is: the explicit description; a "method not defined" placeholder when
	/// GetHandlerMethodInfo returns null; the attribute's Description; and a "no description"
	/// placeholder when the attribute is missing or its Description is null. Each outcome is
	/// written back to description, so later calls return it without reflection.
	/// </summary>
	public string GetDescription()
	{
	  if ( description != null ) return description;

	  string result;
	  var methodInfo               = GetHandlerMethodInfo();
	  if ( methodInfo == null )
	  {
		this.description = result = "<Метод не определен>";
		return result;
	  }
	  var descriptionAttribute         = ( DescriptionAttribute )Attribute.GetCustomAttribute( methodInfo, typeof( DescriptionAttribute ) );
	  if ( descriptionAttribute != null )
	  {
		this.description = result = descriptionAttribute.Description ?? "<Без описания>";
		return result;
	  }

	  this.description = result = "<Без описания>";
	  return result;
	}

	/// <summary>
	/// Exposed only through ExecutionMode; no code in this file branches on it.
	/// </summary>
	private readonly GenericTaskExecutionMode executionMode;
	/// <summary>
	/// Not readonly, because GetDescription fills it on first use when the constructor received
	/// null.
	/// </summary>
	private string description;
	/// <summary>
	/// Follow-up tasks stay null until a Continue method sets them. They are typed as AbstractTask,
	/// so the setters cast, and any IGenericTask that is not an AbstractTask throws
	/// InvalidCastException, while null passes through unchanged.
	/// </summary>
	private AbstractTask successActionTask;
	private AbstractTask failedActionTask;

	public GenericTaskExecutionMode ExecutionMode
	{
	  get { return executionMode; }
	}

	public AbstractTask SuccessActionTask
	{
	  get { return successActionTask; }
	}

	protected void SetSuccessActionTask(IGenericTask value)
	{
	  successActionTask = ( AbstractTask )value;
	}

	public AbstractTask FailedActionTask
	{
	  get { return failedActionTask; }
	}

	protected void SetFailedActionTask(IGenericTask value)
	{
	  failedActionTask = ( AbstractTask )value;
	}

	/// <summary>
	/// Every read goes through GetDescription, so the first read may run a reflection lookup; the
	/// suppression covers the fact that this getter can throw.
	/// </summary>
	public string Description
	{
	  [SuppressMessage( "Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations" )]
	  get { return GetDescription(); }
	}

	/// <summary>
	/// Sets only the success follow-up; a failure follow-up set earlier is left as it was.
	/// </summary>
	public void ContinueTask(IGenericTask succesAction)
	{
	  SetSuccessActionTask( succesAction );
	}

	/// <summary>
	/// Passing null for either argument clears that follow-up.
	/// </summary>
	public void ContinueTask(IGenericTask succesAction, IGenericTask failedAction)
	{
	  SetSuccessActionTask( succesAction );
	  SetFailedActionTask( failedAction );
	}

	/// <summary>
	/// These overloads cast to AbstractTask before calling the setter, so the action passed in must
	/// be an AbstractTask at run time.
	/// </summary>
	public void ContinueAction( IActionTask succesAction )
	{
	  SetSuccessActionTask( ( AbstractTask )succesAction );
	}

	public void ContinueAction( IActionTask succesAction, IActionTask failedAction )
	{
	  SetSuccessActionTask( ( AbstractTask )succesAction );
	  SetFailedActionTask( ( AbstractTask )failedAction );
	}

	public void ContinueAction( IActionTaskWithParameter<ITaskContext> succesAction )
	{
	  SetSuccessActionTask( ( AbstractTask )succesAction );
	}

	public void ContinueAction( IActionTaskWithParameter<ITaskContext> succesAction, IActionTaskWithParameter<ITaskContext> failedAction )
	{
	  SetSuccessActionTask( ( AbstractTask )succesAction );
	  SetFailedActionTask( ( AbstractTask )failedAction );
	}
	#endregion


	#region ActionTask

	/// <summary>
	/// Task with neither parameter nor result. It holds either a plain Action or an Action that
	/// takes the context; each constructor fills one of the two.
	/// </summary>
	[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
	[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
	internal class ActionTask : AbstractTask, IActionTask
	{
	  #region Methods AbstractTask Members

	  public override MethodInfo GetHandlerMethodInfo()
	  {
		return methodInfo;
	  }

	  /// <summary>
	  /// Checks run in order: context type, then the failure flag, then handler choice. A context
	  /// that is null or not a TaskContext&lt;object&gt; throws ArgumentNullException naming tc. A
	  /// context already marked failed rethrows its stored exception without running either
	  /// handler.
	  /// </summary>
	  public override void DoExecute(ITaskInstanceInternal taskInstanceInternal, TaskContext tc)
	  {
		//Преобразование в тип с параметром
		TaskContext<object> taskContext = tc as TaskContext<object>;
		if (taskContext == null)
		  throw new ArgumentNullException("tc");

		//если задача не была выполнена, вызываем исключение
		if ( taskContext.IsFailed ) throw taskContext.Exception;

		var state = taskContext.UntypedParameterValue;
		// A false TryGetHandler means the delegate's target was collected; the context is then
		// cancelled with a GenericTaskException rather than failed. If neither handler is set, the
		// final branch marks the context failed with an infrastructure exception.
		if ( handler != null )
		{
		  System.Action action;
		  if ( handler.TryGetHandler( out action ) )
		  {
			action.Invoke();
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else if ( contextHandler != null )
		{
		  System.Action<ITaskContext> action;
		  if ( contextHandler.TryGetHandler( out action ) )
		  {
			// The context handler receives the same context instance that DoExecute was given.
			action.Invoke(taskContext);
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else tc.SetFailed( new GenericTaskInfrastructureException("Не задан обработчик задания") );
	  }

	  #region Execution
	  /// <summary>
	  /// Starts the instance with a TaskContext&lt;object&gt; whose parameter is null.
	  /// </summary>
	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory, GenericTaskScenario scenario)
	  {
		return new TaskInstanceInternal<ActionTask, TaskContext<object>, ITaskContext<object>>(
		  taskKey, globalKey, abstractTaskFactory, scenario,
		  this, new TaskContext<object>(null));
	  }

	  /// <summary>
	  /// Every value is an object, so SafeCast&lt;object&gt; returns state unchanged and gives null
	  /// only when state is null.
	  /// </summary>
	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory,
		GenericTaskScenario scenario, object state)
	  {
		return new TaskInstanceInternal<ActionTask, TaskContext<object>, ITaskContext<object>>(
		  taskKey, globalKey, abstractTaskFactory, scenario,
		  this, new TaskContext<object>(SafeCast<object>(state)));
	  }

	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory, GenericTaskScenario scenario, TaskContext taskContext)
	  {
		// Converts the previous task's context to TaskContext<object> for this instance; a null
		// taskContext throws here.
		var context = taskContext.Copy2Context<object>();
		return new TaskInstanceInternal<ActionTask, TaskContext<object>, ITaskContext<object>>(
		  taskKey, globalKey, abstractTaskFactory, scenario,
		  this, context);
	  }
	  #endregion

	  public override string DefaultKey
	  {
		get { return defaultKey; }
	  }

	  #endregion

	  private readonly string defaultKey;
	  private readonly MethodInfo methodInfo;
	  /// <summary>
	  /// Only one of these two is non-null in an instance, decided by which constructor ran;
	  /// DoExecute tests handler first.
	  /// </summary>
	  private readonly WeakHandler<System.Action> handler;
	  private readonly WeakHandler<System.Action<ITaskContext> > contextHandler;

	  [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
	  public ActionTask( GenericTaskExecutionMode executionMode, System.Action action, string description ) :
		base( executionMode, description )
	  {
		// The delegate is not kept strongly; only its method and a weak reference to its target
		// (a lambda's closure: a strong one) are stored, so a pending task does not keep its owner
		// alive.
		methodInfo = action.Method;
		// The key comes from the method alone, so it is known before the weak handler is built and
		// stays valid after the target dies.
		defaultKey = MakeDefaultKey( methodInfo );
		handler = new WeakHandler<System.Action>( action );
	  }

	  /// <summary>
	  /// Same storage as the overload above, but the stored delegate will receive the context. A
	  /// null action throws NullReferenceException when its Method is read.
	  /// </summary>
	  public ActionTask( GenericTaskExecutionMode executionMode, System.Action<ITaskContext> action, string description ) : base( executionMode, description )
	  {
		methodInfo = action.Method;
		defaultKey = MakeDefaultKey( methodInfo );
		contextHandler   = new WeakHandler<System.Action<ITaskContext>>( action );
	  }
	}

	///<summary>
	/// Задача без возвращаемого значения с параметрами
	///</summary>
	///<typeparam name="TParameter">Тип выходного параметра задачи</typeparam>
	[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
	[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
	internal class ActionTaskWithParameter<TParameter> :
	  AbstractTask,
	  IActionTaskWithParameter<TParameter>
	{
	  #region Methods AbstractTask Members

	  public override MethodInfo GetHandlerMethodInfo()
	  {
		return methodInfo;
	  }

	  /// <summary>
	  /// Same sequence as ActionTask.DoExecute, but the context must be a
	  /// TaskContext&lt;TParameter&gt; and the handler receives its ParameterValue.
	  /// </summary>
	  public override void DoExecute(ITaskInstanceInternal taskInstanceInternal, TaskContext tc)
	  {
		TaskContext<TParameter> taskContext = tc as TaskContext<TParameter>;
		if (taskContext == null)
		  throw new ArgumentNullException("tc");

		//если задача не была выполнена, вызываем исключение
		if ( taskContext.IsFailed ) throw taskContext.Exception;

		// The parameter is read once, before the handler choice, and that value is passed to
		// whichever handler runs.
		var parameter = taskContext.ParameterValue;
		if ( handler != null )
		{
		  System.Action<TParameter> action;
		  if ( handler.TryGetHandler( out action ) )
		  {
			action.Invoke( parameter );
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else if ( contextHandler!=null)
		{
		  System.Action<TParameter,ITaskContext> action;
		  if ( contextHandler.TryGetHandler( out action ) )
		  {
			action.Invoke( parameter,taskContext );
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else tc.SetFailed( new GenericTaskInfrastructureException("Не задан обработчик задания") );
	  }

	  #region Execution
	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory,
		GenericTaskScenario scenario)
	  {
		return new TaskInstanceInternal<ActionTaskWithParameter<TParameter>, TaskContext<TParameter>, ITaskContext<TParameter>>(
		  taskKey, globalKey, abstractTaskFactory, scenario, this, new TaskContext<TParameter>(null));
	  }

	  /// <summary>
	  /// A state of a type other than TParameter becomes default(TParameter): with TParameter int
	  /// and state "5", the parameter is 0.
	  /// </summary>
	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory,
		GenericTaskScenario scenario, object state)
	  {
		return new TaskInstanceInternal<ActionTaskWithParameter<TParameter>, TaskContext<TParameter>, ITaskContext<TParameter>>(
		  taskKey, globalKey, abstractTaskFactory, scenario, this,
		  new TaskContext<TParameter>( SafeCast<TParameter>( state ) ));
	  }

	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory, GenericTaskScenario scenario, TaskContext taskContext)
	  {
		// Converts the previous context to TaskContext<TParameter>; a null taskContext throws
		// here.
		var context = taskContext.Copy2Context<TParameter>();
		return new TaskInstanceInternal<ActionTaskWithParameter<TParameter>, TaskContext<TParameter>, ITaskContext<TParameter>>(
		  taskKey, globalKey, abstractTaskFactory, scenario, this, context);
	  }
	  #endregion

	  public override string DefaultKey
	  {
		get { return defaultKey; }
	  }

	  #endregion

	  private readonly string defaultKey;
	  private readonly MethodInfo methodInfo;
	  private readonly WeakHandler<System.Action<TParameter>> handler;
	  private readonly WeakHandler<System.Action<TParameter, ITaskContext>> contextHandler;

	  [ SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode" ) ]
	  public ActionTaskWithParameter( GenericTaskExecutionMode executionMode, System.Action<TParameter> action, string description ) :
		base( executionMode, description )
	  {
		methodInfo = action.Method;
		defaultKey = MakeDefaultKey( methodInfo );
		handler   = new WeakHandler<System.Action<TParameter>>( action );
	  }

	  /// <summary>
	  /// Конструктор задачи с параетром
	  /// </summary>
	  /// <param name="executionMode">Режим исполнения (информировать пользователя или нет)</param>
	  /// <param name="action">Действие</param>
	  /// <param name="description">Описание задания (необязательный)</param>
	  public ActionTaskWithParameter( GenericTaskExecutionMode executionMode, System.Action<TParameter, ITaskContext> action, string description ) : base( executionMode, description )
	  {
		methodInfo = action.Method;
		defaultKey = MakeDefaultKey( methodInfo );
		contextHandler   = new WeakHandler<System.Action<TParameter,ITaskContext>>( action );
	  }

	  /// <summary>
	  /// Привязка задачи к новой без параметра
	  /// </summary>
	  /// <param name="succesAction">Задача при успешном выполнении</param>
	  /// <param name="failedAction">Задача при ошибке</param>
	  public void ContinueAction( IActionTaskWithParameter<ITaskContext<TParameter>> succesAction, IActionTaskWithParameter<ITaskContext<TParameter>> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }
	}

	///<summary>
	/// Задача с возвращаемым значением без параметра
	///</summary>
	///<typeparam name="TResult">Тип результирующего параметра задачи</typeparam>
	[SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
	[SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes" )]
	internal class FunctionTask<TResult> : AbstractTask, IFunctionTask<TResult>
	{
	  #region IFunctionTask<TResult> Members

	  /// <summary>
	  /// Links a follow-up that takes TResult; any failure follow-up set earlier is kept.
	  /// </summary>
	  public void ContinueAction( IActionTaskWithParameter<TResult> succesAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
	  }

	  public void ContinueAction( IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext<TResult>> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }

	  public void ContinueAction( IActionTaskWithParameter<ITaskContext<TResult>> succesAction, IActionTaskWithParameter<ITaskContext<TResult>> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }

	  #endregion

	  #region Methods AbstractTask Members

	  public override MethodInfo GetHandlerMethodInfo()
	  {
		return methodInfo;
	  }

	  /// <summary>
	  /// Same checks as the action tasks. After the handler returns, SetResult stores its value on
	  /// the context instance; the task object itself keeps no result.
	  /// </summary>
	  public override void DoExecute(ITaskInstanceInternal taskInstanceInternal, TaskContext tc)
	  {
		TaskContext<TResult> taskContext = tc as TaskContext<TResult>;
		if (taskContext == null)
		  throw new ArgumentNullException("tc");

		//если задача не была выполнена, вызываем исключение
		if ( taskContext.IsFailed ) throw taskContext.Exception;

		var state = taskContext.ParameterValue;
		if ( handler != null )
		{
		  Func<TResult> action;
		  if ( handler.TryGetHandler( out action ) )
		  {
			// If the handler throws, SetResult is not reached and the exception is not caught in
			// this method.
			var result = action.Invoke();
			taskContext.SetResult( result );
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else if ( contextHandler != null )
		{
		  Func<ITaskContext, TResult> action;
		  if ( contextHandler.TryGetHandler( out action ) )
		  {
			var result = action.Invoke(taskContext);
			taskContext.SetResult( result );
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else tc.SetFailed( new GenericTaskInfrastructureException("Не задан обработчик задания") );
	  }

	  #region Execution
	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory, GenericTaskScenario scenario)
	  {
		return new TaskInstanceInternal<FunctionTask<TResult>, TaskContext<TResult>, ITaskContext<TResult>>(
		  taskKey, globalKey, abstractTaskFactory, scenario,
		  this, new TaskContext<TResult>(null));
	  }

	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory,
		GenericTaskScenario scenario, object state)
	  {
		// state is cast to TResult, not to a parameter type: with TResult string and state 42, the
		// context starts with null.
		return new TaskInstanceInternal<FunctionTask<TResult>, TaskContext<TResult>, ITaskContext<TResult>>(
		  taskKey, globalKey, abstractTaskFactory, scenario, this,
		  new TaskContext<TResult>( SafeCast<TResult>( state ) ));
	  }

	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory, GenericTaskScenario scenario, TaskContext taskContext)
	  {
		// Converts the previous context to TaskContext<TResult>; a null taskContext throws here.
		var context = taskContext.Copy2Context<TResult>();
		return new TaskInstanceInternal<FunctionTask<TResult>, TaskContext<TResult>, ITaskContext<TResult>>(
		  taskKey, globalKey, abstractTaskFactory, scenario,
		  this, context);
	  }
	  #endregion

	  public override string DefaultKey
	  {
		get { return defaultKey; }
	  }

	  #endregion

	  private readonly string defaultKey;
	  private readonly MethodInfo methodInfo;
	  private readonly WeakHandler<Func<TResult>> handler;
	  private readonly WeakHandler<Func<ITaskContext, TResult>> contextHandler;

	  [SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode" )]
	  public FunctionTask( GenericTaskExecutionMode executionMode, Func<TResult> action, string description ) :
		base( executionMode, description )
	  {
		methodInfo = action.Method;
		defaultKey = MakeDefaultKey( methodInfo );
		handler   = new WeakHandler<Func<TResult>>( action );
	  }

	  /// <summary>
	  /// Инициализирует новый экземпляр класса <see cref="FunctionTask&lt;TResult&gt;" />
	  /// </summary>
	  /// <param name="executionMode">Режим исполнения (информировать пользователя или нет)</param>
	  /// <param name="action">Действие</param>
	  /// <param name="description">Описание задания (необязательный)</param>
	  public FunctionTask( GenericTaskExecutionMode executionMode, Func<ITaskContext, TResult> action, string description ) : base( executionMode, description )
	  {
		methodInfo = action.Method;
		defaultKey = MakeDefaultKey( methodInfo );
		contextHandler   = new WeakHandler<Func<ITaskContext,TResult>>( action );
	  }
	}

	///<summary>
	/// Задача с возвращаемым значением с параметрами
	///</summary>
	///<typeparam name="TResult">Тип результирующего параметра задачи</typeparam>
	///<typeparam name="TParameter">Тип выходного параметра задачи</typeparam>
	internal class FunctionTaskWithParameter<TResult, TParameter> : AbstractTask, IFunctionTaskWithParameter<TResult, TParameter>
	{
	  #region IFunctionTaskWithParameter<TResult, TParameter> Members

	  /// <summary>
	  /// Links follow-ups typed on the parameter context; both follow-ups are replaced, and null
	  /// clears either one.
	  /// </summary>
	  public void ContinueAction( IActionTaskWithParameter<ITaskContext<TParameter>> succesAction, IActionTaskWithParameter<ITaskContext<TParameter>> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }

	  /// <summary>
	  /// The ContinueWith overloads differ only in the follow-up parameter types; all of them store
	  /// through the same two setters.
	  /// </summary>
	  public void ContinueWith( IActionTaskWithParameter<TResult> succesAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
	  }

	  public void ContinueWith( IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }

	  public void ContinueWith( IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext<TParameter>> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }

	  public void ContinueWith( IActionTaskWithParameter<TResult> succesAction, IActionTaskWithParameter<ITaskContext<TResult, TParameter>> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }

	  public void ContinueWith( IActionTaskWithParameter<ITaskContext<TResult, TParameter>> succesAction, IActionTaskWithParameter<ITaskContext<TResult, TParameter>> failedAction )
	  {
		SetSuccessActionTask( ( AbstractTask )succesAction );
		SetFailedActionTask( ( AbstractTask )failedAction );
	  }

	  #endregion

	  #region Methods AbstractTask Members

	  public override MethodInfo GetHandlerMethodInfo()
	  {
		return methodInfo;
	  }

	  /// <summary>
	  /// The context must be a TaskContext&lt;TResult, TParameter&gt;. The handler receives its
	  /// ParameterValue, and the returned value goes to SetResult on that same context.
	  /// </summary>
	  public override void DoExecute(ITaskInstanceInternal taskInstanceInternal, TaskContext tc)
	  {
		TaskContext<TResult, TParameter> taskContext = tc as TaskContext<TResult, TParameter>;
		if (taskContext == null)
		  throw new ArgumentNullException("tc");

		//если задача не была выполнена, вызываем исключение
		if ( taskContext.IsFailed ) throw taskContext.Exception;

		var parameter = taskContext.ParameterValue;
		if ( handler != null )
		{
		  Func<TParameter, TResult> action;
		  if ( handler.TryGetHandler( out action ) )
		  {
			// The handler is invoked directly, so an exception it raises leaves DoExecute before
			// SetResult.
			var result = action( parameter );
			taskContext.SetResult( result );
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else if ( contextHandler != null )
		{
		  Func<TParameter,ITaskContext, TResult> action;
		  if ( contextHandler.TryGetHandler( out action ) )
		  {
			var result = action( parameter,taskContext );
			taskContext.SetResult( result );
		  }
		  else tc.SetCancelled( new GenericTaskException("Объект владелец задания был удален") );
		}
		else tc.SetFailed( new GenericTaskInfrastructureException("Не задан обработчик задания") );
	  }

	  #region Execution
	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory,
		GenericTaskScenario scenario)
	  {
		return new TaskInstanceInternal<FunctionTaskWithParameter<TResult, TParameter>, TaskContext<TResult, TParameter>,
		  ITaskContext<TResult, TParameter>>(
		  taskKey, globalKey, abstractTaskFactory, scenario,
		  this, new TaskContext<TResult, TParameter>(null));
	  }

	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory,
		GenericTaskScenario scenario, object state)
	  {
		// The state fills the parameter side of the two-type context through SafeCast<TParameter>;
		// a mismatched state yields default(TParameter).
		return new TaskInstanceInternal<FunctionTaskWithParameter<TResult, TParameter>, TaskContext<TResult, TParameter>,
		  ITaskContext<TResult, TParameter>>(
		  taskKey, globalKey, abstractTaskFactory, scenario, this,
		  new TaskContext<TResult, TParameter>( SafeCast<TParameter>( state )));
	  }

	  protected override ITaskInstanceInternal CreateTaskInstanceInternal(string taskKey,
		long globalKey, AbstractTaskFactory abstractTaskFactory, GenericTaskScenario scenario, TaskContext taskContext)
	  {
		// Converts the previous context into the two-type context for this instance; a null
		// taskContext throws here.
		var context = taskContext.Copy2Context<TResult, TParameter>();
		return new TaskInstanceInternal<FunctionTaskWithParameter<TResult, TParameter>, TaskContext<TResult, TParameter>,
		  ITaskContext<TResult, TParameter>>(
		  taskKey, globalKey, abstractTaskFactory, scenario,this, context);
	  }
	  #endregion

	  public override string DefaultKey
	  {
		get { return defaultKey; }
	  }

	  #endregion

	  private readonly string defaultKey;
	  private readonly MethodInfo methodInfo;
	  private readonly WeakHandler<Func<TParameter, TResult>> handler;
	  private readonly WeakHandler<Func<TParameter, ITaskContext, TResult>> contextHandler;

	  [SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode" )]
	  public FunctionTaskWithParameter( GenericTaskExecutionMode executionMode, Func<TParameter, TResult> action, string description ) :
		base( executionMode, description )
	  {
		methodInfo = action.Method;
		defaultKey = MakeDefaultKey( methodInfo );
		handler   = new WeakHandler<Func<TParameter, TResult>>( action );
	  }

	  /// <summary>
	  /// Конструктор задачи с параетром
	  /// </summary>
	  /// <param name="executionMode">Режим исполнения (информировать пользователя или нет)</param>
	  /// <param name="action">Действие</param>
	  /// <param name="description">Описание задания (необязательный)</param>
	  public FunctionTaskWithParameter( GenericTaskExecutionMode executionMode, Func<TParameter,ITaskContext, TResult> action, string description ) : base( executionMode, description )
	  {
		methodInfo = action.Method;
		defaultKey = MakeDefaultKey( methodInfo );
		contextHandler   = new WeakHandler<Func<TParameter,ITaskContext, TResult>>( action );
	  }
	}

	#endregion


	#region Weak Handler
	/// <summary>
	/// Stores a delegate as a method handle plus a weak reference to its target, so keeping a task
	/// does not keep the delegate's owner alive. TryGetHandler rebuilds a new delegate on each
	/// call.
	/// </summary>
	[SuppressMessage( "Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses" )]
	private sealed class WeakHandler<THandler> where THandler : class // Delegate
	{
	  /// <summary>
	  /// Null for static methods; TryGetHandler relies on this to tell static handlers from
	  /// instance handlers.
	  /// </summary>
	  private readonly WeakReference wr;
	  // A lambda's closure has no owner but the delegate, so it is held strongly.
	  private readonly object closure;
	  private readonly RuntimeMethodHandle mi;
	  // The declaring type's handle lets a method of a generic type be resolved back from mi.
	  private readonly RuntimeTypeHandle th;

	  public WeakHandler( THandler handler )
	  {
		var del = handler as Delegate;
		// THandler is constrained only to class, so the delegate check happens at run time and
		// throws ArgumentException for any other type.
		if ( del == null ) throw new ArgumentException( "Параметр должен быть делегатой", "handler" );

		var target = del.Target;
		if ( target != null )
		{
		  wr = new WeakReference( target );
		  // Only the target's own type is checked for CompilerGeneratedAttribute, because inherit
		  // is false.
		  if ( target.GetType().IsDefined( typeof( CompilerGeneratedAttribute ), false ) ) closure = target;
		}

		// The method handle is stored rather than the delegate, so nothing here holds an owner
		// strongly.
		mi = del.Method.MethodHandle;
		// DeclaringType is null for module-level methods; the default handle is then passed to
		// GetMethodFromHandle.
		th = del.Method.DeclaringType?.TypeHandle ?? default( RuntimeTypeHandle );
	  }

	  /// <summary>
	  /// Unlike the delegate constructor, this one keeps no strong reference to a closure and does
	  /// not check THandler. A null target makes the handler behave as static.
	  /// </summary>
	  public WeakHandler( object target, MethodInfo mi )
	  {
		if ( target != null )
		{
		  wr = new WeakReference( target );
		}

		this.mi = mi.MethodHandle;
		th = mi.DeclaringType?.TypeHandle ?? default( RuntimeTypeHandle );
	  }

	  public bool IsAlive
	  {
		// A static handler always counts as alive. For an instance handler the answer is only a
		// snapshot, because the target may be collected right after this check.
		get { return wr == null || wr.IsAlive; }
	  }

	  public MethodInfo MethodInfo
	  {
		get { return (MethodInfo)MethodBase.GetMethodFromHandle( mi, th ); }
	  }

	  public bool TryGetHandler( out THandler handler )
	  {
		// The field and the target are copied into locals. Reading Target into localTarget holds a
		// strong reference, so the target cannot be collected between the null check and
		// CreateDelegate.
		var localWR = wr;
		// no target: Handler is static
		if ( localWR == null )
		{
		  var localMi = ( MethodInfo )MethodBase.GetMethodFromHandle( mi, th );
		  // Creates an unbound delegate over the static method; THandler must match the method's
		  // signature, or CreateDelegate throws.
		  handler = ( THandler )( object )Delegate.CreateDelegate( typeof( THandler ), localMi );
		  return true;
		}

		// have target and target alive: 
		var localTarget = localWR.Target;
		if ( localTarget != null )
		{
		  var localMi = ( MethodInfo )MethodBase.GetMethodFromHandle( mi, th );
		  // Binds a new delegate to the live target; each call produces a new delegate instance.
		  handler = ( THandler )( object )Delegate.CreateDelegate( typeof( THandler ), localTarget, localMi );
		  return true;
		}

		// target is dead
		handler = null;
		// False is the only sign that the target is dead; the DoExecute methods in this file
		// cancel the context when they get it.
		return false;
	  }
	}

	#endregion
  }

  #endregion
}
