/*
 * Names process-wide 64-bit counters by a name plus a label set of a source string and name-value
 * pairs. CountersController creates each counter on first request and returns the same instance
 * for any later request whose name and label text match. Increments and reads are atomic, so
 * counters can be shared across threads.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LanneTra.Profiling
{
    /// <summary>
    /// Набор меток счётчика: источник (тип) и пары имя-значение.
    /// </summary>
    internal sealed class ProfilingLabels
    {
        public ProfilingLabels(string source, IReadOnlyList<KeyValuePair<string, string>> labels)
        {
            Source = source;
            Labels = labels;
        }

        public string Source { get; }

        public IReadOnlyList<KeyValuePair<string, string>> Labels { get; }

        /// <summary>
        /// Source "X" with pair op=read gives "X{op=read}"; this text is part of the counter key.
        /// </summary>
        public override string ToString() => Source + "{" + string.Join(",", Labels.Select(l => l.Key + "=" + l.Value)) + "}";
    }

    internal static class ProfilingLabels<TSource>
    {
        public static ProfilingLabels Set(string name, string value) =>
            new ProfilingLabels(TypeOf<TSource>.FullName, new[] { new KeyValuePair<string, string>(name, value) });
    }

    internal interface ILongCounter
    {
        string Name { get; }

        ProfilingLabels Labels { get; }

        long Value { get; }

        void Increment();
    }

    /// <summary>
    /// Счётчики процесса; один счётчик на имя и набор меток.
    /// </summary>
    internal static class CountersController
    {
        private static readonly ConcurrentDictionary<string, ILongCounter> Counters = new ConcurrentDictionary<string, ILongCounter>();

        /// <summary>
        /// The key is the name, a space and the label text, so "calls" with labels "X{op=read}"
        /// maps to "calls X{op=read}" whichever ProfilingLabels object is passed.
        /// </summary>
        public static ILongCounter CreateLongCounter(ProfilingLabels labels, string name) =>
            Counters.GetOrAdd(name + " " + labels, _ => new LongCounter(name, labels));

        /// <summary>
        /// Returns a copy, so counters registered later do not appear in an earlier result.
        /// </summary>
        public static IReadOnlyCollection<ILongCounter> GetCounters() => Counters.Values.ToArray();

        private sealed class LongCounter : ILongCounter
        {
            private long value;

            public LongCounter(string name, ProfilingLabels labels)
            {
                Name = name;
                Labels = labels;
            }

            public string Name { get; }

            public ProfilingLabels Labels { get; }

            /// <summary>
            /// Interlocked.Read keeps the 64-bit read atomic even in a 32-bit process.
            /// </summary>
            public long Value => Interlocked.Read(ref value);

            public void Increment() => Interlocked.Increment(ref value);
        }
    }
}
