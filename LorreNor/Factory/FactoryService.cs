/*
 * Builds a process-wide registry of type catalogs. Each loaded assembly is scanned once for
 * concrete TypeCatalogBase subclasses, and the instances are stored per assembly. LookUpFactories
 * flattens them into the factories for one contract, ordered by catalog aspect. The default
 * instance also registers assemblies loaded later, through AppDomain.AssemblyLoad, and
 * FactoryServiceHelpers takes the first factory found.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#nullable enable

namespace LorreNor.Factory
{
    /// <summary>
    /// Сервис фабрик типов: собирает каталоги типов (<see cref="TypeCatalogBase"/>) из загруженных сборок и сборок,
    /// загружаемых позже, и выдает фабрики по контракту.
    /// </summary>
    public sealed class FactoryService : IFactoryService, IFillFactoryService
    {
        /// <summary>
        /// Lazy defers the assembly scan until Default is first read, and in its default
        /// thread-safe mode it creates one instance even under concurrent first access.
        /// </summary>
        private static readonly Lazy<FactoryService> DefaultInstance = new Lazy<FactoryService>(() => new FactoryService(true));

        private readonly ConcurrentDictionary<Assembly, TypeCatalogBase[]> catalogs = new ConcurrentDictionary<Assembly, TypeCatalogBase[]>();

        /// <summary>
        /// Сервис фабрик процесса (все сборки домена приложения).
        /// </summary>
        public static IFactoryService Default => DefaultInstance.Value;

        private FactoryService(bool trackAppDomain)
        {
            if (trackAppDomain)
            {
                // Subscribing before listing assemblies means an assembly loaded in between is
                // seen by the handler, the loop or both; Register ignores the second sighting.
                AppDomain.CurrentDomain.AssemblyLoad += (s, e) => this.Register(e.LoadedAssembly);
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    this.Register(assembly);
            }
        }

        private void Register(Assembly assembly)
        {
            // Dynamic assemblies are skipped. The check and TryAdd are separate steps, so two
            // threads may scan one assembly, but TryAdd keeps only the first array.
            if (assembly.IsDynamic || this.catalogs.ContainsKey(assembly))
                return;
            this.catalogs.TryAdd(assembly, ((IFillFactoryService)this).LookupTypeCatalogs(assembly).ToArray());
        }

        public IEnumerable<TypeFactory> LookUpFactories(Type contractType)
        {
            if (contractType == null) throw new ArgumentNullException(nameof(contractType));
            // Sorting catalogs by Aspect puts the factories of lower aspects first, and catalogs
            // with equal aspect follow the dictionary's enumeration order. ToList returns a
            // snapshot that later registrations do not change.
            return this.catalogs.Values
                .SelectMany(c => c)
                .OrderBy(c => c.Aspect)
                .SelectMany(c => c.Factories)
                .Where(f => f.ContractType == contractType)
                .ToList();
        }

        [Obsolete("Данный метод ничего не делает, можно удалять его вызов при рефакторинге.")]
        bool IFillFactoryService.TryRegisterAssembly(Assembly assembly)
        {
            return false;
        }

        IEnumerable<TypeCatalogBase> IFillFactoryService.LookupTypeCatalogs(Assembly load)
        {
            Type[] types;
            try
            {
                types = load.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // The exception's Types array holds null for types that failed to load; the
                // remaining types are still scanned.
                types = ex.Types.Where(t => t != null).ToArray()!;
            }

            var result = new List<TypeCatalogBase>();
            foreach (var type in types)
            {
                if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters || !type.IsSubclassOf(typeof(TypeCatalogBase)))
                    continue;
                // A parameterless constructor of any visibility is required, matching
                // CreateInstance(type, true), which may call a non-public one. An exception thrown
                // by a catalog constructor propagates out of the scan.
                if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    continue;
                result.Add((TypeCatalogBase)Activator.CreateInstance(type, true));
            }

            return result;
        }
    }

    /// <summary>
    /// Создание экземпляров через сервис фабрик.
    /// </summary>
    public static class FactoryServiceHelpers
    {
        /// <summary>
        /// Создает экземпляр первой фабрики контракта <typeparamref name="T"/> с указанными аргументами конструктора.
        /// Если фабрик контракта нет, возвращает <see langword="default"/>.
        /// </summary>
        public static T CreateInstance<T>(IFactoryService factoryService, params object?[] arguments)
        {
            if (factoryService == null) throw new ArgumentNullException(nameof(factoryService));
            // The first factory comes from the lowest Aspect; with no factory, a reference type T
            // yields null and a value type yields its zero value.
            var factory = factoryService.LookUpFactories(typeof(T)).FirstOrDefault();
            if (factory == null)
                return default!;
            return (T)factory.CreateInstance(arguments);
        }
    }
}
