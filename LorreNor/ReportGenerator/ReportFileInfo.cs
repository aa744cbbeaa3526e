using System.Runtime.Serialization;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Описатель файла, сгенерированного сервисом отчетов.
	/// </summary>
	[DataContract]
	public sealed class ReportFileInfo
	{
		/// <summary>
		/// Токен, описывающий файл сформированный на сервере формирования отчета.
		/// </summary>
		[DataMember]
		public ReportFileToken FileToken { get; internal set; }

		/// <summary>
		/// Имя файла независимо от файловой системы.
		/// <para>Это имя рекомендуется использовать в качестве имени сохраняемого файла.</para>
		/// </summary>
		[DataMember]
		public string FileName { get; internal set; }
	}
}
