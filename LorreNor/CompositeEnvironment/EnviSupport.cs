/*
 * Holds XML tag name constants and a wrapper around an external service locator. The wrapper
 * forwards lookups and containment checks, and it rewraps lookup failures. A container interface
 * hands out the wrapper together with an environment info service.
 */
using System;
using System.Diagnostics.Contracts;

namespace LorreNor.CompositeEnvironment
{
    static class EnviSupport
    {
        /// <summary>XML тег для политики комп-та</summary>
        public const String VisibilityPolicyMetaName = "VisibilityPolicy";

        /// <summary>XML тег для идентификатора типа в контейнере</summary>
        public const String ExportTypeIdentityName = "ExportTypeIdentity";

        internal sealed class ServiceCollectionBox
        {
            private readonly LanneTra.UniversalServices.IExternalServiceLocator boxedContainer;

            public ServiceCollectionBox(LanneTra.UniversalServices.IExternalServiceLocator boxedContainer)
            {
                // A null locator throws at construction, so later calls can use the field without
                // checking it.
                this.boxedContainer = boxedContainer ?? throw new ArgumentNullException(nameof(boxedContainer));
            }

            public LanneTra.UniversalServices.IExternalServiceLocator Container => boxedContainer;

            public bool TryGetServiceFromContainer(Object initiator, String serviceName, ref Type serviceType, out Object service)
            {
                try
                {
                    // serviceType is passed by reference, so the locator may replace it and the
                    // caller sees the new value.
                    return boxedContainer.TryGetServiceFromContainer(initiator, serviceName, ref serviceType, out service);
                }
                catch (Exception exception)
                {
                    // Any exception from the locator is rethrown as InvalidOperationException,
                    // with the original kept as the inner exception.
                    throw new InvalidOperationException("Ошибка получения компонентов в среде. Детальная информация находится во вложенном исключении.", exception);
                }
            }

            public Boolean ContainsInContainer(Type serviceType)
            {
                // Unlike the lookup, exceptions from this call pass through unwrapped.
                return boxedContainer.ContainsInContainer(serviceType);
            }
        }

        /// <summary>
        /// Предоставляет доступ к коллекции сервисов.
        /// </summary>
        internal interface IServiceCollectionContainer
        {
            ServiceCollectionBox GetServiceCollectionBox(out IEnvironmentInfoService info);
        }
    }
}
