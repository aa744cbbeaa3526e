/*
 * Console entry point that starts a LightTest run and then blocks on a line of input. The
 * remaining methods drive the Exit command by hand: they create instances, an activator and a
 * handler bound to a MyAnyClass object, mark them executable and execute them, and Test2 repeats
 * this while forcing garbage collections between rounds.
 */
namespace LorreNor.GenericPlatform
{
    using System;
    using System.Reflection;

    public static class Sample
    {
        public static void Main()
        {
            Console.WriteLine();
            GenericCommand.TestCommands.LightTest t = new GenericCommand.TestCommands.LightTest();
            t.Start();
            Console.ReadLine();
        }

        #region Main 1

        private static void TestMain1()
        {
            MyAnyClass cl = new MyAnyClass();
            ExitCommandController exitCommandController = new ExitCommandController(GenericCommandAsyncMode.Background);
            // true becomes the ShowExitForm value, which is read back below with GetValue.
            GenericCommandInstance instance = Commands.Exit.CreateInstance(cl, true);
            Test2();
            Boolean showExitForm = Commands.Exit.ShowExitForm.GetValue(instance);
            String description;
            Commands.Exit.Description.TryGetValue(instance, out description);

            GenericCommandActivator activator = Commands.Exit.CreateActivator("ExitActivator", ExitCommandFilter.UseActiveForm, GenericCommandAsyncMode.Background, cl);
            GenericCommandHandler handler = Commands.Exit.CreateHandler("ExitHandler", ExitCommandFilter.UseActiveForm, GenericCommandAsyncMode.Background, cl.ExitHandler);

            instance.CanExecute = true;
            handler.CanExecute = true;
            activator.Execute();
            instance.Execute();
        }

        #endregion

        private static void Test2()
        {
            for (Int32 i = 0; i < 100; i++)
            {
                // Each round waits for a line of input inside Test, so 100 rounds need 100 lines.
                Test();
            }
        }

        private static void Test()
        {
            TestTest();
            Console.ReadLine();
            // Runs after TestTest has returned, so the MyAnyClass it created is held by no local
            // and can be collected unless something else references it.
            GC.Collect();
        }

        private static void TestTest()
        {
            MyAnyClass cl = new MyAnyClass();
            cl.Test();
        }

        public class MyAnyClass
        {
            public void ExitHandler(Object sender, GenericCommandEventArgs eventArgs)
            {
                // The sender must be a GenericCommandHandler or the cast throws; the handler
                // switches its own CanExecute off each time it runs.
                GenericCommandHandler activator = (GenericCommandHandler) sender;
                activator.CanExecute = false;
                Console.WriteLine("{0}: {1}", MethodInfo.GetCurrentMethod().Name, activator.Key.Id);
            }

            public void Test()
            {
                for (Int32 i = 0; i < 10; i++)
                {
                    GenericCommandInstance instance = Commands.Exit.CreateInstance(this, true);

                    // The activator callback and the handler are instance methods of this object,
                    // the same object passed to CreateInstance as owner.
                    GenericCommandActivator activator = Commands.Exit.CreateActivator("ExitActivator", ExitCommandFilter.UseActiveForm, GenericCommandAsyncMode.Background, CanExecuteChanged);
                    GenericCommandHandler handler     = Commands.Exit.CreateHandler("ExitHandler", ExitCommandFilter.UseActiveForm, GenericCommandAsyncMode.Background, ExitHandler);

                    instance.CanExecute = true;
                    handler.CanExecute = true;
                    activator.Execute();
                    instance.Execute();
                    instance.Execute();
                }
            }

            private void CanExecuteChanged(Object sender, GenericCommandCanExecuteEventArgs e)
            {
                // The sender is cast to GenericCommandActivator, so any other sender makes the
                // cast throw.
                GenericCommandActivator activator = (GenericCommandActivator) sender;
                Console.WriteLine("{0}: {1}", MethodInfo.GetCurrentMethod().Name, activator.Key.Id);
            }
        }
    }
}
