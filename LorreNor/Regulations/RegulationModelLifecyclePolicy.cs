using System;
using System.ComponentModel;

namespace LorreNor.Regulations
{
	/// <summary>
	/// Политика периода действия модели регламента.
	/// </summary>
	[Serializable]
	[Description("Политика, предназначенная для описания периода действия моделей регламентов.")]
	[RegulationPolicy(Filter = "type=Model")]
	public sealed class RegulationModelLifecyclePolicy : Policy
	{
		/// <summary>
		/// Дата начала периода действия модели.
		/// </summary>
		/// <remarks>
		/// Константы:<br/>
		/// MinDate - модель действует сразу после инсталляции.
		/// </remarks>
		[Description("Дата начала периода действия модели.\nКонстанты: MinDate - модель действует сразу после инсталляции.")]
		public string StartDate { get; set; }

		/// <summary>
		/// Дата окончания периода действия модели.
		/// </summary>
		/// <remarks>
		/// Константы:<br/>
		/// MinDate. - период действия модели завершён.<br/>
		/// MaxDate - продолжительность периода действия не ограничена.
		/// </remarks>
		[Description("Дата окончания периода действия модели.\nКонстанты: MinDate - период действия модели завершён, MaxDate - продолжительность периода действия не ограничена.")]
		public string EndDate { get; set; }

		/// <summary>
		/// Адрес модели-преемника (новой версии модели).
		/// </summary>
		[Description("Адрес модели-преемника (новой версии модели).")]
		public string SuccessorAddress { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="RegulationModelLifecyclePolicy"/>.
		/// </summary>
		public RegulationModelLifecyclePolicy() : base("RegulationModelLifecyclePolicy") { }
	}
}
