/*
 * Name and address of one subsystem module, listed in SubsystemMetadata.Modules.
 */
namespace LorreNor.Uc.Infrastructure.Interface
{
  public sealed class SubsystemModuleInfo
  {
    public string Name { get; set; }

    public string Address { get; set; }
  }
}
