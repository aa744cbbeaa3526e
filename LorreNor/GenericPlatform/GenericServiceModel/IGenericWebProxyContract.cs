/*
 * Declares the web proxy contract, which resolves a proxied address for a context string and
 * invokes a GenericWebProxyOperation, alongside an older server contract.
 */
using System;

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>
    /// Контракт прокси веб-сервиса.
    /// </summary>
    public interface IGenericWebProxyContract
    {
        string GetProxiedAddress(string context);

        object Invoke(GenericWebProxyOperation operation);
    }

    /// <summary>
    /// Marked obsolete with the error flag set to true, so any reference to this interface or its
    /// Invoke fails compilation.
    /// </summary>
    [Obsolete("Данный контракт заменен контрактом IGenericWebProxyContract", true)]
    public interface IGenericWebServiceServerContract
    {
        [Obsolete("Данный контракт заменен методом IGenericWebProxyContract.Invoke", true)]
        object Invoke(GenericWebServiceServerOperation webServiceServerOperation, out object[] outputs);
    }
}
