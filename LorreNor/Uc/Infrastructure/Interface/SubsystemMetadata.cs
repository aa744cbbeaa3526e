/*
 * Bundles a subsystem's Info with its modules, environments and named properties. The constructor
 * creates the three collections empty and their setters are private, so callers fill them in
 * place. Info starts null until set.
 */
using System.Collections.Generic;

namespace LorreNor.Uc.Infrastructure.Interface
{
  public sealed class SubsystemMetadata
  {
    public SubsystemMetadata()
        : base()
    {
      Environments = new List<SubsystemEnvironmentInfo>();
      Modules = new List<SubsystemModuleInfo>();
      Properties = new Dictionary<string, object>();
    }

    public SubsystemInfo Info { get; set; }

    public List<SubsystemModuleInfo> Modules { get; private set; }

    public List<SubsystemEnvironmentInfo> Environments { get; private set; }

    public Dictionary<string, object> Properties { get; private set; }
  }
}
