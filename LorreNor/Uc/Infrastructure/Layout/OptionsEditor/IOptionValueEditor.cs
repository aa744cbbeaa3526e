using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Layout.OptionsEditor
{
	/// <summary>
	/// Editor for one option value. Initialize must be called before ResetValue or UpdateData,
	/// because it supplies the default item and the value item that those methods act on.
	/// </summary>
	public interface IOptionValueEditor
	{
		/// <summary>
		/// Инициализация служебных объектов опции.
		/// </summary>
		/// <param name="workItem">Рабочий элемент.</param>
		/// <param name="context">Контекст.</param>
		/// <param name="optionsContext">Редактируемый контекст.</param>
		/// <param name="defaultItem">Элемент со значением опции по умолчанию.</param>
		/// <param name="valueItem">Редактируемый элемент со значением опции.</param>
		void Initialize(WorkItem workItem, PresentationContext context, OptionsDataContextBase optionsContext,
					IDefaultOptionItem defaultItem, IDataContextItem valueItem);

		/// <summary>
		/// Сбросить значение опции к значению по умолчанию.
		/// </summary>
		void ResetValue();

		/// <summary>
		/// Принять изменения.
		/// </summary>
		void UpdateData();

		/// <summary>
		/// Видимость опции.
		/// </summary>
		bool Visible { get; set; }
	}
}
