#nullable enable


namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Контскст контрола
	/// </summary>
	public class SimpleControllerContext : GenericControlContext
	{
		/// <summary>
		/// Not readonly: RecreateBridge swaps it, so a reference taken earlier from Bridge keeps
		/// pointing at the old container.
		/// </summary>
		private UiUnitBridge bridge;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="controlName">Наименование контрола</param>
		public SimpleControllerContext(string controlName)
			: base(controlName) =>
			bridge = new UiUnitBridge(null);

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="controlName">Наименование контрола</param>
		/// <param name="bridge">Контейнер открытых данных</param>
		public SimpleControllerContext(string controlName, UiUnitBridge bridge)
			: base(controlName) =>
			this.bridge = bridge;

		/// <summary>
		/// Контейнер открытых данных
		/// </summary>
		public UiUnitBridge Bridge => bridge;

		/// <summary>
		/// Пересоздать контейнер открытых данных
		/// </summary>
		public void RecreateBridge()
		{
			// The old bridge is dropped without Dispose, and its entries are not carried over to
			// the new one.
			bridge = new UiUnitBridge(null);
		}
	}
}
