namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Контроллер элемента визуализации (вкладка, группа, кнопка ленты).
	/// </summary>
	public interface IVisualizationElementController
	{
		/// <summary>
		/// Имя элемента.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Удаление элемента визуализации.
		/// </summary>
		void Destroy();

		/// <summary>
		/// Обновление элемента визуализации.
		/// </summary>
		void Refresh();

		/// <summary>
		/// Изменение видимости набора команд элемента.
		/// </summary>
		void OnChangeCommandSetVisible(bool value);

		/// <summary>
		/// Изменение доступности набора команд элемента.
		/// </summary>
		void OnChangeCommandSetEnabled(bool value);
	}
}
