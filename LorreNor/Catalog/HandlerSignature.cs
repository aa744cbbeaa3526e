namespace LorreNor.Catalog
{
	/// <summary>
	/// Представляет сигнатуру обработчика продолжения асинхронной операции.
	/// </summary>
	public sealed class HandlerSignature
	{
		/// <summary>
		/// The private constructor makes Create the only way to get an instance from outside the
		/// class.
		/// </summary>
		private HandlerSignature() { }

		/// <summary>
		/// Создает экземпляр <see cref="HandlerSignature"/> для заданного типа делегата.
		/// </summary>
		/// <typeparam name="TDelegate">Тип делегата, для которого необходимо создать сигнатуру.</typeparam>
		/// <returns>Объект, представляющий сигнатуру метода обработчика события на заданном типе делегата.</returns>
		public static HandlerSignature Create<TDelegate>()
		{
			// Each call returns a new instance that holds no data, whatever TDelegate is.
			return new HandlerSignature();
		}
	}
}
