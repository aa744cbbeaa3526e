/*
 * Checks the object builder on its own, outside any work item. A locator holds a lifetime
 * container and a clock registered under a dependency key, and BuildUp fills constructor
 * parameters, the injection method and the [CreateNew] property from it. Each test gets its
 * locator from NewLocator. The last test checks only how lookups move from a child locator to its
 * parent.
 */
using System;
using Microsoft.Practices.ObjectBuilder;
using Xunit;

namespace Tests.Cab
{
    /// <summary>
    /// The builder the shell's work items build with: constructor and method injection, new
    /// objects for [CreateNew], singletons kept in the locator and the lifetime container.
    /// </summary>
    public class CabObjectBuilderTests
    {
        public class CabClock
        {
        }

        public class CabReport
        {
            public CabReport(CabClock clock)
            {
                Clock = clock;
            }

            public CabClock Clock { get; }
            public CabClock InitializedWith { get; private set; }

            /// <summary>
            /// [CreateNew] makes the builder create a fresh CabClock instead of using the
            /// registered one, so OwnClock differs from Clock.
            /// </summary>
            [CreateNew]
            public CabClock OwnClock { get; set; }

            /// <summary>
            /// The builder calls this after construction, and its parameter resolves to the same
            /// locator clock as the constructor's.
            /// </summary>
            [InjectionMethod]
            public void Initialize(CabClock clock)
            {
                InitializedWith = clock;
            }
        }

        public class CabNeedsService
        {
            public CabNeedsService(IDisposable service)
            {
            }
        }

        /// <summary>
        /// Registers the lifetime container in the locator under ILifetimeContainer; the first test
        /// reads built singletons back from it through the out parameter.
        /// </summary>
        private static Locator NewLocator(out LifetimeContainer lifetime)
        {
            var locator = new Locator();
            lifetime = new LifetimeContainer();
            locator.Add(typeof(ILifetimeContainer), lifetime);
            return locator;
        }

        [Fact]
        public void UnattributedParametersAreFilledFromTheLocatorAndCreateNewGetsItsOwnObject()
        {
            var builder = new Builder();
            // The singleton policy makes the builder keep each built object, so a second BuildUp
            // with the same id returns the same report.
            builder.Policies.SetDefault<ISingletonPolicy>(new SingletonPolicy(true));
            LifetimeContainer lifetime;
            var locator = NewLocator(out lifetime);
            var clock = new CabClock();
            // Unattributed parameters are resolved by a key of type plus null id, so both the
            // constructor and Initialize receive this clock.
            locator.Add(new DependencyResolutionLocatorKey(typeof(CabClock), null), clock);

            var report = builder.BuildUp<CabReport>(locator, "report", null);

            Assert.Same(clock, report.Clock);
            Assert.Same(clock, report.InitializedWith);
            Assert.NotNull(report.OwnClock);
            Assert.NotSame(clock, report.OwnClock);
            Assert.True(lifetime.Contains(report));
            // Same type and the same id "report" give back the stored instance instead of a new
            // build.
            Assert.Same(report, builder.BuildUp<CabReport>(locator, "report", null));
        }

        [Fact]
        public void ADependencyOnAnInterfaceNobodyRegisteredIsReportedAsMissing()
        {
            var builder = new Builder();
            LifetimeContainer lifetime;
            var locator = NewLocator(out lifetime);

            // Nothing is registered for IDisposable, so the constructor parameter cannot be filled
            // and BuildUp throws rather than passing null.
            Assert.Throws<DependencyMissingException>(() => builder.BuildUp<CabNeedsService>(locator, null, null));
        }

        [Fact]
        public void ALocalLookupDoesNotSeeTheParentLocator()
        {
            var parent = new Locator();
            var child = new Locator(parent);
            var key = new DependencyResolutionLocatorKey(typeof(CabClock), null);
            parent.Add(key, new CabClock());

            // SearchMode.Up finds the key in the parent, while Local looks only in the child:
            // Contains is false there, and Get returns null rather than throwing.
            Assert.True(child.Contains(key, SearchMode.Up));
            Assert.False(child.Contains(key, SearchMode.Local));
            Assert.Null(child.Get(key, SearchMode.Local));
        }
    }
}
