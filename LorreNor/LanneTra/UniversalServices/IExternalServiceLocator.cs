/*
 * Contract for finding a service in an external container by initiator, name and type.
 */
using System;

namespace LanneTra.UniversalServices
{
    public interface IExternalServiceLocator
    {
        bool TryGetServiceFromContainer(object initiator, string serviceName, ref Type inServiceType, out object service);

        bool ContainsInContainer(Type serviceType);
    }
}
