using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис текущего рабочего элемента.
	/// </summary>
	public interface ICurrentWorkItemService
	{
		/// <summary>
		/// Текущий рабочий элемент.
		/// </summary>
		WorkItem GetWorkItem();
	}
}
