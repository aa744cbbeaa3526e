/*
 * Subsystem record with names, description, factory address and an Enabled flag, held as
 * SubsystemMetadata.Info.
 */
namespace LorreNor.Uc.Infrastructure.Interface
{
  public class SubsystemInfo
  {
    public string Name { get; set; }
    public string UfName { get; set; }
    public string Description { get; set; }
    public string FactoryAddress { get; set; }
    public bool Enabled { get; set; }
  }
}
