/*
 * Checks that a task built from a capturing lambda still runs after the garbage collector has had
 * every chance to reclaim that lambda.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using LorreNor.GenericPlatform;
using Xunit;

namespace Tests.GenericPlatform
{
    public class AsyncTaskTests
    {
        /// <summary>
        /// NoInlining keeps the closure in this method's own frame, so no caller local refers to
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IActionTask CreateTask(List<string> log)
        {
            var word = "ran";
            // The lambda captures both log and word, so it needs a closure object.
            return AsyncTask.Create(() => log.Add(word));
        }

        [Fact]
        public void ATaskFromALambdaWithLocalsRunsAfterACollection()
        {
            var log = new List<string>();
            IActionTask task = null;
            // Made on another thread, so no stack slot of this one still points at the lambda.
            var maker = new Thread(() => task = CreateTask(log));
            maker.Start();
            maker.Join();
            // Collect, wait for finalizers and collect again, so objects released by finalizers
            // are reclaimed too.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            var context = new TaskContext<object>(null);
            ((AbstractTask)task).DoExecute(null, context);

            Assert.False(context.IsCancelled);
            // If the task held its delegate only weakly, the closure could be gone and log would
            // stay empty.
            Assert.Equal(new[] { "ran" }, log);
        }
    }
}
