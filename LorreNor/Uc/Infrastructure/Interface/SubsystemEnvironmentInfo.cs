/*
 * Name and address pair for one subsystem environment, listed in SubsystemMetadata.Environments.
 */
namespace LorreNor.Uc.Infrastructure.Interface
{
  public sealed class SubsystemEnvironmentInfo
  {
    public string Name { get; set; }

    public string Address { get; set; }
  }
}
