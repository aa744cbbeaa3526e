/*
 * Defines named policies that compare equal by concrete type and name, two shared instances (Empty
 * and Hidden) taken from storage, and builders that merge several policies into one. When
 * combining several policies, both Build overloads drop nulls, Empty and duplicates while keeping
 * order. They return CompositeGenericUserTaskPolicy1 when every kept policy implements
 * IPublishedGenericUserTaskFilterPolicy, or otherwise CompositeGenericUserTaskPolicy2, which also
 * keeps the published subset. Composites expose their members through Policies and read-only
 * views, while a plain policy exposes itself as its only member. The list overload also takes one
 * level of nested members and lets PolicyFilter instances exclude matches.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LorreNor.Shared;

    public abstract class GenericUserTaskPolicy : GenericPolicy, IEquatable<GenericUserTaskPolicy>
    {
        /// <summary>
        /// Computed once from the concrete type's full name and PolicyName, the two things Equals
        /// compares, so equal policies hash alike; two SystemPolicy("Hidden") instances match in
        /// both.
        /// </summary>
        private readonly int hash;

        internal GenericUserTaskPolicy(string name)
        {
            PolicyName = name;
            hash = (GetType().FullName + ":" + name).GetHashCode();
        }

        public static readonly GenericUserTaskPolicy Empty = GenericUserTaskStorage.Storage.GetOrAddPolicy<EmptyGenericUserTaskPolicy>(new EmptyGenericUserTaskPolicy());
        public static readonly GenericUserTaskPolicy Hidden = GenericUserTaskStorage.Storage.GetOrAddPolicy<SystemPolicy>(new SystemPolicy("Hidden"));

        /// <summary>
        /// object.Equals(left, right) returns true for two nulls and false for exactly one, and
        /// otherwise calls the virtual Equals, so comparing a policy with null does not throw.
        /// </summary>
        public static bool operator ==(GenericUserTaskPolicy left, GenericUserTaskPolicy right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(GenericUserTaskPolicy left, GenericUserTaskPolicy right)
        {
            return !Equals(left, right);
        }

        public string PolicyName { get; }

        #region Helpers

        #region Helpers:CreatePolicyExtended  -  Не используй содержимое этого, если не уверен, что без твоего использования списки Policies не будут содержать в себе дубликатов рекурсивно


        /// <summary>
        /// A null or empty array gives Empty, and a single element is returned as is (null becomes
        /// Empty), so no composite is built. Example: [A, null, A, B] with only A published gives
        /// members [A, B] and published [A], so CompositeGenericUserTaskPolicy2. If every element
        /// is null or Empty, both counts are 0 and an empty CompositeGenericUserTaskPolicy1
        /// results. Each composite gets a new Guid name, so two builds over the same input are
        /// never equal.
        /// </summary>
        internal static GenericUserTaskPolicy Build(GenericUserTaskPolicy[] policies)
        {
            if (policies == null || policies.Length == 0)
            {
                return Empty;
            }
            else if (policies.Length == 1)
            {
                return policies[0] ?? Empty;
            }
            else
            {
                var policiesList = new List<GenericUserTaskPolicy>();
                var publishedList = new List<GenericUserTaskPolicy>();

                for (var i = 0; i < policies.Length; i++)
                {
                    GenericUserTaskPolicy policy = policies[i];
                    if (policy == null || policy == Empty) continue;

                    // Contains uses Equals, so a policy with the same type and name as an earlier
                    // one counts as a duplicate and the first is kept.
                    if (policiesList.Contains(policy)) continue;
                    policiesList.Add(policy);
                    if (policy is IPublishedGenericUserTaskFilterPolicy) publishedList.Add(policy);
                }

                if (policiesList.Count == publishedList.Count)
                {
                    GenericUserTaskPolicy[] result = policiesList.ToArray();
                    return new CompositeGenericUserTaskPolicy1(Guid.NewGuid().ToString(), result);
                }
                else return new CompositeGenericUserTaskPolicy2(Guid.NewGuid().ToString(), policiesList.ToArray(), publishedList.ToArray());
            }
        }

        /// <summary>
        /// Unlike the array overload, any non-empty list gives a composite, even with one element.
        /// Each outer policy passes through CleanRecursion, then each of its direct members except
        /// itself and Empty; deeper members are not visited, so a composite input contributes both
        /// itself and its members. Example: a single plain unpublished P yields members [P] and
        /// published [], so CompositeGenericUserTaskPolicy2. The duplicate check runs before
        /// filtering, so a policy removed by a filter is checked again if it appears again.
        /// </summary>
        internal static GenericUserTaskPolicy Build(IList<GenericUserTaskPolicy> policies, params PolicyFilter[] arrayFilter)
        {
            if (policies == null) return Empty;

            int count = policies.Count;

            if (count == 0) return Empty;

            var cleanedPolicies = new List<GenericUserTaskPolicy>();
            var publishedPolicies = new List<GenericUserTaskPolicy>();

            for (var i = 0; i < count; i++)
            {
                GenericUserTaskPolicy policy = policies[i];
                if (policy == null || policy == Empty) continue;

                if (cleanedPolicies.Contains(policy)) continue;

                CleanRecursion(policy);

                //Ищем во вложенных политиках
                IList<GenericUserTaskPolicy> innerPolicies = policy.Policies;
                if (innerPolicies == null) continue;

                for (var j = 0; j < innerPolicies.Count; j++)
                {
                    GenericUserTaskPolicy innerPolicy = innerPolicies[j];
                    if (innerPolicy == null || innerPolicy == policy || innerPolicy == Empty) continue;

                    if (cleanedPolicies.Contains(innerPolicy)) continue;

                    CleanRecursion(innerPolicy);
                }
            }
            if (cleanedPolicies.Count == publishedPolicies.Count)
            {
                GenericUserTaskPolicy[] result = cleanedPolicies.ToArray();
                return new CompositeGenericUserTaskPolicy1(Guid.NewGuid().ToString(), result);
            }
            else return new CompositeGenericUserTaskPolicy2(Guid.NewGuid().ToString(), cleanedPolicies.ToArray(), publishedPolicies.ToArray());


            // Runs every non-null filter in order, and handle ends up as HandleIfFound of the last
            // filter that matched: with F1(true) and F2(false) both matching, the policy is kept.
            // A true result drops the policy; otherwise it is added, and it also goes to the
            // published list if it implements IPublishedGenericUserTaskFilterPolicy. CheckPolicy
            // records each match on the filter, so callers can read filter.Policy after Build.
            void CleanRecursion(GenericUserTaskPolicy genericUserTaskPolicy)
            {
                bool handle = false;

                for (var filterIndex = 0; filterIndex < arrayFilter.Length; filterIndex++)
                {
                    PolicyFilter filter = arrayFilter[filterIndex];
                    if (filter == null) continue;
                    if (filter.CheckPolicy(genericUserTaskPolicy)) handle = filter.HandleIfFound;
                }

                if (handle) return;

                cleanedPolicies.Add(genericUserTaskPolicy);
                if (genericUserTaskPolicy is IPublishedGenericUserTaskFilterPolicy) publishedPolicies.Add(genericUserTaskPolicy);
            }
        }


        #endregion

        #region Helper classes

        /// <summary>
        /// Used when every member is published, so the published view is the same collection as the
        /// full view.
        /// </summary>
        internal sealed class CompositeGenericUserTaskPolicy1 : GenericUserTaskPolicy
        {
            private readonly GenericUserTaskPolicy[] policies;

            private readonly ReadOnlyCollection<GenericUserTaskPolicy> readOnlyPolicies;

            public CompositeGenericUserTaskPolicy1(string name, GenericUserTaskPolicy[] policies)
                : base(name)
            {
                this.policies = policies;
                readOnlyPolicies = new ReadOnlyCollection<GenericUserTaskPolicy>(policies);
            }

            /// <summary>
            /// Returns the backing array itself, which the list Build overload reads to reach a
            /// composite's members.
            /// </summary>
            internal override IList<GenericUserTaskPolicy> Policies => policies;

            internal override ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPolicies => readOnlyPolicies;

            internal override ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPublishedPolicies => readOnlyPolicies;
        }

        /// <summary>
        /// Used when some members are not published; the published subset is kept as its own view.
        /// </summary>
        internal sealed class CompositeGenericUserTaskPolicy2 : GenericUserTaskPolicy
        {
            private readonly GenericUserTaskPolicy[] policies;

            private readonly ReadOnlyCollection<GenericUserTaskPolicy> readOnlyPolicies;
            private readonly ReadOnlyCollection<GenericUserTaskPolicy> readOnlyPublishedPolicies;

            public CompositeGenericUserTaskPolicy2(string name, GenericUserTaskPolicy[] policies, GenericUserTaskPolicy[] publishedPolicies)
                : base(name)
            {
                this.policies = policies;
                readOnlyPolicies = new ReadOnlyCollection<GenericUserTaskPolicy>(policies);
                readOnlyPublishedPolicies = new ReadOnlyCollection<GenericUserTaskPolicy>(publishedPolicies);
            }

            internal override IList<GenericUserTaskPolicy> Policies => policies;

            internal override ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPolicies => readOnlyPolicies;

            internal override ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPublishedPolicies => readOnlyPublishedPolicies;
        }

        /// <summary>
        /// Its member lists are empty rather than holding itself, so flattening in Build adds
        /// nothing from it; it is named "Empty" and equals only other instances of this type.
        /// </summary>
        internal sealed class EmptyGenericUserTaskPolicy : GenericUserTaskPolicy
        {
            public EmptyGenericUserTaskPolicy() : base(nameof(Empty)) { }

            private readonly ReadOnlyCollection<GenericUserTaskPolicy> readOnlyPolicies = new ReadOnlyCollection<GenericUserTaskPolicy>(ArrayHelpers<GenericUserTaskPolicy>.Empty);

            internal override IList<GenericUserTaskPolicy> Policies => ArrayHelpers<GenericUserTaskPolicy>.Empty;

            internal override ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPolicies => readOnlyPolicies;

            internal override ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPublishedPolicies => readOnlyPolicies;
        }

        private sealed class SystemPolicy : GenericUserTaskPolicy
        {
            public SystemPolicy(string name) : base(name)
            {
            }
        }

        #endregion

        #region Filters

        /// <summary>
        /// Wraps a predicate; in Build a match removes the policy when HandleIfFound is true.
        /// Policy holds the last policy that matched and keeps it until another match replaces it,
        /// so a reused filter can report a match from an earlier build.
        /// </summary>
        internal class PolicyFilter
        {
            private readonly Func<GenericUserTaskPolicy, bool> filter;

            public PolicyFilter(Func<GenericUserTaskPolicy, bool> filter, bool handleIfFound = true)
            {
                this.filter = filter;
                HandleIfFound = handleIfFound;
            }

            public GenericUserTaskPolicy Policy { get; private set; }

            public bool HandleIfFound { get; }

            public virtual bool CheckPolicy(GenericUserTaskPolicy policy)
            {
                if (filter(policy))
                {
                    Policy = policy;
                    return true;
                }

                return false;
            }
        }

        internal class PolicyFilter<TPolicy> : PolicyFilter
            where TPolicy : GenericUserTaskPolicy
        {
            /// <summary>
            /// Matches TPolicy and its subclasses; Policy returns the recorded match typed as
            /// TPolicy, or null if there is none.
            /// </summary>
            public PolicyFilter(bool handleIfFound = true) : base(p => p is TPolicy, handleIfFound) { }

            public new TPolicy Policy => base.Policy as TPolicy;
        }


        #endregion


        /// <summary>
        /// A plain policy acts as a one-member list of itself. Each read allocates a new array, and
        /// the published view holds the policy only if it implements
        /// IPublishedGenericUserTaskFilterPolicy.
        /// </summary>
        internal virtual IList<GenericUserTaskPolicy> Policies => new GenericUserTaskPolicy[] { this };

        internal virtual ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPolicies => new ReadOnlyCollection<GenericUserTaskPolicy>(new GenericUserTaskPolicy[] { this });

        internal virtual ReadOnlyCollection<GenericUserTaskPolicy> ReadOnlyPublishedPolicies => new ReadOnlyCollection<GenericUserTaskPolicy>(this is IPublishedGenericUserTaskFilterPolicy ? new GenericUserTaskPolicy[] { this } : ArrayHelpers<GenericUserTaskPolicy>.Empty);

        #endregion

        /// <summary>
        /// Equality needs the same runtime type (a subclass does not count) and names equal by
        /// ordinal, case-sensitive comparison, so composites differ by their Guid names.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return string.Equals(PolicyName, ((GenericUserTaskPolicy)obj).PolicyName);
        }

        public override int GetHashCode()
        {
            return hash;
        }

        public bool Equals(GenericUserTaskPolicy other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return GetType() == other.GetType() && string.Equals(PolicyName, other.PolicyName);
        }
    }
}
