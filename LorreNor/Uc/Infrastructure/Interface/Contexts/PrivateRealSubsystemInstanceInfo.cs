/*
 * Records one provider-backed subsystem instance, using a private id generated per instance.
 * MarkInitialized attaches a work item, an environment and a command-caller factory, and
 * MarkDeinitialized clears the work item and factory. The two calls must alternate, since
 * repeating either one throws InvalidOperationException. The nested factory resolves named command
 * nodes through the IUcCommandService registered in the attached work item.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.GenericHost;
using Microsoft.Practices.CompositeUI;
using LorreNor.Uc.Infrastructure.Interface.Commands;
using Microsoft.Practices.CompositeUI.Commands;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts {

  internal sealed class PrivateRealSubsystemInstanceInfo : PrivateSubsystemInstanceInfo {
    private readonly System.Guid privateId;

		#region Constructors
    public PrivateRealSubsystemInstanceInfo(ISubsystemInstanceProvider provider) {
      if (provider == null) throw new ArgumentNullException("provider");
      // InstanceInfo must be present at construction, because Info and the error messages in
      // MarkInitialized and MarkDeinitialized read it.
      if (provider.InstanceInfo == null) throw new InvalidOperationException(String.Format("The provider [{0}] property InstanceInfo must be not null.", provider.GetType().FullName));
      // A fresh Guid per instance, which also serves as the hash code.
      this.privateId = Guid.NewGuid();
      this.provider = provider;
      this.initialized = false;
    }

    #endregion Constructors


    #region Members
    private readonly ISubsystemInstanceProvider provider;
    private ICommandCallerConstructor commandCallerConstructor;
    private EnvironmentShell environment;
    private bool initialized;
    private WorkItem subsystemWorkItem;
		#endregion Members

    #region Properties
    public override bool IsRealSubsystem {
      get { return true; }
    }
    public override bool Initialized {
      get { return this.initialized; }
    }

    public override ISubsystemInstanceProvider Provider {
      get { return this.provider; }
    }

    public override Guid PrivateId {
      get { return this.privateId; }
    }

    public override WorkItem SubsystemWorkItem {
      get { return this.subsystemWorkItem; }
    }

    public override ICommandCallerConstructor CommandCallerConstructor {
      get { return this.commandCallerConstructor; }
    }

    public override SubsystemInstanceInfoContext Info {
      get { return this.Provider.InstanceInfo; }
    }

    public override EnvironmentShell Environment {
      get { return this.environment; }
    }
    #endregion Properties

    #region Infrastructure
    /// <summary>
    /// Mark the instance.
    /// </summary>
    public override void MarkInitialized(WorkItem pSubsystemWorkItem, EnvironmentShell pEnvironment) {
      if (pSubsystemWorkItem == null) throw new ArgumentNullException("pSubsystemWorkItem");
      // Casting to Object forces a reference comparison, bypassing any == operator that
      // EnvironmentShell may define.
      if ((Object)pEnvironment == null) throw new ArgumentNullException("pEnvironment");
      if (this.initialized) throw new InvalidOperationException(String.Format("The provider [{0}] with name [{1}] already Initialized.", this.provider.GetType().FullName, this.provider.InstanceInfo.Name));

      this.subsystemWorkItem = pSubsystemWorkItem;
      this.environment = pEnvironment;
      // The factory is bound to this work item, so callers it creates look up commands there.
      this.commandCallerConstructor = new WorkItemCommandCallerConstructor(this.subsystemWorkItem);
      this.initialized = true;
    }

    public override void MarkDeinitialized() {
      if (!this.initialized) throw new InvalidOperationException(String.Format("The provider [{0}] with name [{1}] already deinitialized.", this.provider.GetType().FullName, this.provider.InstanceInfo.Name));

      // Only the work item and factory are cleared. The environment keeps its last value and is
      // replaced on the next MarkInitialized.
      this.subsystemWorkItem = null;
      this.commandCallerConstructor = null;
      this.initialized = false;
    }

    /// <summary>
    /// Based on privateId alone. Equals is not overridden, so equality remains reference equality.
    /// </summary>
    public override int GetHashCode() {
      return this.privateId.GetHashCode();
    }
    #endregion Infrastructure

    #region Nested type: WorkItemCommandCallerConstructor

    /// <summary>
    /// Creates command callers for one work item until it is disposed.
    /// </summary>
    private class WorkItemCommandCallerConstructor : ICommandCallerConstructor, IDisposable {
      private WorkItem workItem;

      /// <summary>
      /// Инициализирует экземпляр класса <see cref="WorkItemCommandCallerConstructor"/> указанием
      /// <see cref="WorkItem"/> из которого запускаются команды.
      /// </summary>
      public WorkItemCommandCallerConstructor(WorkItem workItem) {
        if (workItem == null) throw new ArgumentNullException("workItem");
        this.workItem = workItem;
      }

      #region ICommandCallerConstructor Members

      public bool TryCreateCaller(String commandName, out CommandNodeCaller caller) {
        // The single-name overload uses CommandHandlerLookupFlag.Directed.
        return this.TryCreateCaller(commandName, CommandHandlerLookupFlag.Directed, out caller);
      }

      public bool TryCreateCaller(String commandName, CommandHandlerLookupFlag handlerFilter, out CommandNodeCaller caller) {
        // A null or empty name is rejected before the disposed check.
        if (String.IsNullOrEmpty(commandName)) throw new ArgumentNullException("commandName");
        if (this.workItem == null) throw new InvalidOperationException("already disposed ");

        // Passing true makes the service mandatory, so a work item without IUcCommandService
        // causes an exception rather than a null.
        IUcCommandService svc = this.workItem.Services.Get<IUcCommandService>(true);
        CommandNode node = svc.GetCommandNode(this.workItem, commandName);

        caller = new CommandNodeCaller(node, this.workItem, handlerFilter);
        // Returns true whenever no exception is raised. The result does not depend on whether the
        // node has handlers.
        return true;
      }

      #endregion


      #region IDisposable Implementation


      /// <summary>
      /// Only drops the reference. Afterwards TryCreateCaller throws InvalidOperationException.
      /// </summary>
      public void Dispose() {
        this.workItem = null;
      }
      #endregion
    }
    #endregion
  }
}
