/*
 * Tests how InterceptedDataContext runs strategies around its operations. RecordingStrategy
 * appends "pre"/"post" lines, with its name and the event, to a list the test owns, so the test
 * can read back the call order. With veto set, it clears context.Existing in its pre-handler.
 * Widget only serves as the type handed to CompositeStrategy, whose name appears in the
 * composite's duplicate-registration error.
 */
using System;
using System.Collections.Generic;
using LorreNor.Shared;
using Xunit;

namespace Tests.Shared
{
    /// <summary>
    /// Several instances can share one log list, which gives a single ordered record across the
    /// strategies in a chain.
    /// </summary>
    internal sealed class RecordingStrategy : IStrategy
    {
        private readonly string name;
        private readonly List<string> log;
        private readonly bool veto;

        public RecordingStrategy(string name, List<string> log, bool veto = false)
        {
            this.name = name;
            this.log = log;
            this.veto = veto;
        }

        public string InstanceType => this.name;

        public void ExecutePreHandler(IStrategyContext context)
        {
            this.log.Add("pre " + this.name + " " + context.EventName);
            // Clearing Existing in the pre-handler vetoes the operation; the veto test expects the
            // add to fail and no post-handler to run.
            if (this.veto)
                context.Existing = null;
        }

        public void ExecutePostHandler(IStrategyContext context)
        {
            this.log.Add("post " + this.name + " " + context.EventName);
        }
    }

    public sealed class Widget
    {
        public Widget(string title)
        {
            this.Title = title;
        }

        public Widget(string title, int size)
            : this(title)
        {
            this.Size = size;
        }

        public string Title { get; }

        public int Size { get; }
    }

    /// <summary>
    /// Strategy chains as the intercepted data context drives them.
    /// </summary>
    public class StrategiesTests
    {
        [Fact]
        public void PreHandlersRunInChainOrderAndPostHandlersInReverse()
        {
            var log = new List<string>();
            var context = new InterceptedDataContext(new DataContext("Intercepted"));
            context.AddStrategy(InterceptedDataContext.AddEvent, new RecordingStrategy("A", log));
            context.AddStrategy(InterceptedDataContext.AddEvent, new RecordingStrategy("B", log));

            context.Add(new TypedDataContextItem<int>("X", 1));

            // A then B on the way in and B then A on the way out: the handlers nest like a stack
            // around the add.
            Assert.Equal(new[] { "pre A Add", "pre B Add", "post B Add", "post A Add" }, log);
            Assert.True(context.Contains("X"));
        }

        [Fact]
        public void AStrategyThatClearsTheItemVetoesTheAdd()
        {
            var log = new List<string>();
            var context = new InterceptedDataContext(new DataContext("Guarded"));
            context.AddStrategy(InterceptedDataContext.AddEvent, new RecordingStrategy("Guard", log, veto: true));

            // After the veto the add throws InvalidOperationException, the item is absent and only
            // the pre line is logged.
            Assert.Throws<InvalidOperationException>(() => context.Add(new TypedDataContextItem<int>("X", 1)));
            Assert.False(context.Contains("X"));
            Assert.Equal(new[] { "pre Guard Add" }, log);
        }

        [Fact]
        public void AnInterceptedContextCreatesItsChildThroughTheWrappedContext()
        {
            var context = new InterceptedDataContext(new DataContext("Parent"));
            context.Add(new TypedDataContextItem<int>("X", 1));

            // The child comes from the wrapped DataContext, so it carries the given name and sees
            // the parent's X.
            var child = context.CreateChildContext("Child");

            Assert.Equal("Child", child.Name);
            Assert.True(child.Contains("X"));
        }

        [Fact]
        public void ACompositeStrategyDispatchesByEventAndRefusesASecondStrategyForOneEvent()
        {
            var log = new List<string>();
            var composite = new CompositeStrategy(typeof(Widget));
            composite.Add(InterceptedDataContext.RemoveNameEvent, new RecordingStrategy("OnRemove", log));
            var context = new InterceptedDataContext(new DataContext("Composite"));
            // The composite is registered for both Add and RemoveName but holds a strategy only
            // for RemoveName, so the add logs nothing and only the remove appears.
            context.AddStrategy(InterceptedDataContext.AddEvent, composite);
            context.AddStrategy(InterceptedDataContext.RemoveNameEvent, composite);

            context.Add(new TypedDataContextItem<int>("X", 1));
            context.Remove("X");

            Assert.Equal(new[] { "pre OnRemove RemoveName", "post OnRemove RemoveName" }, log);
            // A second strategy for RemoveName is refused with ArgumentException naming the event
            // and the Widget type given to the constructor.
            var ex = Assert.Throws<ArgumentException>(() => composite.Add(InterceptedDataContext.RemoveNameEvent, new RecordingStrategy("Again", log)));
            Assert.Contains("RemoveName", ex.Message);
            Assert.Contains("Widget", ex.Message);
        }
    }
}
