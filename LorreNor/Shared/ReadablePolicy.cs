/*
 * Wraps a single value in a read-only policy and turns lifetime policies and key-value pairs into
 * that form. ReadablePolicy fixes its value at construction, and ReadablePolicyConvertes copies a
 * lifetime policy's current value into one. ReadablePolicyInfo registers such a value under the
 * IReadablePolicy contract.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.Shared
{
    [Serializable]
    [DebuggerDisplay("ReadablePolicy={value}")]
    public sealed class ReadablePolicy : IReadablePolicy
    {
        private Object value;

        public ReadablePolicy()
            : this(null)
        {
        }

        public ReadablePolicy(Object value)
        {
            this.SetValue(value);
        }

        private void SetValue(Object newValue)
        {
            this.value = newValue;
        }

        public Object GetValue()
        {
            return this.value;
        }

        public TValue GetValue<TValue>()
        {
            // A value of another type throws InvalidCastException, and a null value read as a
            // non-nullable value type throws NullReferenceException.
            return (TValue)this.GetValue();
        }
    }

    public static class ReadablePolicyConvertes
    {
        public static IReadablePolicy LifetimePolicyConverter(ILifetimePolicy inputPolicy)
        {
            // Takes the value at call time; later changes to the lifetime policy are not
            // reflected.
            return new ReadablePolicy(inputPolicy.GetValue());
        }
    }

    public sealed class ReadablePolicyInfo : PolicyInfo
    {
        public ReadablePolicyInfo(Object policyKey, Object policyValue)
            : base(typeof(IReadablePolicy), policyKey, new ReadablePolicy(policyValue))
        {
        }

        public KeyValuePair<Object, IReadablePolicy> ToPair()
        {
            return new KeyValuePair<Object, IReadablePolicy>(this.Key, (IReadablePolicy)this.Policy);
        }

        public static implicit operator KeyValuePair<Object, IReadablePolicy>(ReadablePolicyInfo policyInfo)
        {
            // A null info becomes a pair with a null key and a null policy.
            return policyInfo == null ? default(KeyValuePair<Object, IReadablePolicy>) : policyInfo.ToPair();
        }
    }
}
