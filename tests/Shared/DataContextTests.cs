/*
 * Exercises the hierarchical data context: values inherited by child contexts, hidden parent
 * references, newest-wins lookup along ContextData chains, resource-based error messages, the
 * read-only wrapper and errors from a disposed context. Each test builds its own contexts, so no
 * state is shared between them.
 */
using System;
using System.Collections.Generic;
using LorreNor.Shared;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// The hierarchical data context as the shell uses it (it wraps a DataContext into a DataContextHelper).
    /// </summary>
    public class DataContextTests
    {
        [Fact]
        public void ChildContextReadsParentValuesAndHidingOnlyHidesTheParentReference()
        {
            var root = new DataContextHelper(new DataContext("Root"));
            root.Add<string>("User", "ivanov");

            var child = new DataContextHelper(root.CreateChildContext("Child"));
            child.Add<int>("Count", 3);

            Assert.Equal("ivanov", child.GetContextItemValue<string>("User"));
            Assert.Equal(3, child.GetContextItemValue<int>("Count"));
            // The second argument limits Contains to the child's own items, so the inherited
            // "User" is not found here although the read above resolves it through the parent.
            Assert.False(child.Contains("User", true));

            Assert.Same(root.InternalContext, child.ParentContext);
            // Passing true hides the parent reference: ParentContext reads null, yet the following
            // assert shows that lookups still reach the parent's "User".
            var hidden = new DataContextHelper(root.CreateChildContext("Hidden", true));
            Assert.Null(hidden.ParentContext);
            Assert.Equal("ivanov", hidden.GetContextItemValue<string>("User"));
        }

        [Fact]
        public void AChildSessionContextReadsTheNewestInheritedMember()
        {
            // Both members use the key "stage"; the child built over this parent reads "final",
            // the one added last.
            var parent = new ContextData().AddMember("stage", "draft", true).AddMember("stage", "final", true);

            var child = new ContextData(parent);

            Assert.Equal("final", child.GetMemberValueByKey("stage"));
        }

        [Fact]
        public void AMissingItemFailsWithTheMessageFromTheResourceFile()
        {
            var context = new DataContext("Orders");

            // True restricts the search to this context; the resulting message names the key, the
            // context and that restriction.
            var ex = Assert.Throws<KeyNotFoundException>(() => context.GetItem("Nothing", true));

            // The text comes from Properties/Resources.resx: without it the read throws MissingManifestResourceException.
            Assert.Contains("Nothing", ex.Message);
            Assert.Contains("Orders", ex.Message);
            Assert.Contains("поиск только в текущем контексте", ex.Message);
        }

        [Fact]
        public void TheReadOnlyWrapperRefusesChangesButReadsThrough()
        {
            var inner = new DataContextHelper(new DataContext("Settings"));
            inner.Add<string>("Theme", "dark");
            var wrapper = new DataContextRoWrapper(inner);

            Assert.True(wrapper.Contains("Theme"));
            // Remove on the wrapper throws ReadOnlyException and the inner helper still holds
            // "Theme", so writes do not reach the wrapped context.
            Assert.Throws<ReadOnlyException>(() => wrapper.Remove("Theme"));
            Assert.True(inner.Contains("Theme"));
        }

        [Fact]
        public void ADisposedContextReportsItselfByName()
        {
            var context = new DataContext("Session");
            context.Dispose();

            // ThrowsAny also accepts subtypes of InvalidOperationException, such as
            // ObjectDisposedException; the message must name the context "Session".
            var ex = Assert.ThrowsAny<InvalidOperationException>(() => context.Add(new TypedDataContextItem<int>("A", 1)));
            Assert.Contains("Session", ex.Message);
        }
    }
}
