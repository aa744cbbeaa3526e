using System;
using System.Globalization;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// The parameter or property gets a service of the work item the object is built in (the work
    /// item itself when its type is asked for). With <see cref="Required"/> a missing service
    /// throws; without it the member gets null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ServiceDependencyAttribute : ParameterAttribute
    {
        public ServiceDependencyAttribute()
        {
            Required = true;
        }

        /// <summary>
        /// The type to look the service up by, when it differs from the member's type.
        /// </summary>
        public Type Type { get; set; }

        public bool Required { get; set; }

        public override object GetValue(IBuilderContext context, Type memberType, string memberName)
        {
            Type serviceType = Type ?? memberType;
            WorkItem workItem = context.Locator == null ? null
                : context.Locator.Get<WorkItem>(new DependencyResolutionLocatorKey(typeof(WorkItem), null));
            if (workItem == null)
                throw new DependencyMissingException(string.Format(CultureInfo.CurrentCulture,
                    "No work item to take the service {0} for '{1}' from.", serviceType, memberName));
            if (serviceType.IsInstanceOfType(workItem))
                return workItem;
            return workItem.Services.Get(serviceType, Required);
        }
    }
}
