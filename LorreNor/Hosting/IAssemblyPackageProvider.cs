/*
 * Declares loading of assemblies from assembly packages by name string, AssemblyName or a short
 * id, in normal or reflection-only form, and type lookup by full name or by short type name plus
 * assembly string; every call takes a throwOnError flag.
 */
using System;
using System.Reflection;

namespace LorreNor.Hosting
{
    /// <summary>
    /// Загрузка сборок и типов из пакетов сборок.
    /// </summary>
    internal interface IAssemblyPackageProvider
    {
        Assembly Load(string assemblyString, bool throwOnError);

        Assembly Load(AssemblyName assemblyRef, bool throwOnError);

        /// <summary>
        /// The id is a short, so ids range from -32768 to 32767.
        /// </summary>
        Assembly Load(short assemblyId, bool throwOnError);

        Type GetType(string typeName, bool throwOnError, bool ignoreCase);

        Type GetType(string shortTypeName, string assemblyString, bool throwOnError, bool ignoreCase);

        Assembly ReflectionOnlyLoad(string assemblyString, bool throwOnError);

        Assembly ReflectionOnlyLoad(AssemblyName assemblyRef, bool throwOnError);

        Assembly ReflectionOnlyLoad(short assemblyId, bool throwOnError);
    }
}
