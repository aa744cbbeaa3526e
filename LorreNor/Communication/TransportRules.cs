using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.Communication
{
    /// <summary>
    /// Определяет транспортный профиль (совокупность правил), согласно которому клиенту
    /// необходимо общаться с сервером.
    /// </summary>
    [Serializable]
    public sealed class TransportRules
    {
        private readonly IReadOnlyDictionary<Type, string> contractRules;
        private readonly IReadOnlyDictionary<string, string> assemblyRules;
        private readonly IReadOnlyDictionary<string, string> namespaceRules;
        
        /// <summary>
        /// Создает новый экземпляр <see cref="TransportRules"/> с указанием 
        /// наборов использования транспортных каналов.
        /// </summary>
        /// <param name="contractRules">Правила для использования транспортных каналов на уровне контрактов клиента.</param>
        /// <param name="assemblyRules">Правила для использования транспортных каналов на уровне сборок контрактов клиента.</param>
        /// <param name="namespaceRules">Правила для использования транспортных каналов клиента на уровне пространств имен
        /// контрактов клиента.</param>
        public TransportRules(
            Dictionary<Type,string> contractRules,
            Dictionary<string,string> assemblyRules,
            Dictionary<string, string> namespaceRules)
        {
            if (contractRules == null) throw new ArgumentNullException(nameof(contractRules));
            if (assemblyRules == null) throw new ArgumentNullException(nameof(assemblyRules));
            if (namespaceRules == null) throw new ArgumentNullException(nameof(namespaceRules));
            
            // Each dictionary is copied before being wrapped, so later changes to the caller's
            // dictionaries do not affect these rules. The copy uses the default comparer, so any
            // custom comparer on the input dictionaries, such as a case-insensitive one, is not
            // kept.
            this.contractRules = new ReadOnlyDictionary<Type, string>(new Dictionary<Type, string>(contractRules));
            this.assemblyRules = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>(assemblyRules));
            this.namespaceRules = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>(namespaceRules));
        }

        /// <summary>
        /// The private constructor exists only to build Empty. It produces three empty read-only
        /// maps rather than null ones.
        /// </summary>
        private TransportRules()
        {
            contractRules = new ReadOnlyDictionary<Type, string>(new Dictionary<Type, string>());
            assemblyRules = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            namespaceRules = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
        }

        /// <summary>
        /// Определяет пустой набор правил.
        /// </summary>
        public static readonly TransportRules Empty = new TransportRules();
        
        /// <summary>
        /// Получает список правил использования транспортных каналов на уровне контрактов.
        /// </summary>
        public IReadOnlyDictionary<Type, string> ContractRules
        {
            get { return contractRules; }
        }

        /// <summary>
        /// Получает список правил использования транспортных каналов на уровне сборок.
        /// </summary>
        public IReadOnlyDictionary<string, string> AssemblyRules
        {
            get { return assemblyRules; }
        }

        /// <summary>
        /// Получает список правил использования транспортных каналов на уровне пространств имен.
        /// </summary>
        public IReadOnlyDictionary<string, string> NamespaceRules
        {
            get { return namespaceRules; }
        }
    }
}
