/*
 * Registers user-interface tasks and folders into a folder tree tied to a lifetime context. The
 * public CreateFolder and RegisterTask overloads fill in defaults (order 0, an empty policy array,
 * the default regular-task node mode) and forward to one full overload. That overload validates
 * its arguments and refuses to work once the service is disposed. It then builds a catalog
 * address, folds the policies into one policy plus an availability status, and attaches the new
 * node to the parent folder. The internal variants take an explicit address or domain and return
 * the attached node. Known nodes are taken from the context on construction and handed back on
 * Dispose.
 */
using System;
using LorreNor.Catalog;
using LorreNor.Shared;
using System.Threading;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Предоставляет возможность регистрации задач пользовательского интерфейса и создания папок.
    /// </summary>
    public class GenericUserTaskRegistrationService : IDisposable
    {
        /// <summary>
        /// Каталог, к которому привязана папка, в которую будет осуществляться регистрация задач.
        /// </summary>
        internal string CatalogName => lifetimeContext.CatalogName;

        /// <summary>
        /// Domain part of every task address built by this service; like CatalogName, it is read
        /// from the lifetime context on each access.
        /// </summary>
        internal string DomainName => lifetimeContext.DomainName;

        /// <summary>
        /// Группа адресов в рамках каталога <see cref="CatalogName"/>.
        /// </summary>
        protected const string TaskAddressGroup = "UiUnitTasks";

        /// <summary>
        /// Supplies the catalog and domain names and the known nodes, and is passed to every task
        /// this service creates.
        /// </summary>
        private readonly GenericUserTaskNodesLifetimeContext lifetimeContext;
        /// <summary>
        /// Zero while the service is usable. Dispose increments it, and each creating method reads
        /// it atomically with CompareExchange(ref, 0, 0) and throws ObjectDisposedException once it
        /// is nonzero.
        /// </summary>
        private int disposing;
        /// <summary>
        /// Collection obtained from the context at construction and returned to it by Dispose; the
        /// same reference is exposed through KnownNodes.
        /// </summary>
        private readonly System.Collections.Generic.IReadOnlyCollection<GenericUserTaskNode> knownNodes;

        /// <summary>Конструктор.</summary>
        internal GenericUserTaskRegistrationService(GenericUserTaskNodesLifetimeContext lifetimeContext)
        {
            // The null check must come before GetKnownNodes, which is called on the same context.
            this.lifetimeContext = lifetimeContext ?? throw new ArgumentNullException(nameof(lifetimeContext));
            this.knownNodes = lifetimeContext.GetKnownNodes();
        }

        internal System.Collections.Generic.IReadOnlyCollection<GenericUserTaskNode> KnownNodes => knownNodes;

        /// <summary>
        /// Создает папку <paramref name="name"/> в папке <paramref name="parentFolder"/>.
        /// Если папка уже существует, то возвращается ранее созданная папка.
        /// </summary>
        /// <remarks>
        /// Рекомендуется (но не обязательно) в качестве имени папки использовать информацию, взятую
        /// из имени в Prime, для связывания создаваемого интерфейсного узла с узлом из Prime.
        /// Синтаксис имени в Prime содержит префикс с описанием типа узла и основное имя.
        /// В качестве имени папки рекомендуется использовать основное имя без префикса.
        /// </remarks>
        public GenericUserTaskFolder CreateFolder(
            GenericUserTaskFolder parentFolder, string name, string displayName, string description)
        {
            // Shortest form: order 0 and no policies.
            return CreateFolder(parentFolder, name, displayName, description, order: 0, policies: ArrayHelpers<GenericUserTaskPolicy>.Empty);
        }

        /// <inheritdoc cref="CreateFolder(GenericUserTaskFolder, string, string, string)" />
        public GenericUserTaskFolder CreateFolder(
            GenericUserTaskFolder parentFolder, string name, string displayName, string description, int order)
        {
            return CreateFolder(parentFolder, name, displayName, description, order, ArrayHelpers<GenericUserTaskPolicy>.Empty);
        }

        /// <inheritdoc cref="CreateFolder(GenericUserTaskFolder, string, string, string)" />
        public GenericUserTaskFolder CreateFolder(
            GenericUserTaskFolder parentFolder, string name, string displayName, string description,
            params GenericUserTaskPolicy[] policies)
        {
            return CreateFolder(parentFolder, name, displayName, description, 0, policies);
        }

        /// <inheritdoc cref="CreateFolder(GenericUserTaskFolder, string, string, string)" />
        public GenericUserTaskFolder CreateFolder(
            GenericUserTaskFolder parentFolder, string name, string displayName, string description, int order,
            params GenericUserTaskPolicy[] policies)
        {
            // The parent must be a GenericUserTaskFolderInternal, because the child is attached
            // through its TryAddChildFolder; any other GenericUserTaskFolder implementation is
            // rejected with ArgumentException.
            if (parentFolder == null) throw new ArgumentNullException(nameof(parentFolder));
            var parentFolderLocal = parentFolder as GenericUserTaskFolderInternal;
            if (parentFolderLocal == null)
                throw new ArgumentException("Переданный объект не удовлетворяет требованиям", nameof(parentFolder));
            // A name that is non-null but only whitespace also raises ArgumentNullException here,
            // unlike RegisterTask, which raises ArgumentException.
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("Отображаемое имя должно быть не пустой строкой.", nameof(displayName));

            // The disposed check runs after the argument checks, so a bad argument is reported
            // first even on a disposed service.
            if (Interlocked.CompareExchange(ref this.disposing, 0, 0) != 0) throw new ObjectDisposedException(nameof(GenericUserTaskRegistrationService));

            // The folder address is the parent's address with "/" plus name appended to its Item
            // part. For example, a parent Item of "Tools" and a name of "Export" give
            // "Tools/Export", while the other address parts are kept from the parent.
            var newFolderAddress = CatalogAddress.Parse(parentFolder.Address, false);
            newFolderAddress.Item = newFolderAddress.Item + "/" + name;

            // The filter's predicate selects only GenericUserTaskPolicy.Hidden, and Build is given
            // the filter while it combines the array into one policy.
            var visibleFilter = new GenericUserTaskPolicy.PolicyFilter(
                p => p == GenericUserTaskPolicy.Hidden, true);
            var policy = GenericUserTaskPolicy.Build(
                policies, arrayFilter: visibleFilter);
            // If the filter holds a policy after Build, the folder starts Disabled; otherwise it
            // starts Available.
            var status = visibleFilter.Policy == null ? GenericUserTaskAvailabilityStatus.Available : GenericUserTaskAvailabilityStatus.Disabled;

            var folder = new GenericUserTaskFolderInternal(parentFolderLocal, displayName, description, order, status, policy, newFolderAddress.ToString());
            // The folder returned is the one the parent reports through result, which need not be
            // the object just built; the summary says an existing folder is returned when one is
            // already there.
            parentFolderLocal.TryAddChildFolder(folder, out var result);
            return result;
        }

        /// <summary>
        /// Same steps as the full CreateFolder, but the caller supplies the complete child address.
        /// There is therefore no name check and no address derivation, and the internal folder type
        /// is returned.
        /// </summary>
        internal GenericUserTaskFolderInternal CreateChildFolder(
            GenericUserTaskFolder parentFolder, string displayName, string description, int order,
            GenericUserTaskPolicy[] policies, CatalogAddress childAddress
            )
        {
            if (parentFolder == null) throw new ArgumentNullException(nameof(parentFolder));
            if (childAddress == null) throw new ArgumentNullException(nameof(childAddress));
            var parentFolderLocal = parentFolder as GenericUserTaskFolderInternal;
            if (parentFolderLocal == null)
                throw new ArgumentException("Переданный объект не удовлетворяет требованиям", nameof(parentFolder));
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("Отображаемое имя должно быть не пустой строкой.", nameof(displayName));

            if (Interlocked.CompareExchange(ref this.disposing, 0, 0) != 0) throw new ObjectDisposedException(nameof(GenericUserTaskRegistrationService));

            var visibleFilter = new GenericUserTaskPolicy.PolicyFilter(
                p => p == GenericUserTaskPolicy.Hidden, true);
            var policy = GenericUserTaskPolicy.Build(
                policies, arrayFilter: visibleFilter);
            var status = visibleFilter.Policy == null ? GenericUserTaskAvailabilityStatus.Available : GenericUserTaskAvailabilityStatus.Disabled;

            var folder = new GenericUserTaskFolderInternal(parentFolderLocal, displayName, description, order, status, policy, childAddress.ToString());
            parentFolderLocal.TryAddChildFolder(folder, out var result);
            return result;
        }

        public void Dispose()
        {
            // The known nodes are handed back before the flag is raised.
            this.lifetimeContext.FreeKnownNodes(this.knownNodes);
            // Any nonzero value counts as disposed, so an increment is enough.
            Interlocked.Increment(ref this.disposing);
        }

        /// <summary>
        /// Регистрачия задачи интерфейсного пользователя типа <see cref="GenericUserTaskDelegate"/>.
        /// </summary>
        public void RegisterTask(
            GenericUserTaskFolder parentFolder, GenericUserTaskDelegate taskHandler, string name, string displayName, string authorizationContext, string description)
        {
            // Defaults are order 0 and no policies.
            RegisterTask(parentFolder, taskHandler, name, displayName, authorizationContext, description, 0, ArrayHelpers<GenericUserTaskPolicy>.Empty);
        }

        /// <inheritdoc cref="RegisterTask(GenericUserTaskFolder,GenericUserTaskDelegate,string,string,string,string)" />
        public void RegisterTask(
            GenericUserTaskFolder parentFolder, GenericUserTaskDelegate taskHandler, string name, string displayName, string authorizationContext, string description, int order)
        {
            RegisterTask(parentFolder, taskHandler, name, displayName, authorizationContext, description, order, ArrayHelpers<GenericUserTaskPolicy>.Empty);
        }

        /// <inheritdoc cref="RegisterTask(GenericUserTaskFolder,GenericUserTaskDelegate,string,string,string,string)" />
        public void RegisterTask(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate taskHandler, string name, string displayName, string authorizationContext, string description, params GenericUserTaskPolicy[] policies)
        {
            RegisterTask(parentFolder, taskHandler, name, displayName, authorizationContext, description, 0, policies);
        }

        /// <inheritdoc cref="RegisterTask(GenericUserTaskFolder,GenericUserTaskDelegate,string,string,string,string)" />
        public void RegisterTask(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate taskHandler, string name, string displayName, string authorizationContext, string description, int order, params GenericUserTaskPolicy[] policies)
        {
            // This overload supplies GenericUserTaskNodeMode.RegularTask.Default as the node mode.
            RegisterTask(parentFolder, taskHandler, name, displayName, authorizationContext, description, order, GenericUserTaskNodeMode.RegularTask.Default, policies);
        }
        public void RegisterTask(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate taskHandler, string name, string displayName, string authorizationContext, string description, int order, 
            GenericUserTaskNodeMode nodeMode,
            params GenericUserTaskPolicy[] policies)
        {
            if (parentFolder == null) throw new ArgumentNullException(nameof(parentFolder));
            var parentFolderLocal = parentFolder as GenericUserTaskFolderInternal;
            if (parentFolderLocal == null)
                throw new ArgumentException("Переданный объект не удовлетворяет требованиям", nameof(parentFolder));
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("Отображаемое имя должно быть не пустой строкой.", nameof(displayName));
            // The handler must be a static method: a delegate with a target, or one bound to an
            // instance method, is rejected, and the message names the method and its declaring
            // type.
            if (taskHandler.Target != null || !taskHandler.Method.IsStatic)
                throw new ArgumentException(string.Format("Метод {0} типа {1} не является статическим", taskHandler.Method, taskHandler.Method.DeclaringType), nameof(taskHandler));

            if (Interlocked.CompareExchange(ref this.disposing, 0, 0) != 0) throw new ObjectDisposedException(nameof(GenericUserTaskRegistrationService));

            // A task address uses the LogicalCatalog schema, this service's catalog and domain,
            // the "UiUnitTasks" group and the bare name, so it does not depend on the parent
            // folder. Two tasks with the same name in different folders therefore get equal
            // addresses.
            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, CatalogName, DomainName, TaskAddressGroup, name);

            var visibleFilter = new GenericUserTaskPolicy.PolicyFilter(
                p => p == GenericUserTaskPolicy.Hidden, true);
            var policy = GenericUserTaskPolicy.Build(
                policies, arrayFilter: visibleFilter);
            // As with folders, a policy left in the Hidden filter after Build makes the task start
            // Disabled.
            var status = visibleFilter.Policy == null ? GenericUserTaskAvailabilityStatus.Available : GenericUserTaskAvailabilityStatus.Disabled;

            var task = GenericUserTaskNodeInternal.Create(this.lifetimeContext, parentFolderLocal, displayName, description, order, policy, nodeMode, address, authorizationContext,
                status, taskHandler);
            // The attached node reported by TryAddChildTask is discarded, so public callers get
            // nothing back.
            parentFolderLocal.TryAddChildTask(task, out _);
        }

        /// <summary>
        /// Same checks and address as the public full RegisterTask. The extra domainName is passed
        /// to GenericUserTaskNodeInternal.Create, while the address still uses the service's
        /// DomainName. The node reported by the parent is returned.
        /// </summary>
        internal GenericUserTaskNodeInternal RegisterTaskInternal(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate taskHandler, string name, string displayName, string authorizationContext, string description, int order,
            GenericUserTaskNodeMode nodeMode, string domainName,
            params GenericUserTaskPolicy[] policies)
        {
            if (parentFolder == null) throw new ArgumentNullException(nameof(parentFolder));
            var parentFolderLocal = parentFolder as GenericUserTaskFolderInternal;
            if (parentFolderLocal == null)
                throw new ArgumentException("Переданный объект не удовлетворяет требованиям", nameof(parentFolder));
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("Отображаемое имя должно быть не пустой строкой.", nameof(displayName));
            if (taskHandler.Target != null || !taskHandler.Method.IsStatic)
                throw new ArgumentException(string.Format("Метод {0} типа {1} не является статическим", taskHandler.Method, taskHandler.Method.DeclaringType), nameof(taskHandler));

            if (Interlocked.CompareExchange(ref this.disposing, 0, 0) != 0) throw new ObjectDisposedException(nameof(GenericUserTaskRegistrationService));

            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, CatalogName, DomainName, TaskAddressGroup, name);

            var visibleFilter = new GenericUserTaskPolicy.PolicyFilter(
                p => p == GenericUserTaskPolicy.Hidden, true);
            var policy = GenericUserTaskPolicy.Build(
                policies, arrayFilter: visibleFilter);
            var status = visibleFilter.Policy == null ? GenericUserTaskAvailabilityStatus.Available : GenericUserTaskAvailabilityStatus.Disabled;

            var task = GenericUserTaskNodeInternal.Create(this.lifetimeContext, parentFolderLocal, displayName, description, order, policy, nodeMode, address, domainName, authorizationContext,
                status, taskHandler);
            parentFolderLocal.TryAddChildTask(task, out var result);
            return result;
        }

        /// <summary>
        /// Регистрачия задачи интерфейсного пользователя типа <see cref="GenericUserTaskDelegate{TCallContext}"/>.
        /// </summary>
        public void RegisterTask<TCallContext>(
            GenericUserTaskFolder parentFolder, GenericUserTaskDelegate<TCallContext> task, string name, string displayName, string authorizationContext, string description)
             where TCallContext : class
        {
            // The typed-context overloads form the same default chain as the untyped ones, ending
            // in the overload that takes a node mode.
            RegisterTask(parentFolder, task, name, displayName, authorizationContext, description, 0, ArrayHelpers<GenericUserTaskPolicy>.Empty);
        }

        /// <inheritdoc cref="RegisterTask{TCallContext}(GenericUserTaskFolder, GenericUserTaskDelegate{TCallContext}, string, string, string, string)" />
        public void RegisterTask<TCallContext>(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate<TCallContext> task, string name, string displayName, string authorizationContext, string description, int order)
            where TCallContext : class
        {
            RegisterTask(parentFolder, task, name, displayName, authorizationContext, description, order, ArrayHelpers<GenericUserTaskPolicy>.Empty);
        }

        /// <inheritdoc cref="RegisterTask{TCallContext}(GenericUserTaskFolder, GenericUserTaskDelegate{TCallContext}, string, string, string, string)" />
        public void RegisterTask<TCallContext>(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate<TCallContext> task, string name, string displayName, string authorizationContext, string description, params GenericUserTaskPolicy[] policies)
            where TCallContext : class
        {
            RegisterTask(parentFolder, task, name, displayName, authorizationContext, description, 0, policies);
        }

        /// <inheritdoc cref="RegisterTask{TCallContext}(GenericUserTaskFolder, GenericUserTaskDelegate{TCallContext}, string, string, string, string)" />
        public void RegisterTask<TCallContext>(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate<TCallContext> task, string name, string displayName, string authorizationContext, string description, int order, params GenericUserTaskPolicy[] policies)
            where TCallContext : class
        {
            RegisterTask(parentFolder, task, name, displayName, authorizationContext, description, order, GenericUserTaskNodeMode.RegularTask.Default, policies);
        }
        /// <summary>
        /// Full typed-context overload: same validation and address as the untyped one, plus the
        /// call signatures obtained for TCallContext.
        /// </summary>
        public void RegisterTask<TCallContext>(GenericUserTaskFolder parentFolder, GenericUserTaskDelegate<TCallContext> taskHandler, string name, string displayName, string authorizationContext, string description, int order, 
            GenericUserTaskNodeMode nodeMode,
            params GenericUserTaskPolicy[] policies)
            where TCallContext : class
        {
            if (parentFolder == null) throw new ArgumentNullException(nameof(parentFolder));
            var parentFolderLocal = parentFolder as GenericUserTaskFolderInternal;
            if (parentFolderLocal == null)
                throw new ArgumentException("Переданный объект не удовлетворяет требованиям", nameof(parentFolder));
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));
            if (string.IsNullOrWhiteSpace(displayName)) throw new ArgumentException("Отображаемое имя должно быть не пустой строкой.", nameof(displayName));
            // The static-method rule is the same as in the untyped overload; only the message is
            // built by concatenation.
            if (taskHandler.Target != null || !taskHandler.Method.IsStatic)
                throw new ArgumentException("Метод " + taskHandler.Method + " типа " + taskHandler.Method.DeclaringType + " не является статическим", nameof(taskHandler));

            if (Interlocked.CompareExchange(ref this.disposing, 0, 0) != 0) throw new ObjectDisposedException(nameof(GenericUserTaskRegistrationService));

            var address = new CatalogAddress(CatalogAddressSchemas.LogicalCatalog, CatalogName, DomainName, TaskAddressGroup, name);
            // Asks the factory engine, under GenericFactoryPolicy.Nothing, for the signatures of
            // TCallContext. These are stored on the task, and the userApiCache flag also feeds the
            // status.
            var signatures = GenericFactoryEngine.GetSignatures<TCallContext>(GenericFactoryPolicy.Nothing, out var userApiCache);

            var visibleFilter = new GenericUserTaskPolicy.PolicyFilter(
                p => p == GenericUserTaskPolicy.Hidden, true);
            var policy = GenericUserTaskPolicy.Build(
                policies, arrayFilter: visibleFilter);
            // The task is Available only when userApiCache is true and no Hidden policy was
            // captured. For example, userApiCache false with no policies gives Disabled.
            var status = userApiCache && visibleFilter.Policy == null ? GenericUserTaskAvailabilityStatus.Available : GenericUserTaskAvailabilityStatus.Disabled;

            var task = GenericUserTaskNodeInternal.Create(this.lifetimeContext, parentFolderLocal, displayName, description, order, policy, nodeMode, address, authorizationContext,
                status, taskHandler, signatures);
            parentFolderLocal.TryAddChildTask(task, out _);
        }
    }
}
