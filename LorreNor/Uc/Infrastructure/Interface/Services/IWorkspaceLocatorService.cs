using LorreNor.Uc.Cab.Extension;
using JetBrains.Annotations;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис определения рабочей области по принадлежащему ей окну.
	/// </summary>
	[LocalOnly]
	[PublicAPI]
	public interface IWorkspaceLocatorService
	{
		/// <summary>
		/// Определение рабочей области по принадлежащему ей окну.
		/// </summary>
		/// <param name="workItem">Рабочий элемент, ассоциированный с окном.</param>
		/// <param name="smartPart">Окно.</param>
		IWorkspace FindContainingWorkspace(WorkItem workItem, object smartPart);
	}
}
