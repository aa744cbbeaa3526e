namespace LorreNor.Uc.Infrastructure.Interface.Search
{
	/// <summary>
	/// Источник поиска (например, дерево задач), предоставляемый поставщиком поиска.
	/// </summary>
	public sealed class SearchSource
	{
		/// <summary>
		/// Создает описание источника поиска.
		/// </summary>
		/// <param name="ownerId">Идентификатор владельца источника.</param>
		/// <param name="key">Ключ источника.</param>
		/// <param name="ufName">Наименование источника для пользователя.</param>
		/// <param name="description">Описание источника.</param>
		public SearchSource(string ownerId, string key, string ufName, string description)
		{
			OwnerId = ownerId;
			Key = key;
			UfName = ufName;
			Description = description;
		}

		/// <summary>
		/// Идентификатор владельца источника.
		/// </summary>
		public string OwnerId { get; private set; }

		/// <summary>
		/// Ключ источника.
		/// </summary>
		public string Key { get; private set; }

		/// <summary>
		/// Наименование источника для пользователя.
		/// </summary>
		public string UfName { get; private set; }

		/// <summary>
		/// Описание источника.
		/// </summary>
		public string Description { get; private set; }

		/// <inheritdoc/>
		public override string ToString()
		{
			return UfName;
		}
	}
}
