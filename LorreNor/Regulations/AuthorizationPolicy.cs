using System;
using System.ComponentModel;

namespace LorreNor.Regulations
{
	/// <summary>
	/// Авторизационная политика.
	/// </summary>
	[Serializable]
	[RegulationPolicy]
	[Description("Авторизационная политика.")]
	[Obsolete]
	public sealed class AuthorizationPolicy : Policy
	{
		/// <summary>
		/// Авторизационный контекст вида o:Subsystem1.Operation1
		/// </summary>
		[Description("Авторизационный контекст вида o:Subsystem1.Operation1")]
		public string AuthorizationContext { get; set; }

		/// <summary>
		/// Параметр, содержащий имя структурного контекста.
		/// </summary>
		[Description("Параметр, содержащий имя структурного контекста.")]
		public string StructContextParameter { get; set; }

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="AuthorizationPolicy"/>.
		/// </summary>
		public AuthorizationPolicy()
			: base("AuthorizationPolicy")
		{
		}
	}
}
