using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.GenericPlatform;
using Xunit;

namespace Tests.GenericPlatform
{
    public class CommandBusTests
    {
        // Drives the Exit command the way GenericPlatform/Sample.cs does: an instance, an
        // activator and a handler that switches itself off after the first run. The broker binds
        // every delegate, the filter included, to the owning object, so the filter is the
        // owner's own method (ExitCommandFilter.UseActiveForm targets another object and is
        // refused by the owner check).
        private sealed class ExitOwner
        {
            public readonly List<string> Handled = new List<string>();
            public readonly System.Threading.ManualResetEventSlim Ran = new System.Threading.ManualResetEventSlim();
            public int CanExecuteNotifications;

            public bool WantsExitForm(GenericCommandInstance instance)
            {
                return Commands.Exit.ShowExitForm.TryGetValue(instance, out bool show) && show;
            }

            public void ExitHandler(object sender, GenericCommandEventArgs eventArgs)
            {
                var handler = (GenericCommandHandler)sender;
                handler.CanExecute = false;
                lock (Handled)
                    Handled.Add(handler.Key.Id.ToString());
                Ran.Set();
            }

            public void CanExecuteChanged(object sender, GenericCommandCanExecuteEventArgs e)
            {
                Assert.IsType<GenericCommandActivator>(sender);
                CanExecuteNotifications++;
            }
        }

        private static void StaticHandler(object sender, GenericCommandExecuteEventArgs e)
        {
        }

        [Fact]
        public void AnExitInstanceReachesItsHandlerUntilTheHandlerSwitchesOff()
        {
            var owner = new ExitOwner();
            GenericCommandInstance instance = Commands.Exit.CreateInstance(owner, true);
            Assert.True(Commands.Exit.ShowExitForm.GetValue(instance));
            Assert.False(Commands.Exit.Description.TryGetValue(instance, out string description));

            GenericCommandActivator activator = Commands.Exit.CreateActivator("ExitActivator", owner.WantsExitForm, GenericCommandAsyncMode.Background, owner.CanExecuteChanged);
            GenericCommandHandler handler = Commands.Exit.CreateHandler("ExitHandler", owner.WantsExitForm, GenericCommandAsyncMode.Background, owner.ExitHandler);

            instance.CanExecute = true;
            handler.CanExecute = true;
            // The broker links handlers to instances and runs them asynchronously: wait until the
            // activator sees an executable handler for the instance, run it once, and once the
            // handler has switched itself off later executions skip it.
            GenericCommandExecutor executor;
            var deadline = DateTime.UtcNow.AddSeconds(10);
            bool ready;
            while (!(ready = activator.TryGetCommandExecutor(instance, out executor)) && DateTime.UtcNow < deadline)
                System.Threading.Thread.Sleep(20);
            Assert.True(ready);
            instance.Execute();
            Assert.True(owner.Ran.Wait(TimeSpan.FromSeconds(10)));
            Assert.False(executor.CanExecute());
            instance.Execute();
            activator.Execute();

            lock (owner.Handled)
                Assert.Single(owner.Handled);
            Assert.False(handler.CanExecute);
        }

        [Fact]
        public void AnActivatorTakesOnlyTheInstancesItsFilterAccepts()
        {
            var owner = new ExitOwner();
            GenericCommandActivator activator = Commands.Exit.CreateActivator("FilteredExitActivator", owner.WantsExitForm, GenericCommandAsyncMode.Background, owner.CanExecuteChanged);
            GenericCommandInstance rejected = Commands.Exit.CreateInstance(owner, false);
            GenericCommandInstance accepted = Commands.Exit.CreateInstance(owner, true);
            rejected.CanExecute = true;
            accepted.CanExecute = true;

            // The broker offers instances in the order they were made: once the second is taken,
            // the first has been offered too.
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!activator.GetCommandExecutors().Any(e => e.CommandInstance == accepted) && DateTime.UtcNow < deadline)
                System.Threading.Thread.Sleep(20);
            var taken = activator.GetCommandExecutors().Select(e => e.CommandInstance).ToList();
            Assert.Contains(accepted, taken);
            Assert.DoesNotContain(rejected, taken);
        }

        [Fact]
        public void AHandlerOnAStaticMethodIsRefused()
        {
            Assert.Throws<NotSupportedException>(() =>
                Commands.Exit.CreateHandler("StaticExitHandler", ExitCommandFilter.UseActiveForm, GenericCommandAsyncMode.Background, StaticHandler));
        }

        [Fact]
        public void TurningALightOnKeepsTheStepItIsGiven()
        {
            var on = GenericCommand.TestCommands.LightCommands.On;
            GenericCommandInstance instance = on.CreateInstance(new object(), 1, 10);
            Assert.Equal(10, on.LevelStep.GetValue(instance));
        }

        [Fact]
        public void ABrokerRegisteredBeforeFirstUseBecomesTheCurrentOne()
        {
            // A fresh domain, so the broker type has not been used yet.
            var domain = AppDomain.CreateDomain("BrokerRegistration", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(RegisterBroker);
                Assert.Equal(true, domain.GetData("registered"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void RegisterBroker()
        {
            var broker = new GenericCommandBroker();
            GenericCommandBroker.RegisterCurrentCommandBroker(broker);
            AppDomain.CurrentDomain.SetData("registered", ReferenceEquals(broker, GenericCommandBroker.Current));
        }

        private sealed class ParameterOwner
        {
        }

        [Fact]
        public void ATypedParameterIsEnsuredOncePerOwnerAndName()
        {
            var level = GenericCommandBroker.Current.EnsureParameter<GenericCommandParameter<int>>(typeof(ParameterOwner), "Level");
            Assert.Equal("Level", level.Name);
            Assert.NotEqual(GenericCommandKey.Unregistered, level.OwnerId);
            Assert.Same(level, GenericCommandBroker.Current.EnsureParameter<GenericCommandParameter<int>>(typeof(ParameterOwner), "Level"));
        }
    }
}
