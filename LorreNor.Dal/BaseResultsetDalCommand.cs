namespace LorreNor.Dal {
	/// <summary>
	/// Базовый класс для сохранения дополнительной информации о команде и результирующем наборе.
	/// </summary>
	public abstract class BaseResultsetDalCommand<TResultRecord> : BaseDalSpecificCommand where TResultRecord : BaseResultRecord {

		/// <summary>
		/// Создает объект описывающий строку результирующего набора.
		/// </summary>
		/// <returns>Экземпляр.</returns>
		protected abstract TResultRecord CreateResultRecord();

		/// <summary>
		/// Конструктор.
		/// </summary>
		protected BaseResultsetDalCommand() { }

		/// <summary>
		/// Создает объект описывающий строку результирующего набора.
		/// </summary>
		internal TResultRecord CreateResultRecordInternal() {
			// Gives code inside the assembly access to the protected factory method.
			return this.CreateResultRecord();
		}
	}
}
