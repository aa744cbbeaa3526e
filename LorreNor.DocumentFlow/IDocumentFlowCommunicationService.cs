/*
 * Internal lookup contract for signature, task, document and attach providers, and for local
 * content controllers. Each provider group has a generic typed form, a plain interface form, and
 * keys by name, kind or both. The Try forms report a miss through their bool result and return the
 * provider as an out value.
 */
using System.Collections.Generic;
using LorreNor.GenericPlatform.Communication;
using LorreNor.GenericPlatform.Proxy;


namespace LorreNor.DocumentFlow
{
	interface IDocumentFlowCommunicationService
	{
		/// <summary>
		/// Only the parameterless generic form constrains the contract to ISignatureProvider; the
		/// named generic form takes any type.
		/// </summary>
		TProviderContract GetSignatureProvider<TProviderContract>() where TProviderContract : ISignatureProvider;
		ISignatureProvider GetSignatureProvider(string providerName);
		TProviderContract GetSignatureProvider<TProviderContract>(string providerName);

		/// <summary>
		/// Same pattern as signatures: the kind-only generic form is constrained to ITaskProvider,
		/// and the named generic form is not.
		/// </summary>
		TProviderContract GetTaskProvider<TProviderContract>(string kind) where TProviderContract : ITaskProvider;
		ITaskProvider GetTaskProvider(string poviderName, string kind);
		TProviderContract GetTaskProvider<TProviderContract>(string providerName, string kind);

		IDocumentProvider GetDocumentProvider(string providerName, string kind);
		TProviderContract GetDocumentProvider<TProviderContract>(string kind) where TProviderContract : IDocumentProvider;
		TProviderContract GetDocumentProvider<TProviderContract>(string providerName, string kind);
		bool TryGetDocumentProvider<TProviderContract>(DocumentToken token, out TProviderContract provider);

		/// <summary>
		/// Attach lookups key on a kind string with a filter, on an AttachKind with or without a
		/// filter, or on a provider name.
		/// </summary>
		TProviderContract GetAttachProvider<TProviderContract>(string kind, AttachFilter filter) where TProviderContract : IAttachProvider;
		IAttachProvider GetAttachProvider(AttachKind attachKind, AttachFilter filter);
		bool TryGetAttachProvider<TProviderContract>(AttachKind attachKind, out TProviderContract attachProvider) where TProviderContract : IAttachProvider;
		bool TryGetAttachProvider(AttachKind attachKind, out IAttachProvider attachProvider);
		bool TryGetAttachProvider<TProviderContract>(string providerName, out TProviderContract attachProvider) where TProviderContract : IAttachProvider;
		bool TryGetAttachProvider(string providerName, out IAttachProvider attachProvider);

		/// <summary>
		/// Descriptors listed here are the input that TryGetLocalController takes to fetch a
		/// controller.
		/// </summary>
		IEnumerable<ContentControllerDescriptor> SelectLocalControllers<TController>();
		bool TryGetLocalController<TController>(ContentControllerDescriptor descriptor, out TController controller);
	}
}
