namespace LorreNor.Dal {

	/// <summary>
	/// Информация о взаимном расположении полей.
	/// </summary>
	public readonly struct ColumnOrderInfo {
		readonly int order;
		readonly string name;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="order">Порядковый номер</param>
		/// <param name="name">Имя</param>
		public ColumnOrderInfo(int order, string name) {
			// Order is a reader ordinal once BindColumns has run; before that it holds whatever
			// value was given to the constructor.
			this.order = order;
			this.name = name;
		}

		/// <summary>
		/// Порядковый номер
		/// </summary>
		public int Order => this.order;

		/// <summary>
		/// Имя
		/// </summary>
		public string Name => this.name;
	}
}
