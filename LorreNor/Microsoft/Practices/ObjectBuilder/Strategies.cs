/*
 * Builds objects by reflection as a set of strategies, each doing one step in its BuildUp and
 * passing the object on through base.BuildUp. SingletonStrategy and CreationStrategy share the
 * locator: CreationStrategy stores singletons under a DependencyResolutionLocatorKey of type and
 * id, and SingletonStrategy looks up that same key to return the stored object. CreationStrategy
 * and MethodExecutionStrategy get their arguments from DependencyResolver. When a dependency is
 * neither resolved nor found, DependencyResolver starts a new build at context.HeadOfChain, so
 * building one object can recursively build others.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Returns the object already kept in the locator under the built type and id instead of
    /// creating another one.
    /// </summary>
    public class SingletonStrategy : BuilderStrategy
    {
        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            // A caller-supplied object is passed on unchanged, and a context without a locator has
            // nowhere to find singletons.
            if (existing == null && context.Locator != null)
            {
                DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                // The lookup is Local only, and a hit returns without calling base.BuildUp.
                if (context.Locator.Contains(key, SearchMode.Local))
                    return context.Locator.Get(key, SearchMode.Local);
            }
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }
    }

    /// <summary>
    /// Creates the object through its injection constructor (or its only, or parameterless,
    /// constructor) when none is given. A singleton is put into the locator and the lifetime
    /// container found in it.
    /// </summary>
    public class CreationStrategy : BuilderStrategy
    {
        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            if (existing == null)
            {
                // Caught before constructor selection, because GetConstructors on an interface
                // returns nothing.
                if (typeToBuild.IsInterface || typeToBuild.IsAbstract)
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        "Cannot create an instance of the abstract type or interface {0}.", typeToBuild), "typeToBuild");

                ConstructorInfo constructor = SelectConstructor(typeToBuild);
                // A struct that declares no constructors has no public instance constructors to
                // find, so SelectConstructor returns null and Activator gives its zeroed default;
                // a class in that state throws.
                if (constructor == null)
                {
                    if (!typeToBuild.IsValueType)
                        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                            "The type {0} has no public constructor to build it with.", typeToBuild), "typeToBuild");
                    existing = Activator.CreateInstance(typeToBuild);
                }
                else
                {
                    // Arguments are resolved in parameter order, and each one may build further
                    // objects through the chain.
                    object[] arguments = DependencyResolver.ResolveParameters(context, constructor.GetParameters());
                    try
                    {
                        existing = constructor.Invoke(arguments);
                    }
                    catch (TargetInvocationException ex)
                    {
                        // This rethrows the constructor's own exception with its original stack
                        // trace instead of the reflection wrapper; the plain throw after it is
                        // never reached and only ends the catch block.
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        throw;
                    }
                }
                // Only newly created objects are registered; a supplied object never goes into the
                // locator here.
                RegisterObject(context, typeToBuild, existing, idToBuild);
            }
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }

        private static void RegisterObject(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            if (context.Locator == null)
                return;
            // PolicyList.Get falls back from type and id to type with a null id, then to the
            // default; no policy at all means not a singleton.
            ISingletonPolicy singleton = context.Policies.Get<ISingletonPolicy>(typeToBuild, idToBuild);
            if (singleton == null || !singleton.IsSingleton)
                return;
            context.Locator.Add(new DependencyResolutionLocatorKey(typeToBuild, idToBuild), existing);
            // The lifetime container is itself found in the locator under the key
            // typeof(ILifetimeContainer); without one, the object is kept in the locator only.
            ILifetimeContainer lifetime = context.Locator.Get<ILifetimeContainer>(typeof(ILifetimeContainer), SearchMode.Local);
            if (lifetime != null)
                lifetime.Add(existing);
        }

        private static ConstructorInfo SelectConstructor(Type type)
        {
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance);
            // Search order: a marked constructor wins even when others exist, checking inherited
            // attribute data.
            ConstructorInfo marked = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectionConstructorAttribute), true));
            if (marked != null)
                return marked;
            // A single constructor is used even if it has parameters.
            if (constructors.Length == 1)
                return constructors[0];
            ConstructorInfo parameterless = constructors.FirstOrDefault(c => c.GetParameters().Length == 0);
            if (parameterless != null)
                return parameterless;
            // Example: with (int) and (int, string) and no mark, the two-parameter one is chosen;
            // ties keep GetConstructors order because OrderByDescending is stable, and an empty
            // array gives null.
            return constructors.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
        }
    }

    /// <summary>
    /// Sets the writable properties marked with a <see cref="ParameterAttribute"/>.
    /// </summary>
    public class PropertySetterStrategy : BuilderStrategy
    {
        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            if (existing != null)
            {
                // Reflects over the runtime type of the object, not typeToBuild, so properties of
                // a derived type are included.
                foreach (PropertyInfo property in existing.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    ParameterAttribute attribute = (ParameterAttribute)Attribute.GetCustomAttribute(property, typeof(ParameterAttribute), true);
                    // Unmarked, read-only and indexed properties are skipped.
                    if (attribute == null || !property.CanWrite || property.GetIndexParameters().Length > 0)
                        continue;
                    // The attribute produces the value from the property's type and name.
                    object value = attribute.GetValue(context, property.PropertyType, property.Name);
                    property.SetValue(existing, value, null);
                }
            }
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }
    }

    /// <summary>
    /// Calls the methods marked with <see cref="InjectionMethodAttribute"/>.
    /// </summary>
    public class MethodExecutionStrategy : BuilderStrategy
    {
        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            if (existing != null)
            {
                // Marked methods run in the order GetMethods returns them, which reflection does
                // not guarantee.
                foreach (MethodInfo method in existing.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    if (!method.IsDefined(typeof(InjectionMethodAttribute), true))
                        continue;
                    // Arguments are resolved just as for a constructor.
                    object[] arguments = DependencyResolver.ResolveParameters(context, method.GetParameters());
                    try
                    {
                        method.Invoke(existing, arguments);
                    }
                    catch (TargetInvocationException ex)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        throw;
                    }
                }
            }
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }
    }

    /// <summary>
    /// Tells <see cref="IBuilderAware"/> objects that they are built up or torn down.
    /// </summary>
    public class BuilderAwareStrategy : BuilderStrategy
    {
        public override object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            IBuilderAware aware = existing as IBuilderAware;
            // The build id is passed as is and may be null.
            if (aware != null)
                aware.OnBuiltUp(idToBuild);
            return base.BuildUp(context, typeToBuild, existing, idToBuild);
        }

        /// <summary>
        /// Teardown runs the same notification for items that implement the interface and passes
        /// all other items on.
        /// </summary>
        public override object TearDown(IBuilderContext context, object item)
        {
            IBuilderAware aware = item as IBuilderAware;
            if (aware != null)
                aware.OnTearingDown();
            return base.TearDown(context, item);
        }
    }

    /// <summary>
    /// Fills parameters: an attributed one through its attribute; an unattributed one through the
    /// <see cref="IDependencyResolverPolicy"/>, then the locator, then by building a new object of a
    /// concrete class type.
    /// </summary>
    public static class DependencyResolver
    {
        public static object[] ResolveParameters(IBuilderContext context, ParameterInfo[] parameters)
        {
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterInfo parameter = parameters[i];
                // An attribute on the parameter takes precedence over every other source.
                ParameterAttribute attribute = (ParameterAttribute)Attribute.GetCustomAttribute(parameter, typeof(ParameterAttribute), true);
                values[i] = attribute != null
                    ? attribute.GetValue(context, parameter.ParameterType, parameter.Name)
                    : Resolve(context, parameter.ParameterType, parameter.Name);
            }
            return values;
        }

        public static object Resolve(IBuilderContext context, Type dependencyType, string name)
        {
            // Null type and id match only the policy set by SetDefault; resolvers set for a
            // specific type are never found here.
            IDependencyResolverPolicy resolver = context.Policies.Get<IDependencyResolverPolicy>(null, null);
            object value;
            // A resolver that returns false leaves the parameter to the locator and the fallbacks
            // below.
            if (resolver != null && resolver.TryResolve(context, dependencyType, name, out value))
                return value;

            if (context.Locator != null)
            {
                // The key has a null id, so only objects stored without an id match; the search
                // uses SearchMode.Up, not the Local mode of the singleton lookups.
                DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(dependencyType, null);
                if (context.Locator.Contains(key, SearchMode.Up))
                    return context.Locator.Get(key, SearchMode.Up);
            }

            // Example: a concrete service class is built fresh with a null id, while string,
            // delegates, interfaces, abstract classes and value types such as int reach the
            // exception.
            if (dependencyType.IsClass && !dependencyType.IsAbstract && dependencyType != typeof(string) &&
                !typeof(Delegate).IsAssignableFrom(dependencyType))
                return context.HeadOfChain.BuildUp(context, dependencyType, null, null);

            // The message names the parameter as well as its type.
            throw new DependencyMissingException(string.Format(CultureInfo.CurrentCulture,
                "Could not resolve the dependency '{0}' of type {1}.", name, dependencyType));
        }
    }
}
