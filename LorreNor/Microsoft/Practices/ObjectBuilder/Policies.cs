using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Marker of a policy the strategies read while building.
    /// </summary>
    public interface IBuilderPolicy
    {
    }

    /// <summary>
    /// Policies keyed by policy interface, built type and id, with a default per policy interface.
    /// </summary>
    public class PolicyList
    {
        private readonly Dictionary<PolicyKey, IBuilderPolicy> policies = new Dictionary<PolicyKey, IBuilderPolicy>();
        private readonly object syncRoot = new object();

        public PolicyList(params PolicyList[] policiesToCopy)
        {
            if (policiesToCopy != null)
                foreach (PolicyList list in policiesToCopy)
                    AddPolicies(list);
        }

        public int Count
        {
            get { lock (syncRoot) return policies.Count; }
        }

        public void AddPolicies(PolicyList policiesToCopy)
        {
            if (policiesToCopy == null)
                return;
            lock (policiesToCopy.syncRoot)
            lock (syncRoot)
                foreach (KeyValuePair<PolicyKey, IBuilderPolicy> pair in policiesToCopy.policies)
                    policies[pair.Key] = pair.Value;
        }

        public void Set<TPolicyInterface>(TPolicyInterface policy, Type typePolicyAppliesTo, string idPolicyAppliesTo)
            where TPolicyInterface : IBuilderPolicy
        {
            Set(typeof(TPolicyInterface), policy, typePolicyAppliesTo, idPolicyAppliesTo);
        }

        public void Set(Type policyInterface, IBuilderPolicy policy, Type typePolicyAppliesTo, string idPolicyAppliesTo)
        {
            lock (syncRoot)
                policies[new PolicyKey(policyInterface, typePolicyAppliesTo, idPolicyAppliesTo)] = policy;
        }

        public void SetDefault<TPolicyInterface>(TPolicyInterface policy)
            where TPolicyInterface : IBuilderPolicy
        {
            Set(typeof(TPolicyInterface), policy, null, null);
        }

        public void Clear<TPolicyInterface>(Type typePolicyAppliesTo, string idPolicyAppliesTo)
            where TPolicyInterface : IBuilderPolicy
        {
            lock (syncRoot)
                policies.Remove(new PolicyKey(typeof(TPolicyInterface), typePolicyAppliesTo, idPolicyAppliesTo));
        }

        /// <summary>
        /// The policy set for the type and id, else the one set for the type with any id, else the
        /// default; null when none is set.
        /// </summary>
        public TPolicyInterface Get<TPolicyInterface>(Type typePolicyAppliesTo, string idPolicyAppliesTo)
            where TPolicyInterface : IBuilderPolicy
        {
            return (TPolicyInterface)Get(typeof(TPolicyInterface), typePolicyAppliesTo, idPolicyAppliesTo);
        }

        public IBuilderPolicy Get(Type policyInterface, Type typePolicyAppliesTo, string idPolicyAppliesTo)
        {
            IBuilderPolicy policy;
            lock (syncRoot)
            {
                if (policies.TryGetValue(new PolicyKey(policyInterface, typePolicyAppliesTo, idPolicyAppliesTo), out policy))
                    return policy;
                if (idPolicyAppliesTo != null &&
                    policies.TryGetValue(new PolicyKey(policyInterface, typePolicyAppliesTo, null), out policy))
                    return policy;
                if (policies.TryGetValue(new PolicyKey(policyInterface, null, null), out policy))
                    return policy;
            }
            return null;
        }

        private struct PolicyKey : IEquatable<PolicyKey>
        {
            private readonly Type policyType;
            private readonly Type typeToBuild;
            private readonly string id;

            public PolicyKey(Type policyType, Type typeToBuild, string id)
            {
                this.policyType = policyType;
                this.typeToBuild = typeToBuild;
                this.id = id;
            }

            public bool Equals(PolicyKey other)
            {
                return policyType == other.policyType && typeToBuild == other.typeToBuild && string.Equals(id, other.id, StringComparison.Ordinal);
            }

            public override bool Equals(object obj)
            {
                return obj is PolicyKey && Equals((PolicyKey)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    int hash = policyType == null ? 0 : policyType.GetHashCode();
                    hash = (hash * 397) ^ (typeToBuild == null ? 0 : typeToBuild.GetHashCode());
                    return (hash * 397) ^ (id == null ? 0 : id.GetHashCode());
                }
            }
        }
    }

    /// <summary>
    /// Whether a built object is kept in the locator and the lifetime container, so the next build
    /// of the same type and id returns it.
    /// </summary>
    public interface ISingletonPolicy : IBuilderPolicy
    {
        bool IsSingleton { get; }
    }

    public class SingletonPolicy : ISingletonPolicy
    {
        private readonly bool isSingleton;

        public SingletonPolicy(bool isSingleton)
        {
            this.isSingleton = isSingleton;
        }

        public bool IsSingleton
        {
            get { return isSingleton; }
        }
    }

    /// <summary>
    /// Resolves a constructor or method parameter that carries no attribute. The composite UI
    /// layer sets it so that such parameters are filled from the work item's registry.
    /// </summary>
    public interface IDependencyResolverPolicy : IBuilderPolicy
    {
        bool TryResolve(IBuilderContext context, Type dependencyType, string name, out object value);
    }
}
