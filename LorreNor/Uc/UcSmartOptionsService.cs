/*
 * Caches option containers by container type and key, loads each from a file the first time it is
 * requested, and writes changed ones back on a background thread. The cache holds only weak
 * references, so an entry whose container was collected is simply reloaded. Containers reach the
 * writer through AddToModifiedQueue. The worker saves those still marked modified and restores the
 * flag when a save fails.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.SmartParts;


namespace LorreNor.Uc
{
    internal class UcSmartOptionsService : IUcSmartOptionsService
    {
        /// <summary>
        /// Создает новый экземпляр сервиса работы с опциями
        /// </summary>
        public UcSmartOptionsService()
        {
            optionsDictionary = new ConcurrentDictionary<Type, ConcurrentDictionary<string, WeakReference>>();
            modifiedContainers = new ConcurrentQueue<UcSmartOptionsContainer>();


            settingsDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Настройки ЕКП");
            // IsBackground lets the process exit while this endless loop is still running.
            thread = new Thread(BackgroundProcessing) { Name = "UcOptionsService-BackgroundWorker", IsBackground = true, Priority = ThreadPriority.BelowNormal };
            thread.Start();
        }

        /// <summary>
        /// Получает или создает настройки для контейнера.
        /// </summary>
        public TContainer GetOrAddOptions<TContainer>(TContainer defaultContainer)
            where TContainer : UcSmartOptionsContainer
        {
            ConcurrentDictionary<string, WeakReference> containerDictionary = optionsDictionary.GetOrAdd(typeof(TContainer), CreateEmptyContainer);
            string key = defaultContainer.Key;
            Boolean newlyCreated;

            // A missing entry, a collected Target (null) or a target of another type all fall
            // through to a fresh load.
            if (containerDictionary.TryGetValue(key, out WeakReference reference))
            {
                if (reference.Target is TContainer target)
                    return target;
            }

            newlyCreated = true;

            try
            {
                DirectoryInfo optionsDir = TakeOptionsDirectory(defaultContainer);
                // For example, key "main" with OptionType "xml" gives <settings>/<container class
                // full name>/main.xml. The folder uses the runtime type, not TContainer.
                string optionsPath = $"{Path.Combine(optionsDir.FullName, key)}.{defaultContainer.OptionType}";

                if (File.Exists(optionsPath))
                {
                    // Cleared before reading, so a file that exists but fails to read still yields
                    // false, and the default container is returned.
                    newlyCreated = false;

                    using var fileStream = new FileStream(optionsPath, FileMode.Open);
                    // A null result from Read keeps the default. A failed cast or read error is
                    // swallowed by the catch below.
                    defaultContainer = (TContainer)defaultContainer.Read(fileStream) ?? defaultContainer;
                }
            }
            catch
            {
                /*Возможно проблема с содержимым елемента или другая, в любом случае возвращаем изначальный*/
            }

            defaultContainer.SetNewlyCreated(newlyCreated);
            defaultContainer.Owner = this;
            // Overwrites any stale entry for the key. Only a weak reference is kept, so the
            // caller's references decide the container's lifetime.
            containerDictionary[key] = new WeakReference(defaultContainer);

            return defaultContainer;
        }

        internal void AddToModifiedQueue(UcSmartOptionsContainer container)
        {
            modifiedContainers.Enqueue(container);
        }

        private void BackgroundProcessing()
        {
            while (true)
            {
                if (!modifiedContainers.TryDequeue(out UcSmartOptionsContainer container))
                {
                    // When the queue is empty, waits up to 100 ms before polling again.
                    if (thread.Join(100))
                        return;

                    continue;
                }

                // A container queued twice is written once if the first pass already cleared its
                // flag.
                if (!container.Modified)
                    continue;

                // Cleared before saving, so a change made during the write sets the flag again.
                container.ResetModified();

                try
                {
                    DirectoryInfo optionsDir = TakeOptionsDirectory(container);
                    string optionsPath = $"{Path.Combine(optionsDir.FullName, container.Key)}.{container.OptionType}";

                    // FileMode.Create truncates any earlier file for this key.
                    using var fileStream = new FileStream(optionsPath, FileMode.Create);
                    container.Save(fileStream);
                }
                catch
                {
                    container.MarkModified();
                }
            }
        }

        private DirectoryInfo TakeOptionsDirectory(UcSmartOptionsContainer container)
        {
            if (container is null)
                throw new ArgumentNullException(nameof(container));

            string loc = Path.Combine(settingsDirectoryPath, container.GetType().FullName);

            if (!Directory.Exists(loc))
                Directory.CreateDirectory(loc);

            return new DirectoryInfo(loc);
        }

        private ConcurrentDictionary<string, WeakReference> CreateEmptyContainer(Type arg) => new ConcurrentDictionary<string, WeakReference>();

        private readonly Thread thread;
        private readonly ConcurrentDictionary<Type, ConcurrentDictionary<string, WeakReference>> optionsDictionary;
        private readonly ConcurrentQueue<UcSmartOptionsContainer> modifiedContainers;
        private readonly string settingsDirectoryPath;
    }
}
