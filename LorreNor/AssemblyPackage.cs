using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using LorreNor.Factory;
using LorreNor.Hosting;

namespace LorreNor
{
    /// <summary>
    /// Фасад для работы со сборками.
    /// </summary>
    public static class AssemblyPackage
    {
        /// <summary>
        /// This cache is not synchronized. Concurrent first calls may each create a provider, and
        /// the last one written wins. A null result is not cached, so creation is retried on the
        /// next call.
        /// </summary>
        private static IAssemblyPackageProvider providerInstance;

        private static IAssemblyPackageProvider GetProvider()
        {
            if (providerInstance != null)
                return providerInstance;
            // Resolved from FactoryService.Default on first use. If the factory yields null, every
            // facade method throws InvalidOperationException.
            return providerInstance = FactoryServiceHelpers.CreateInstance<IAssemblyPackageProvider>(FactoryService.Default);
        }

        /// <summary>
        /// Метод для подгрузки сборки.
        /// </summary>
        /// <param name="assemblyString">строка со спецификацей сборки.</param>
        /// <param name="throwOnError">Генерировать ошибку.</param>
        /// <returns></returns>
        public static Assembly Load(string assemblyString, bool throwOnError = true)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.Load(assemblyString, throwOnError);
        }

        /// <summary>
        /// Метод для подгрузки сборки.
        /// </summary>
        /// <param name="assemblyRef"> ссылка на имя сборки.</param>
        /// <param name="throwOnError">Генерировать ошибку.</param>
        /// <returns></returns>
        public static Assembly Load(AssemblyName assemblyRef, bool throwOnError = true)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.Load(assemblyRef, throwOnError);
        }

        /// <summary>
        /// Метод для подгрузки сборки.
        /// </summary>
        /// <param name="assemblyId">id сборки.</param>
        /// <param name="throwOnError">Генерировать ошибку.</param>
        /// <returns></returns>
        internal static Assembly Load(short assemblyId, bool throwOnError = true)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.Load(assemblyId, throwOnError);
        }

        /// <summary>
        /// Метод для подгрузки сборки для возможности Roflect.
        /// </summary>
        /// <param name="assemblyString">строка со спецификацей сборки.</param>
        /// <param name="throwOnError">Генерировать ошибку.</param>
        /// <returns></returns>
        public static Assembly ReflectionOnlyLoad(string assemblyString, bool throwOnError = true)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.ReflectionOnlyLoad(assemblyString, throwOnError);
        }

        /// <summary>
        /// Метод для подгрузки сборки для возможности Roflect.
        /// </summary>
        /// <param name="assemblyRef"> ссылка на имя сборки.</param>
        /// <param name="throwOnError">Генерировать ошибку.</param>
        /// <returns></returns>
        public static Assembly ReflectionOnlyLoad(AssemblyName assemblyRef, bool throwOnError = true)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.ReflectionOnlyLoad(assemblyRef, throwOnError);
        }

        /// <summary>
        /// Метод для подгрузки сборки для возможности Roflect.
        /// </summary>
        /// <param name="assemblyId">id сборки.</param>
        /// <param name="throwOnError">Генерировать ошибку.</param>
        /// <returns></returns>
        internal static Assembly ReflectionOnlyLoad(short assemblyId, bool throwOnError = true)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.ReflectionOnlyLoad(assemblyId, throwOnError);
        }

        /// <summary>
        /// Получение типа по полному имени, по уполномочанию регистронезависим, FullNameReader / ReflectionOnly -  зависим.
        /// </summary>
        /// <param name="typeName">Полный имя типа с информацией о сборке.</param>
        /// <param name="throwOnError">Определяет поведение, если тип не найден.</param>
        /// <param name="ignoreCase">Определяет чувствительность к регистру.</param>
        /// <returns></returns> 
        public static Type GetType(string typeName, bool throwOnError = false, bool ignoreCase = false)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.GetType(typeName, throwOnError, ignoreCase);
        }

        /// <summary>
        /// Получение типа по имени типа и сборки, по уполномочанию регистронезависим, FullNameReader / ReflectionOnly -  зависим.
        /// </summary>
        /// <param name="shortTypeName">Короткое имя типа без информации о сборке</param>
        /// <param name="assemblyString">Полное имя сборки.</param>
        /// <param name="throwOnError">Определяет поведение, если тип не найден.</param>
        /// <param name="ignoreCase">Определяет чувствительность к регистру.</param>
        /// <returns></returns>
        public static Type GetType(string shortTypeName, string assemblyString, bool throwOnError = false, bool ignoreCase = false)
        {
            IAssemblyPackageProvider provider = GetProvider();
            if (provider == null)
                throw new InvalidOperationException("Каталог сборок не инициализирован.");

            return provider.GetType(shortTypeName, assemblyString, throwOnError, ignoreCase);
        }
    }
}
