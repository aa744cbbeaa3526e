/*
 * String keys for window workspace settings, naming the accept button, cancel button and form
 * border style entries.
 */
using LorreNor.Uc.Infrastructure.Interface.UI;

namespace LorreNor.Uc.Infrastructure.Library.UI
{
  public class WindowWorkspaceSetting
  {
    public const string AcceptButton = "AcceptButton";
    public const string CancelButton = "CancelButton";
    public const string FormBorderStyle = "FormBorderStyle";
  }
}
