using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описатель провайдера с назначением <see cref="DocumentFlowProviderPurpose.Attach"/>.
	/// </summary>
	[Serializable]
	public sealed class AttachKind : ProviderKind
	{
		private AttachKind(long domainKey, long providerKey, string providerName, string kind)
			: base(DocumentFlowProviderPurpose.Attach, domainKey, providerKey, providerName, kind)
		{
		}

		private AttachKind(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Создаёт описатель (фабрика, зарегистрированная в <see cref="ProviderKind"/>).
		/// </summary>
		internal static AttachKind Create(long domainKey, long providerKey, string providerName, string kind)
		{
			return new AttachKind(domainKey, providerKey, providerName, kind);
		}
	}
}
