/*
 * Declares an internal service that creates, fetches and removes context data for the current
 * scope, by a long id or by an IntPtr handle, and creates a child context from a parent and a
 * handle. The Invoke methods take headers as a NameValueCollection or as a string dictionary.
 */
using System;
using System.Collections.Specialized;

namespace LorreNor.Shared
{
    internal interface IContextService
    {
        ContextData CreateContext();

        ContextData GetContext();

        ContextData GetContextById(long id);

        ContextData GetContextByPtrContext(IntPtr id);

        void RemoveContext();

        void RemoveContextById(long id);

        void RemoveContextByPtrContext(IntPtr id);

        ContextData CreateChildContext(ContextData parentContext, IntPtr handle);

        void InvokeCommunicationSafe(NameValueCollection webHeaderCollection);

        void InvokeCommunicationResultSafe(NameValueCollection webHeaderCollection);

        void InvokeSafe(System.Collections.Generic.IDictionary<string, string> webHeaderCollection);

        void InvokeResultSafe(System.Collections.Generic.IDictionary<string, string> webHeaderCollection);

    }
}
