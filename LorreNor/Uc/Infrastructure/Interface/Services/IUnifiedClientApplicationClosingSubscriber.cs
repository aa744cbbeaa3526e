using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Подписчик на закрытие Клиента мультиподсистем.
	/// </summary>
	public interface IUnifiedClientApplicationClosingSubscriber
	{
		/// <summary>
		/// Закрытие приложения; подписчик может отменить его через <paramref name="e"/>.
		/// </summary>
		void ApplicationClosing(WindowCloseReason closeReason, WindowCloseOriginator closeOriginator, FormClosingEventArgs e);
	}
}
