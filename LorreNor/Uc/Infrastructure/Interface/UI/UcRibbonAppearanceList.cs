/*
 * Wrapper that holds an array of ribbon appearance entries under one property.
 */
namespace LorreNor.Uc.Infrastructure.Interface.UI
{
  public sealed class UcRibbonAppearanceList
  {
    public UcRibbonAppearanceData[] UcRibbonAppearance { get; set; }
  }
}
