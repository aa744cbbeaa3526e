/*
 * Implements a staged strategy-chain builder. StrategyList groups strategies by stage, and
 * MakeStrategyChain flattens them into one ordered list. BuilderBase wraps that list, the caller's
 * locator and the merged policies in a BuilderContext and calls the head strategy; each
 * BuilderStrategy then asks the context for the next one and passes the object on. Tear-down runs
 * the same chain reversed. Builder registers the five default strategies.
 */
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Stages of a build, run in this order.
    /// </summary>
    public enum BuilderStage
    {
        /// <summary>
        /// Declaration order matters: MakeStrategyChain walks Enum.GetValues, which returns values
        /// sorted by their underlying value, so PreCreation strategies run first and
        /// PostInitialization strategies run last.
        /// </summary>
        PreCreation,
        Creation,
        Initialization,
        PostInitialization
    }

    public interface IBuilderStrategy
    {
        /// <summary>
        /// existing is null when the chain has to create the object. The value returned is what the
        /// caller receives.
        /// </summary>
        object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild);
        object TearDown(IBuilderContext context, object item);
    }

    /// <summary>
    /// A link of the strategy chain; the base methods hand on to the next strategy.
    /// </summary>
    public abstract class BuilderStrategy : IBuilderStrategy
    {
        /// <summary>
        /// Pass-through default. An override does its own work and then calls base to continue.
        /// When there is no next strategy, existing is returned unchanged.
        /// </summary>
        public virtual object BuildUp(IBuilderContext context, Type typeToBuild, object existing, string idToBuild)
        {
            IBuilderStrategy next = context.GetNextInChain(this);
            return next != null ? next.BuildUp(context, typeToBuild, existing, idToBuild) : existing;
        }

        public virtual object TearDown(IBuilderContext context, object item)
        {
            IBuilderStrategy next = context.GetNextInChain(this);
            return next != null ? next.TearDown(context, item) : item;
        }
    }

    /// <summary>
    /// State of one build: the strategy chain, the locator and the policies.
    /// </summary>
    public interface IBuilderContext
    {
        IBuilderStrategy HeadOfChain { get; }
        IReadWriteLocator Locator { get; }
        PolicyList Policies { get; }
        IBuilderStrategy GetNextInChain(IBuilderStrategy currentStrategy);
    }

    public class BuilderContext : IBuilderContext
    {
        /// <summary>
        /// Order in this list alone decides which strategy runs after which.
        /// </summary>
        private readonly IList<IBuilderStrategy> chain;
        private readonly IReadWriteLocator locator;
        private readonly PolicyList policies;

        public BuilderContext(IList<IBuilderStrategy> chain, IReadWriteLocator locator, PolicyList policies)
        {
            this.chain = chain;
            this.locator = locator;
            this.policies = policies;
        }

        public IBuilderStrategy HeadOfChain
        {
            get { return chain.Count > 0 ? chain[0] : null; }
        }

        public IReadWriteLocator Locator
        {
            get { return locator; }
        }

        public PolicyList Policies
        {
            get { return policies; }
        }

        /// <summary>
        /// Locates the caller by its position in the chain. A strategy that is last, or not in the
        /// chain at all, gets null, which ends the walk. For example, with Builder's five
        /// strategies, index 4 gives 5 &lt; 5, which is false, so the result is null.
        /// </summary>
        public IBuilderStrategy GetNextInChain(IBuilderStrategy currentStrategy)
        {
            int index = chain.IndexOf(currentStrategy);
            return index >= 0 && index + 1 < chain.Count ? chain[index + 1] : null;
        }
    }

    /// <summary>
    /// Strategies grouped by stage; the chain lists them stage by stage in the order added.
    /// </summary>
    public class StrategyList<TStageEnum>
    {
        /// <summary>
        /// Each stage's list keeps insertion order. A stage with no strategies has no entry and
        /// contributes nothing to the chain.
        /// </summary>
        private readonly Dictionary<TStageEnum, List<IBuilderStrategy>> stages = new Dictionary<TStageEnum, List<IBuilderStrategy>>();
        /// <summary>
        /// Guards stages, so Add and MakeStrategyChain can be called from several threads.
        /// </summary>
        private readonly object syncRoot = new object();

        public void Add(IBuilderStrategy strategy, TStageEnum stage)
        {
            if (strategy == null) throw new ArgumentNullException("strategy");
            lock (syncRoot)
            {
                List<IBuilderStrategy> list;
                if (!stages.TryGetValue(stage, out list))
                    stages[stage] = list = new List<IBuilderStrategy>();
                list.Add(strategy);
            }
        }

        public TStrategy AddNew<TStrategy>(TStageEnum stage)
            where TStrategy : IBuilderStrategy, new()
        {
            TStrategy strategy = new TStrategy();
            Add(strategy, stage);
            return strategy;
        }

        /// <summary>
        /// Returns a new list on each call, so a build already running keeps its chain even if
        /// strategies are added later. For Builder the chain is Singleton, Creation,
        /// PropertySetter, MethodExecution, BuilderAware.
        /// </summary>
        public IList<IBuilderStrategy> MakeStrategyChain()
        {
            List<IBuilderStrategy> chain = new List<IBuilderStrategy>();
            lock (syncRoot)
            {
                foreach (TStageEnum stage in Enum.GetValues(typeof(TStageEnum)))
                {
                    List<IBuilderStrategy> list;
                    if (stages.TryGetValue(stage, out list))
                        chain.AddRange(list);
                }
            }
            return chain;
        }
    }

    public interface IBuilder<TStageEnum>
    {
        PolicyList Policies { get; }
        StrategyList<TStageEnum> Strategies { get; }
        object BuildUp(IReadWriteLocator locator, Type typeToBuild, string idToBuild, object existing, params PolicyList[] transientPolicies);
        TTypeToBuild BuildUp<TTypeToBuild>(IReadWriteLocator locator, string idToBuild, object existing, params PolicyList[] transientPolicies);
        TItem TearDown<TItem>(IReadWriteLocator locator, TItem item);
    }

    /// <summary>
    /// Runs the strategy chain over an object: creates it when none is given, then injects and
    /// initialises it. Tear-down runs the chain backwards.
    /// </summary>
    public class BuilderBase<TStageEnum> : IBuilder<TStageEnum>
    {
        private readonly PolicyList policies = new PolicyList();
        private readonly StrategyList<TStageEnum> strategies = new StrategyList<TStageEnum>();

        public PolicyList Policies
        {
            get { return policies; }
        }

        public StrategyList<TStageEnum> Strategies
        {
            get { return strategies; }
        }

        public virtual object BuildUp(IReadWriteLocator locator, Type typeToBuild, string idToBuild, object existing, params PolicyList[] transientPolicies)
        {
            if (typeToBuild == null) throw new ArgumentNullException("typeToBuild");
            // Each build gets a fresh chain and context, built from the builder's policies plus
            // any transient policies.
            IBuilderContext context = MakeContext(strategies.MakeStrategyChain(), locator, transientPolicies);
            // Without strategies no object could be created, so an empty chain is an error here
            // rather than returning existing.
            if (context.HeadOfChain == null)
                throw new InvalidOperationException("The builder has no strategies.");
            return context.HeadOfChain.BuildUp(context, typeToBuild, existing, idToBuild);
        }

        public TTypeToBuild BuildUp<TTypeToBuild>(IReadWriteLocator locator, string idToBuild, object existing, params PolicyList[] transientPolicies)
        {
            return (TTypeToBuild)BuildUp(locator, typeof(TTypeToBuild), idToBuild, existing, transientPolicies);
        }

        public TItem TearDown<TItem>(IReadWriteLocator locator, TItem item)
        {
            if (item == null) throw new ArgumentNullException("item");
            // Reversing the chain makes tear-down run the stages backwards: with Builder,
            // BuilderAwareStrategy sees the item first and SingletonStrategy last.
            List<IBuilderStrategy> chain = new List<IBuilderStrategy>(strategies.MakeStrategyChain());
            chain.Reverse();
            IBuilderContext context = MakeContext(chain, locator);
            // Unlike BuildUp, an empty chain is not an error here: the item is handed back
            // untouched.
            if (context.HeadOfChain == null)
                return item;
            return (TItem)context.HeadOfChain.TearDown(context, item);
        }

        /// <summary>
        /// Starts from a new PolicyList built over the builder's own policies, then applies each
        /// transient list in the order given. A null params array is skipped.
        /// </summary>
        private IBuilderContext MakeContext(IList<IBuilderStrategy> chain, IReadWriteLocator locator, params PolicyList[] transientPolicies)
        {
            PolicyList contextPolicies = new PolicyList(policies);
            if (transientPolicies != null)
                foreach (PolicyList list in transientPolicies)
                    contextPolicies.AddPolicies(list);
            return new BuilderContext(chain, locator, contextPolicies);
        }
    }

    /// <summary>
    /// The builder with the standard strategies: singleton lookup, creation through the chosen
    /// constructor, property injection, injection methods and the <see cref="IBuilderAware"/>
    /// notifications.
    /// </summary>
    public class Builder : BuilderBase<BuilderStage>
    {
        /// <summary>
        /// Within Initialization the order of these calls matters: properties are injected before
        /// the injection methods run, because strategies in a stage keep insertion order.
        /// </summary>
        public Builder()
        {
            Strategies.AddNew<SingletonStrategy>(BuilderStage.PreCreation);
            Strategies.AddNew<CreationStrategy>(BuilderStage.Creation);
            Strategies.AddNew<PropertySetterStrategy>(BuilderStage.Initialization);
            Strategies.AddNew<MethodExecutionStrategy>(BuilderStage.Initialization);
            Strategies.AddNew<BuilderAwareStrategy>(BuilderStage.PostInitialization);
        }
    }

    /// <summary>
    /// Objects told when they have been built up or are being torn down.
    /// </summary>
    public interface IBuilderAware
    {
        void OnBuiltUp(string id);
        void OnTearingDown();
    }
}
