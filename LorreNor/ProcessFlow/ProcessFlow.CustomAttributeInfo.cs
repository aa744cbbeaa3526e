/*
 * Holds one extra attribute entry of CustomAttributePolicy and can copy itself, so that cloned
 * policies don't share entry objects.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.ComponentModel;

	[Serializable]
	public sealed class CustomAttributeInfo
	{
		[Description("Имя параметра экземпляра операции.")]
		public string ParameterName { get; set; }

		[Description("Краткое дружественное имя атрибута.")]
		public string AttributeHeader { get; set; }

		[Description("Относительный индекс атрибута.")]
		public int RelativeIndex { get; set; }

		/// <summary>
		/// Returns a new instance with the same three values, so later edits to either object don't
		/// affect the other.
		/// </summary>
		internal CustomAttributeInfo MakeClone()
		{
			return new CustomAttributeInfo
			{
				ParameterName = ParameterName,
				AttributeHeader = AttributeHeader,
				RelativeIndex = RelativeIndex
			};
		}
	}
}
