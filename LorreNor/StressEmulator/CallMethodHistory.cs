/*
 * Counts calls to one method name. RegisterCall increments atomically, so concurrent callers each
 * get a distinct index, starting at 1.
 */
using System.Threading;

namespace LorreNor.StressEmulator {
    internal sealed class CallMethodHistory {
        public CallMethodHistory(string methodName) {
            MethodName = methodName;
            indexExecution = 0;
        }

        public string MethodName { get; }
        public int IndexExecution => indexExecution;
        private int indexExecution;

        public int RegisterCall() {
            return Interlocked.Increment(ref indexExecution);
        }
    }
}
