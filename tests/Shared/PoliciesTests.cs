/*
 * Checks policy lookup along PolicyContainer parent chains, where a child's own value shadows the
 * parent's and removing it brings the inherited one back. It also covers the error for a missing
 * policy and ProviderCollection's default key and its refusal of duplicate keys.
 */
using System;
using System.Collections.Generic;
using LorreNor.Shared;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// Policy containers with a parent (the shell builds PolicyContainer chains for commands and work items)
    /// and the provider collection.
    /// </summary>
    public class PoliciesTests
    {
        [Fact]
        public void AChildContainerFallsBackToItsParentUntilItOverrides()
        {
            var parent = new PolicyContainer();
            parent.SetPolicy("Timeout", 30);
            var child = new PolicyContainer(parent);

            Assert.Equal(30, child.GetPolicy<int>("Timeout"));

            child.SetPolicy("Timeout", 5);
            Assert.Equal(5, child.GetPolicy<int>("Timeout"));
            // Setting the value on the child leaves the parent's 30 unchanged.
            Assert.Equal(30, parent.GetPolicy<int>("Timeout"));

            // Removal deletes only the child's own entry, so the lookup falls back to the parent's
            // 30 again.
            child.RemovePolicy("Timeout");
            Assert.Equal(30, child.GetPolicy<int>("Timeout"));
        }

        [Fact]
        public void AMissingPolicyIsAKeyNotFoundError()
        {
            var container = new PolicyContainer();

            // TryGetPolicy reports a missing policy by returning false, while GetPolicy throws
            // KeyNotFoundException naming the key.
            Assert.False(container.TryGetPolicy("Retry", out object _));
            var ex = Assert.Throws<KeyNotFoundException>(() => container.GetPolicy<int>("Retry"));
            Assert.Contains("Retry", ex.Message);
        }

        [Fact]
        public void ProviderCollectionRefusesADuplicateKeyWithTheResourceMessage()
        {
            // The collection is built with null; strings can be added because string implements
            // ICloneable.
            var providers = new ProviderCollection<ICloneable>(null);
            providers.Add("main", "first");
            providers.SetDefaultKey("main");

            Assert.Equal("first", providers.GetDefault());
            // A second Add under "main" throws even with a different value; the message carries
            // the key and the resource text.
            var ex = Assert.Throws<InvalidOperationException>(() => providers.Add("main", "second"));
            Assert.Contains("main", ex.Message);
            Assert.Contains("уже зарегистрирован", ex.Message);
        }
    }
}
