/*
 * Internal pair of activation and deactivation callbacks for an explorer-bar part.
 */
namespace LorreNor.Uc.Infrastructure.Layout
{
	interface IExplorerBarSmartPart
	{
		void OnActivated();
		void OnDeactivated();
	}
}
