/*
 * Provides an abstract base for subsystem instance records. It generates a public id per instance
 * and keeps a list of environments added through AddEnvi. Subclasses supply the abstract state:
 * provider, ids, work item, environment and the initialize/deinitialize transitions. The static
 * DumpState formats any instance into a single diagnostic line.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts {
  internal abstract class PrivateSubsystemInstanceInfo {
    private readonly System.Guid publicId;

    #region Constructors

    /// <summary>
    /// Runs for subclasses and views alike, so every record gets its own public id and its own
    /// empty environment list.
    /// </summary>
    protected PrivateSubsystemInstanceInfo() {
      this.publicId = Guid.NewGuid();
      this.envis = new List<LorreNor.GenericHost.EnvironmentShell>();
    }


    #endregion Constructors

    #region Virtuals

    public abstract bool Initialized { get; }

    public abstract LorreNor.Uc.Infrastructure.Interface.Providers.ISubsystemInstanceProvider Provider { get; }

    public abstract Guid PrivateId { get; }

    public abstract Microsoft.Practices.CompositeUI.WorkItem SubsystemWorkItem { get; }

    public abstract SubsystemInstanceInfoContext Info { get; }

    public abstract LorreNor.GenericHost.EnvironmentShell Environment { get; }

    public abstract bool IsRealSubsystem { get; }

    public abstract LorreNor.Uc.Infrastructure.Interface.Services.ICommandCallerConstructor CommandCallerConstructor { get; }


    public abstract void MarkInitialized(Microsoft.Practices.CompositeUI.WorkItem subsystemWorkItem, LorreNor.GenericHost.EnvironmentShell environment);

    public abstract void MarkDeinitialized();
    #endregion Virtuals

    #region Facilities

    /// <summary>
    /// A null instance yields a fixed message. Otherwise the result has the form
    /// "(name,publicId,privateId) = workItemState,name,ufName,isReal,envCount". For a view the
    /// PrivateId getter throws, so dumping a view raises InvalidOperationException.
    /// </summary>
    internal static String DumpState(PrivateSubsystemInstanceInfo instance) {
      if (instance == null) {
        return "Провайдер не зарегистрирован";
      } else {
        String name = instance.Info.Name;
        IList<LorreNor.GenericHost.EnvironmentShell> envisRealSubsystem = instance.EnviItems;

        String dumpWI = instance.SubsystemWorkItem != null
          ? "i.SubsystemWorkItem != null"
          : "i.SubsystemWorkItem == null";
        // The constructor always creates the list, so for these classes the count branch is the
        // one taken.
        String dumpEnvi = envisRealSubsystem != null
          ? String.Format("i.EnviItems != null, {0}", envisRealSubsystem.Count)
          : "i.EnviItems == null";
        return String.Format(@"({0},{1},{2}) = {3},{4},{5},{6},{7}"
          , name, instance.PublicId, instance.PrivateId, dumpWI, instance.Info.Name, instance.Info.UfName, instance.IsRealSubsystem, dumpEnvi);
      }
    }
    #endregion Facilities

    #region with  Public behaivor
    public virtual Guid PublicId {
      get { return this.publicId; }
    }

    /// <summary>
    /// An auto-property, null until something sets it.
    /// </summary>
    public virtual ICollection<NavigationNodeContext> PublishedNodes { get; set; }

    private readonly List<LorreNor.GenericHost.EnvironmentShell> envis;
    /// <summary>
    /// Returns the live list, so changes made through it affect this record.
    /// </summary>
    internal IList<LorreNor.GenericHost.EnvironmentShell> EnviItems { get { return this.envis; } }

    /// <summary>
    /// Добавляет экземпляр окружения <see cref="LorreNor.GenericHost.EnvironmentShell"/> к конкретной подсистеме
    /// </summary>
    internal void AddEnvi(LorreNor.GenericHost.EnvironmentShell environmentShell) {
      // Null entries are refused. Duplicates are not checked and are added again.
      if (environmentShell == null) throw new ArgumentNullException("environmentShell");
      this.envis.Add(environmentShell);
    }
    #endregion with  Public behaivor
  }
}
