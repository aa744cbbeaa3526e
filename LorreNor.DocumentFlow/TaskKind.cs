using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описатель провайдера с назначением <see cref="DocumentFlowProviderPurpose.Task"/>.
	/// </summary>
	[Serializable]
	public sealed class TaskKind : ProviderKind
	{
		private TaskKind(long domainKey, long providerKey, string providerName, string kind)
			: base(DocumentFlowProviderPurpose.Task, domainKey, providerKey, providerName, kind)
		{
		}

		private TaskKind(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Создаёт описатель (фабрика, зарегистрированная в <see cref="ProviderKind"/>).
		/// </summary>
		internal static TaskKind Create(long domainKey, long providerKey, string providerName, string kind)
		{
			return new TaskKind(domainKey, providerKey, providerName, kind);
		}
	}
}
