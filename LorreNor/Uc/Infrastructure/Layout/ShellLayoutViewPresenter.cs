/*
 * Declares an empty presenter bound to ShellLayoutView, inheriting all of its behaviour from the
 * generic Presenter base.
 */
using LorreNor.Uc.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinDock;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Layout
{
    internal class ShellLayoutViewPresenter : Presenter<ShellLayoutView>
    {
    }

}
