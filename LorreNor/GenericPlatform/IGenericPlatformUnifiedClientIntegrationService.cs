/*
 * Lets content place a WinForms user control into the application's task pane workspace, described
 * by smart part info.
 */
using System.Windows.Forms;
using LorreNor.GenericPlatform;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;


namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Сервис интеграции контента с приложением
	/// </summary>
	internal interface IGenericPlatformUnifiedClientIntegrationService
	{

        /// <summary>
        /// Returns whether the control was shown, so a caller can act when it was not.
        /// </summary>
        bool TryShowInTaskpaneWorkspace(UserControl userControl, ISmartPartInfo smartPartInfo);
     
	}
}
