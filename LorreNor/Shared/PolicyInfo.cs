/*
 * Immutable record of one policy: the contract type it is registered under, its key and the policy
 * instance. The contract and key must not be null, while the policy may be.
 */
using System;

namespace LorreNor.Shared
{
    public class PolicyInfo
    {
        public PolicyInfo(Type contract, Object policyKey, IPolicy policy)
        {
            if (contract == null) throw new ArgumentNullException("contract");
            if (policyKey == null) throw new ArgumentNullException("policyKey");

            this.Contract = contract;
            this.Key = policyKey;
            this.Policy = policy;
        }

        public Type Contract
        {
            get;
            private set;
        }

        public Object Key
        {
            get; 
            private set;
        }

        public IPolicy Policy
        {
            get;
            private set;
        }
    }
}
