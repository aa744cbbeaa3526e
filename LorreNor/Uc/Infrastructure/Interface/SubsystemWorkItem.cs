using Microsoft.Practices.CompositeUI.WinForms;
using LorreNor.Uc.Cab.Extension;

namespace LorreNor.Uc.Infrastructure.Interface
{
  /// <summary>
  /// Рабочий элемент подсистемы.
  /// </summary>
  public class SubsystemWorkItem : IsolatedWorkItem
  {
  }
}
