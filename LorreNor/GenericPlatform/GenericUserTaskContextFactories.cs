using LorreNor.Shared;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Представляет набор фабрик создателей контекстов вызовов для пользовательской задачи.
	/// </summary>
	public sealed class GenericUserTaskContextFactories
	{
		/// <summary>
		/// Never null after the parameterless constructor, which uses a shared empty array; the
		/// other constructor keeps whatever it is passed, including null.
		/// </summary>
		private IReadOnlyCollection<GenericMethodSignature> signatures;

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="GenericUserTaskContextFactories" />.
		/// </summary>
		public GenericUserTaskContextFactories()
			=> signatures = ArrayHelpers<GenericMethodSignature>.Empty;
		
		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="GenericUserTaskContextFactories" />.
		/// </summary>
		/// <param name="signatures">
		/// Набор описаний сигнатур методов, фабрики которых содержит текущий экземпляр.
		/// </param>
		public GenericUserTaskContextFactories(IReadOnlyCollection<GenericMethodSignature> signatures)
			=> this.signatures = signatures;
	}
}
