/*
 * Collects log records through a per-name FileLogController that queues items and writes them on
 * its own background thread. Callers register an IProfilingEventController per item type, then
 * Enqueue items of exactly that runtime type; the thread wakes on each enqueue or once a second
 * and calls Flush. Flush dequeues each item, lets the matching controller describe it through a
 * JsonLineWriter, and appends the resulting single JSON line to a dated file in every current base
 * directory. LogInfrastructure keeps one controller per log name for the whole process, created
 * from a ProfilingLogControllerFactory such as Security.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace LanneTra.LogFormatter
{
    /// <summary>
    /// Вид идентификатора записи журнала.
    /// </summary>
    internal enum ProfilingRecordIdMode
    {
        Static = 0,
        /// <summary>
        /// With Int, JsonLineWriter writes the id as a JSON number when it parses as a long; with
        /// Static the id is always written as a string.
        /// </summary>
        Int = 1,
    }

    /// <summary>
    /// Запись одной строки журнала: тип и идентификатор записи, затем атрибуты.
    /// </summary>
    internal interface IProfilingWriter
    {
        void StartRecord(string recordType, ProfilingRecordIdMode idMode, string id);

        void AddAttribute(string name, string value);

        void AddAttributeArray(string name, IEnumerable<string> values);

        void EndRecord();
    }

    /// <summary>
    /// Пишет элементы очереди одного типа.
    /// </summary>
    internal interface IProfilingEventController
    {
        Type ItemType { get; }

        /// <summary>
        /// The return value decides whether the produced line is appended; queueIndex is a per-log
        /// sequence number that grows by one for each dequeued item that has a controller.
        /// </summary>
        bool Write(IProfilingLogController logController, IProfilingWriter writer, long time, long queueIndex, object item);
    }

    /// <summary>
    /// Each controller instance keeps its own writeIndex between calls and passes it by reference,
    /// so the subclass can advance it once a record has been written.
    /// </summary>
    internal abstract class ProfilingEventController<T> : IProfilingEventController
    {
        private long writeIndex;

        public Type ItemType => typeof(T);

        /// <summary>
        /// The cast throws InvalidCastException if item is not a T; FileLogController only routes
        /// items whose exact type equals ItemType.
        /// </summary>
        public bool Write(IProfilingLogController logController, IProfilingWriter writer, long time, long queueIndex, object item) =>
            WriteInternal(logController, writer, time, queueIndex, (T)item, ref writeIndex);

        /// <summary>
        /// writeIndex - номер последней записанной записи; реализация увеличивает его после успешной записи.
        /// </summary>
        protected abstract bool WriteInternal(IProfilingLogController logController, IProfilingWriter writer, long time, long queueIndex, T queueItem, ref long writeIndex);
    }

    internal interface IProfilingLogController
    {
        string Name { get; }

        /// <summary>
        /// FileLogController ignores id and keys controllers by ItemType, so registering a second
        /// controller for the same type replaces the first.
        /// </summary>
        void RegisterEventController(IProfilingEventController eventController, int id);

        /// <summary>
        /// Новые каталоги журнала; пустые элементы пропускаются.
        /// </summary>
        void ChangeLogBasePaths(string[] paths);

        /// <summary>
        /// Ставит элемент в очередь записи; false - нет контроллера для его типа или очередь переполнена.
        /// </summary>
        bool Enqueue(object item);

        /// <summary>
        /// Записывает всё, что стоит в очереди.
        /// </summary>
        void Flush();
    }

    /// <summary>
    /// Описание журнала: имя (префикс файлов) и предельная длина очереди.
    /// </summary>
    internal sealed class ProfilingLogControllerFactory
    {
        /// <summary>
        /// Instances are obtained only through static factories such as Security.
        /// </summary>
        private ProfilingLogControllerFactory(string name, int maxQueueSize)
        {
            Name = name;
            MaxQueueSize = maxQueueSize;
        }

        public string Name { get; }

        public int MaxQueueSize { get; }

        /// <summary>
        /// Журнал безопасности.
        /// </summary>
        public static ProfilingLogControllerFactory Security() => new ProfilingLogControllerFactory("security", 100_000);

        /// <summary>
        /// Called by LogInfrastructure.RegisterLog; each created controller starts its own writer
        /// thread.
        /// </summary>
        internal IProfilingLogController Create(string basePath) => new FileLogController(Name, MaxQueueSize, basePath);
    }

    /// <summary>
    /// Реестр журналов процесса.
    /// </summary>
    internal static class LogInfrastructure
    {
        /// <summary>
        /// Переменная окружения с каталогом журналов.
        /// </summary>
        public const string LogPathVariable = "LANNETRA_LOG_PATH";

        /// <summary>
        /// Names are compared ignoring case, so "Security" and "security" share one controller.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IProfilingLogController> Logs = new ConcurrentDictionary<string, IProfilingLogController>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Каталог журналов: из LANNETRA_LOG_PATH, иначе LocalApplicationData/LanneTra/Logs.
        /// </summary>
        public static string GetDefaultLogPath()
        {
            // A variable that is empty or only whitespace counts as unset.
            var path = Environment.GetEnvironmentVariable(LogPathVariable);
            if (!string.IsNullOrWhiteSpace(path))
                return path;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanneTra", "Logs");
        }

        /// <summary>
        /// The first registration for a name wins; later calls with a different basePath get the
        /// existing controller with its paths unchanged, and ChangeLogBasePaths is the way to move
        /// it.
        /// </summary>
        public static IProfilingLogController RegisterLog(ProfilingLogControllerFactory factory, string basePath) =>
            Logs.GetOrAdd(factory.Name, _ => factory.Create(basePath));
    }

    /// <summary>
    /// Журнал в файлы "имя_ГГГГММДД.log" (JSON-строка на запись) во всех базовых каталогах; очередь
    /// пишет фоновый поток.
    /// </summary>
    internal sealed class FileLogController : IProfilingLogController
    {
        private readonly int maxQueueSize;
        /// <summary>
        /// Items wait here between Enqueue on any thread and Flush, which drains them in arrival
        /// order.
        /// </summary>
        private readonly ConcurrentQueue<object> queue = new ConcurrentQueue<object>();
        private readonly ConcurrentDictionary<Type, IProfilingEventController> controllers = new ConcurrentDictionary<Type, IProfilingEventController>();
        /// <summary>
        /// Several Set calls before the thread wakes collapse into one wake-up, which is enough
        /// because Flush drains the whole queue.
        /// </summary>
        private readonly AutoResetEvent signal = new AutoResetEvent(false);
        /// <summary>
        /// Serializes Flush between the background thread and outside callers, so lines are not
        /// interleaved and queueIndex order matches file order.
        /// </summary>
        private readonly object writeLock = new object();
        /// <summary>
        /// Started at construction; its elapsed milliseconds are passed to controllers as the
        /// record time.
        /// </summary>
        private readonly Stopwatch time = Stopwatch.StartNew();
        /// <summary>
        /// Replaced as a whole array, never modified in place; volatile makes the new array visible
        /// to the writer thread.
        /// </summary>
        private volatile string[] basePaths;
        private long queueIndex;

        public FileLogController(string name, int maxQueueSize, string basePath)
        {
            Name = name;
            this.maxQueueSize = maxQueueSize;
            basePaths = new[] { basePath };
            // A background thread does not keep the process alive, so items still queued at exit
            // are written only if Flush is called first.
            var thread = new Thread(WriteLoop) { IsBackground = true, Name = "ProfilingLog:" + name };
            thread.Start();
        }

        public string Name { get; }

        public void RegisterEventController(IProfilingEventController eventController, int id) =>
            controllers[eventController.ItemType] = eventController;

        /// <summary>
        /// Passing only blank entries leaves no base paths, after which Append writes the line
        /// nowhere.
        /// </summary>
        public void ChangeLogBasePaths(string[] paths)
        {
            var list = new List<string>();
            foreach (var path in paths)
                if (!string.IsNullOrWhiteSpace(path))
                    list.Add(path);
            basePaths = list.ToArray();
        }

        public bool Enqueue(object item)
        {
            // Lookup is by exact runtime type, so a subclass of a registered type is refused; with
            // the security limit of 100000, the 100001st pending item is refused.
            if (item == null || !controllers.ContainsKey(item.GetType()) || queue.Count >= maxQueueSize)
                return false;
            queue.Enqueue(item);
            signal.Set();
            return true;
        }

        public void Flush()
        {
            lock (writeLock)
            {
                var writer = new JsonLineWriter();
                while (queue.TryDequeue(out var item))
                {
                    if (!controllers.TryGetValue(item.GetType(), out var controller))
                        continue;
                    // Each record starts on a fresh stream; if Write returns false the line is
                    // dropped but its queueIndex is already used, so items 1..3 with the second
                    // refused leave records 1 and 3.
                    writer.Reset();
                    if (controller.Write(this, writer, time.ElapsedMilliseconds, Interlocked.Increment(ref queueIndex), item))
                        Append(writer.ToString());
                }
            }
        }

        private void Append(string line)
        {
            // The date is local time at append, not at enqueue, so a record queued just before
            // midnight can land in the next day's file named "security_" plus yyyyMMdd.
            string fileName = $"{Name}_{DateTime.Now:yyyyMMdd}.log";
            foreach (var basePath in basePaths)
            {
                // Each base path is tried on its own: IO and access errors are traced and the next
                // path still gets the line, while other exception types leave Append and end the
                // current Flush with the remaining items still queued.
                try
                {
                    Directory.CreateDirectory(basePath);
                    File.AppendAllText(Path.Combine(basePath, fileName), line + Environment.NewLine, Encoding.UTF8);
                }
                catch (IOException ex)
                {
                    Trace.WriteLine($"Журнал {Name}: не удалось записать в [{basePath}]: {ex.Message}");
                }
                catch (UnauthorizedAccessException ex)
                {
                    Trace.WriteLine($"Журнал {Name}: нет доступа к [{basePath}]: {ex.Message}");
                }
            }
        }

        private void WriteLoop()
        {
            while (true)
            {
                // The one-second timeout makes the thread flush at least once a second even
                // without a signal.
                signal.WaitOne(1000);
                try
                {
                    Flush();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"Журнал {Name}: {ex}");
                }
            }
        }

        /// <summary>
        /// Запись как JSON-объект: {"type":..,"id":..,"attributes":{имя: значение или массив}}.
        /// </summary>
        private sealed class JsonLineWriter : IProfilingWriter
        {
            private MemoryStream stream;
            private Utf8JsonWriter json;
            private string result;

            public void Reset()
            {
                stream = new MemoryStream();
                json = new Utf8JsonWriter(stream);
                result = null;
            }

            public void StartRecord(string recordType, ProfilingRecordIdMode idMode, string id)
            {
                json.WriteStartObject();
                json.WriteString("type", recordType);
                // Int with "17" writes 17 as a number; Int with "abc" falls back to the string
                // "abc".
                if (idMode == ProfilingRecordIdMode.Int && long.TryParse(id, out var number))
                    json.WriteNumber("id", number);
                else
                    json.WriteString("id", id);
                json.WriteStartObject("attributes");
            }

            public void AddAttribute(string name, string value) => json.WriteString(name, value);

            public void AddAttributeArray(string name, IEnumerable<string> values)
            {
                json.WriteStartArray(name);
                foreach (var value in values)
                    json.WriteStringValue(value);
                json.WriteEndArray();
            }

            public void EndRecord()
            {
                // The first call closes "attributes", the second closes the record object.
                json.WriteEndObject();
                json.WriteEndObject();
                // Pending bytes must be flushed into the stream before it is read, or the tail of
                // the record would be missing.
                json.Flush();
                // The writer is not indented, so the record is one line with no line breaks,
                // matching one line per record in the file.
                result = Encoding.UTF8.GetString(stream.ToArray());
            }

            public override string ToString() => result;
        }
    }
}
