using System;

namespace LorreNor.Regulations
{
    /// <summary>
    /// Элемент регламента.
    /// </summary>
    [Serializable]
	public abstract class RegulationElement : MetadataElement
	{
		/// <summary>
		/// Инициализирует новый экземпляр <see cref="RegulationElement"/>.
		/// </summary>
		protected RegulationElement()
		{
		}
	}
}
