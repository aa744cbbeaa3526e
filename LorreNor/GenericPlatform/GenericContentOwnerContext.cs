/*
 * Bundles what an IGenericContentOwner setup needs: a service provider, the ContentControl's
 * context and one context per controller. Each constructor rejects null arguments and then fills
 * the same three read-only fields. The constructors differ only in how they get the controller
 * contexts: built from metadata, taken as ready-made contexts, or made fresh from bare names. The
 * framework reads the three values back through internal properties, so they are visible only
 * inside this assembly.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Контекст для <see cref="IGenericContentOwner"/>, содержащий информацию о настройке 
    /// контроллеров и их ContentControl'а
    /// </summary>
    public sealed class GenericContentOwnerContext
    {
        private readonly IServiceProvider serviceProvider;
        private readonly GenericContentControlContext contentControlContext;
        /// <summary>
        /// Order follows the input. In the metadata constructor, entries that are not
        /// GenericContentControllerMetadata are left out, so indexes here need not match the
        /// metadata array.
        /// </summary>
        private readonly GenericContentControllerContext[] controllerContexts;

        /// <summary>
        /// Создает новый контекст
        /// </summary>
        /// <param name="serviceProvider">Поставщик сервисов</param>
        /// <param name="contentControlContext">Контекст ContentControl'а</param>
        /// <param name="controllerMetadatas">Метаданные контроллеров</param>
        public GenericContentOwnerContext(IServiceProvider serviceProvider, GenericContentControlContext contentControlContext, params IGenericContentControllerMetadata[] controllerMetadatas)
        {
            // With params, a call with no trailing arguments yields an empty array rather than
            // null, so this check fires only when null is passed explicitly. An empty array gives
            // an owner with no controller contexts.
            if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
            if (contentControlContext == null) throw new ArgumentNullException("contentControlContext");
            if (controllerMetadatas == null) throw new ArgumentNullException("controllerMetadatas");

            this.serviceProvider = serviceProvider;
            this.contentControlContext = contentControlContext;
            // Only metadata whose runtime type is GenericContentControllerMetadata or derives from
            // it is kept, and any other IGenericContentControllerMetadata is silently dropped; for
            // example, three items of which one is a different implementation give an array of
            // two.
            controllerContexts = controllerMetadatas.Where(metadata => metadata is GenericContentControllerMetadata).
                Select(metadata =>
                    {
                        GenericContentControllerContext result;
                        Exception exception;
                        // When TryCreateContext fails, its exception is discarded and a context
                        // carrying only the metadata's name is used instead, so each kept metadata
                        // yields exactly one entry and a failing controller does not stop
                        // construction.
                        return metadata.TryCreateContext(out result, out exception) ? result : new GenericContentControllerContext(metadata.Name);
                    } ).ToArray();
        }


        /// <summary>
        /// Создает новый контекст
        /// </summary>
        /// <param name="serviceProvider">Поставщик сервисов</param>
        /// <param name="contentControlContext">Контекст ContentControl'а</param>
        /// <param name="controllerContexts">Контексты контроллеров</param>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public GenericContentOwnerContext(IServiceProvider serviceProvider, GenericContentControlContext contentControlContext, params GenericContentControllerContext[] controllerContexts)
        {
            if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
            if (contentControlContext == null) throw new ArgumentNullException("contentControlContext");
            if (controllerContexts == null) throw new ArgumentNullException("controllerContexts");

            this.serviceProvider = serviceProvider;
            this.contentControlContext = contentControlContext;
            // The caller's array is stored without copying, so later writes to its elements by the
            // caller show through ControllerContexts.
            this.controllerContexts = controllerContexts;
        }

        /// <summary>
        /// Создает новый контекст
        /// </summary>
        /// <param name="serviceProvider">Поставщик сервисов</param>
        /// <param name="contentControlContext">Контекст ContentControl'а</param>
        /// <param name="controllerNames">Имена контроллеров</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Данный метод устарел. Используйте конструктор с набором метаданных или контекстов.")]
        public GenericContentOwnerContext(IServiceProvider serviceProvider, GenericContentControlContext contentControlContext, params string[] controllerNames)
        {
            if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
            if (contentControlContext == null) throw new ArgumentNullException("contentControlContext");
            if (controllerNames == null) throw new ArgumentNullException("controllerNames");

            this.serviceProvider = serviceProvider;
            this.contentControlContext = contentControlContext;
            // Each name gets a new context with fresh NamedParameters, and repeated names give
            // separate, independent contexts.
            controllerContexts = controllerNames.Select(n => new GenericContentControllerContext(n)).ToArray();
        }

        /// <summary>
        /// Контекст ContentControl'а
        /// </summary>
        internal GenericContentControlContext ContentControlContext
        {
            get { return contentControlContext; }
        }

        /// <summary>
        /// Контексты контроллеров
        /// </summary>
        internal GenericContentControllerContext[] ControllerContexts
        {
            get { return controllerContexts; }
        }

        /// <summary>
        /// Поставщик сервисов
        /// </summary>
        internal IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }
    }
}
