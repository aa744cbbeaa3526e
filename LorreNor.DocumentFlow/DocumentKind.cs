using System;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описатель провайдера с назначением <see cref="DocumentFlowProviderPurpose.Document"/>.
	/// </summary>
	[Serializable]
	public sealed class DocumentKind : ProviderKind
	{
		/// <summary>
		/// Неопределённый тип документа (все ключи нулевые, см. <see cref="ProviderKind.IsUndefined"/>).
		/// </summary>
		public static readonly DocumentKind Undefined = new DocumentKind(0, 0, null, null);

		private DocumentKind(long domainKey, long providerKey, string providerName, string kind)
			: base(DocumentFlowProviderPurpose.Document, domainKey, providerKey, providerName, kind)
		{
		}

		private DocumentKind(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Создаёт описатель (фабрика, зарегистрированная в <see cref="ProviderKind"/>).
		/// </summary>
		internal static DocumentKind Create(long domainKey, long providerKey, string providerName, string kind)
		{
			return new DocumentKind(domainKey, providerKey, providerName, kind);
		}
	}
}
