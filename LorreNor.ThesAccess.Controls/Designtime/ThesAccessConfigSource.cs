using System.Windows.Forms;

namespace LorreNor.ThesAccess.Controls.Designtime
{
	/// <summary> Источник конфигурации словаря ThesAccess </summary>
	internal enum ThesAccessConfigSource
	{
		/// <summary> Задается через NamedConfig </summary>
		/// <remarks> В конфигурационном файле должна быть секция <namedConfig name="ИМЯ_КОНФИГУРАЦИИ" класс="КЛАССПРОВАЙДЕРА" /></remarks>
		NamedConfig,

		/// <summary> Задается через секцию Classifier </summary>
		/// <remarks>
		/// В конфигурационном файле должна быть секция <namedConfig name="ИМЯ_КОНФИГУРАЦИИ">
		///												<classifier name="ИМЯ_ПРОВАЙДЕРА">....
		/// Аттрибут ClassifierName:  ИМЯ_КОНФИГУРАЦИИ:ИМЯ_ПРОВАЙДЕРА
		/// </remarks>
		Classifier
	}
}
