namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис разметки главного окна: приостановка и возобновление раскладки.
	/// </summary>
	public interface IUcLayoutService
	{
		/// <summary>
		/// Приостановить раскладку.
		/// </summary>
		void SuspendLayout();

		/// <summary>
		/// Возобновить раскладку.
		/// </summary>
		void ResumeLayout();

		/// <summary>
		/// Возобновить раскладку.
		/// </summary>
		void ResumeLayout(bool performLayout);
	}
}
