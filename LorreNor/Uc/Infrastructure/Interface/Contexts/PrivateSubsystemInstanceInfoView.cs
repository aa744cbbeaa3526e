/*
 * Wraps another subsystem instance record as a view. Public id, state, provider, work item,
 * environment and info are all read from the wrapped record. The view hides PrivateId and refuses
 * every change: MarkInitialized, MarkDeinitialized and the PublishedNodes setter throw. AddEnvi
 * and EnviItems are not overridden, so they act on the view's own list from the base constructor,
 * not on the wrapped record's list.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using Microsoft.Practices.CompositeUI;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using LorreNor.GenericHost;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts {
	/// <summary>
	/// internalInfo is not disposed by this class; the attribute suppresses the CA2213 warning
	/// about that.
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "internalInfo")]
	internal sealed class PrivateSubsystemInstanceInfoView : PrivateSubsystemInstanceInfo {
		private readonly PrivateSubsystemInstanceInfo internalInfo;

		/// <summary>
		/// Инициализирует экземпляр класса <see cref="PrivateSubsystemInstanceInfoView"/>
		/// представлением <paramref name="internalInfo"/>.
		/// </summary>
		public PrivateSubsystemInstanceInfoView(PrivateSubsystemInstanceInfo internalInfo) {
			// A view cannot exist without a record to wrap.
			if (internalInfo == null) throw new ArgumentNullException("internalInfo");
			this.internalInfo = internalInfo;
		}

    #region Properties

    /// <summary>
    /// Forwarding here means a view reports the same public id as the record it wraps, not the id
    /// its own base constructor generated.
    /// </summary>
    public override Guid PublicId {
      get {
        return internalInfo.PublicId;
      }
    }

    public override bool Initialized {
      get {
        return internalInfo.Initialized;
      }
    }

    public override ISubsystemInstanceProvider Provider {
      get {
        return internalInfo.Provider;
      }
    }

    public override Guid PrivateId {
      get {
        // Always throws, so the private id cannot be read through a view.
        throw new InvalidOperationException();
      }
    }

    public override WorkItem SubsystemWorkItem {
      get {
        return internalInfo.SubsystemWorkItem;
      }
    }

    public override ICommandCallerConstructor CommandCallerConstructor {
      get {
        return internalInfo.CommandCallerConstructor;
      }
    }

    public override SubsystemInstanceInfoContext Info {
      get {
        return internalInfo.Info;
      }
    }
    public override LorreNor.GenericHost.EnvironmentShell Environment {
      get {
        return this.internalInfo.Environment;
      }
    }
    public override bool IsRealSubsystem {
      get {
        return internalInfo.IsRealSubsystem;
      }
    }
    #endregion Properties


		/// <summary>
		/// The getter returns the wrapped record's collection object itself, and the setter always
		/// throws UnauthorizedAccessException.
		/// </summary>
		public override ICollection<NavigationNodeContext> PublishedNodes {
			get { return this.internalInfo.PublishedNodes; }
			set { throw new UnauthorizedAccessException(); }
		}

    public override void MarkInitialized(WorkItem subsystemWorkItem, EnvironmentShell environment) {
      // A view cannot change initialization state. Calling either method always throws.
      throw new InvalidOperationException();
    }

    public override void MarkDeinitialized() {
      throw new InvalidOperationException();
    }
  }
}
