using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описатель провайдера с назначением <see cref="DocumentFlowProviderPurpose.Signature"/>.
	/// </summary>
	[Serializable]
	public sealed class SignatureKind : ProviderKind
	{
		private SignatureKind(long domainKey, long providerKey, string providerName, string kind)
			: base(DocumentFlowProviderPurpose.Signature, domainKey, providerKey, providerName, kind)
		{
		}

		private SignatureKind(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Создаёт описатель (фабрика, зарегистрированная в <see cref="ProviderKind"/>).
		/// </summary>
		internal static SignatureKind Create(long domainKey, long providerKey, string providerName, string kind)
		{
			return new SignatureKind(domainKey, providerKey, providerName, kind);
		}
	}
}
