namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Именованный контейнер данных (сообщения, стадии и состояния операции).
	/// </summary>
	[System.Serializable]
	public class DataContainer
	{
		public DataContainer(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Имя контейнера.
		/// </summary>
		public string Name { get; private set; }
	}
}
