using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис настроек подсистемы.
	/// </summary>
	public interface IUcOptionsService
	{
		/// <summary>
		/// Количество контекстов настроек подсистемы.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Добавление контекста настроек.
		/// </summary>
		void AddDataContext(OptionsDataContextBase context);

		/// <summary>
		/// Получение контекста настроек по имени.
		/// </summary>
		OptionsDataContextBase Get(string name);

		/// <summary>
		/// Получение контекста настроек по имени.
		/// </summary>
		bool TryGet(string name, out OptionsDataContextBase options);

		/// <summary>
		/// Все контексты настроек подсистемы.
		/// </summary>
		IEnumerable<OptionsDataContextBase> GetAll();

		/// <summary>
		/// Чтение всех настроек подсистемы из хранилища.
		/// </summary>
		void Read();

		/// <summary>
		/// Чтение настроек контекста из хранилища.
		/// </summary>
		void Read(string name);

		/// <summary>
		/// Сохранение всех настроек подсистемы.
		/// </summary>
		void Save();

		/// <summary>
		/// Сохранение настроек контекста.
		/// </summary>
		void Save(string name);
	}
}
