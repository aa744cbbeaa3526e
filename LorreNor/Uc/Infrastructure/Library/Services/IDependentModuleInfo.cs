using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Configuration;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	/// <summary>
	/// Информация о модуле в котором указаны его профили, и его зависимости.
	/// </summary>
	public interface IDependentModuleInfo : IModuleInfo
	{
		/// <summary>
		/// Зависимости(имена модулей).
		/// </summary>
		IList<string> Dependencies { get; }

		/// <summary>
		/// Имя.
		/// </summary>
		string Name { get; }
	}
}
