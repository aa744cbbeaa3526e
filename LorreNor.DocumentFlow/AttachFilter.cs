using System;
using Newtonsoft.Json;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Фильтр вложений провайдера. Тип вложений в JSON не пишется: его переносят отдельно
	/// (см. <c>AttachTokensRequest</c>) и назначают через <see cref="SetAttachKind"/>.
	/// </summary>
	[Serializable]
	public sealed class AttachFilter
	{
		/// <summary>
		/// Пустой фильтр.
		/// </summary>
		public static readonly AttachFilter Empty = new AttachFilter();

		/// <summary>
		/// Тип вложений, к которому относится фильтр.
		/// </summary>
		[JsonIgnore]
		public AttachKind AttachKind { get; private set; }

		internal void SetAttachKind(AttachKind attachKind)
		{
			AttachKind = attachKind;
		}
	}
}
