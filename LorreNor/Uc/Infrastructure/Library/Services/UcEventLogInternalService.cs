/*
 * Keeps the application event log as XML fragments appended to one file in the user's isolated
 * storage. RegisterEntry turns an incoming entry into a serializable record enriched with
 * subsystem name, subsystem user and active window. It appends the record under a lock, optionally
 * shows it as a message, and queues Truncate on the thread pool when the file outgrows its size
 * limit. Truncate rewrites the entries it keeps and logs how many it dropped; Clear empties the
 * file and logs a notice; GetEntries only reads. Every file access goes through
 * FileAccessAttempts, which retries on IOException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class UcEventLogInternalService : IUcEventLogInternalService
    {
        /// <summary>
        /// Serializes appends and truncation's read, empty and rewrite steps within this process.
        /// Monitor is reentrant, so Truncate can call RegisterEntry while it already holds the
        /// lock.
        /// </summary>
        private readonly object locker = new object();       
        private readonly string isolatedStorageFileName;
        /// <summary>
        /// Process start time, stamped as LoginTime on every entry written by this process.
        /// </summary>
        private readonly DateTime loginTime;
        private readonly int maxLogDays;
        /// <summary>
        /// Size limit in megabytes, already clamped to the range 1 to 20.
        /// </summary>
        private readonly int maxLogSize;
        private readonly IUcMessageService messageService;
        /// <summary>
        /// Built once for the entry type and reused for every serialization and deserialization in
        /// this class.
        /// </summary>
        private readonly XmlSerializer serializer;
        private readonly ISubsystemManagerService subsystemManagerService;
        private readonly IWindowsTreeService windowTreeService;

        [InjectionConstructor]
        public UcEventLogInternalService(
            IUcMessageService messageService,
            ISubsystemManagerService subsystemManagerService,
            IWindowsTreeService windowTreeService)
        {
            this.messageService = messageService;
            this.subsystemManagerService = subsystemManagerService;
            this.windowTreeService = windowTreeService;
            
            serializer = new XmlSerializer(typeof (UcEventLogEntrySerializableData));
            loginTime = Process.GetCurrentProcess().StartTime;
            UcFeatureContext featureContext = this.subsystemManagerService.UnifiedClientInfo.FeatureContext;
            // The clamps keep retention between 7 and 120 days and size between 1 and 20 MB, and
            // the clamped values are written back into the shared feature context. For example,
            // MaxLogDays 200 becomes 120 and MaxLogSize 0 becomes 1.
            if (featureContext.MaxLogDays > 120)
                featureContext.MaxLogDays = 120;
            if (featureContext.MaxLogDays < 7)
                featureContext.MaxLogDays = 7;

            if (featureContext.MaxLogSize > 20)
                featureContext.MaxLogSize = 20;
            if (featureContext.MaxLogSize < 1)
                featureContext.MaxLogSize = 1;
            maxLogSize = featureContext.MaxLogSize;
            maxLogDays = featureContext.MaxLogDays;
            // Without a configured fragment the name falls back to the class name, giving
            // UcEventLogInternalService.log. That default is also stored back into the feature
            // context.
            featureContext.LogNameFragment = featureContext.LogNameFragment ?? GetType().Name;
            isolatedStorageFileName = featureContext.LogNameFragment + ".log";
        }

        private int MaxFileLenth
        {
            // Megabytes to bytes: the maximum of 20 gives 20,971,520, well inside the range of
            // int.
            get { return this.maxLogSize*1024*1024; }
        }

        private int MaxLogDays
        {
            get { return this.maxLogDays; }
        }

        private string IsolatedStorageFileName
        {
            get { return this.isolatedStorageFileName; }
        }

        #region Implementation of IUcEventLogInternalService

        /// <summary>
        /// Регистрирует событие в журнале ЕКП
        /// </summary>
        /// <param name="privateSubsystemId">Идентификатор ПП-инициатора записи в журнал (0 - ядро)</param>
        /// <param name="entry">Сообщение журнала</param>
        public void RegisterEntry(Guid privateSubsystemId, UcEventLogEntry entry)
        {
            if (entry == null) throw new ArgumentNullException("entry");
            if (String.IsNullOrEmpty(entry.ApplicationFunction))
                throw new ArgumentException("entry.ApplicationFunction");
            if (String.IsNullOrEmpty(entry.Description)) throw new ArgumentException("entry.Description");

            // The record copies the caller's fields and takes its own copy of Parameters, with
            // null becoming an empty list, so later changes to the caller's list do not reach it.
            // It is stamped with local time and the OS user as domain\name.
            var logEntry = new UcEventLogEntrySerializableData
                               {
                                   ApplicationFunction = entry.ApplicationFunction,
                                   ApplicationInstance = entry.ApplicationInstance,
                                   Category = entry.Category,
                                   DataSource = entry.DataSource,
                                   Description = entry.Description,
                                   EntryType = entry.EntryType,
                                   EntryLevel = entry.EntryLevel,
                                   WindowName = entry.WindowName,
                                   Parameters =
                                       new List<UcEventLogEntryParameter>(entry.Parameters ??
                                                                          new List<UcEventLogEntryParameter>()),
                                   EntryTime = DateTime.Now,
                                   LoginTime = loginTime,
                                   ProcessUserName = Environment.UserDomainName + @"\" + Environment.UserName
                               };
            // Guid.Empty marks an entry from the kernel, which gets a fixed subsystem name and no
            // subsystem user or active window.
            if (privateSubsystemId == Guid.Empty)
            {
                logEntry.SubsystemUfName = "<Ядро ЕКП>";                
                
                
            }
            else
            {   
                
                // Any other id is resolved through the subsystem manager, which supplies the
                // display name and the provider asked for the user.
                var subsystemPrivateInfo = subsystemManagerService.GetInfo(privateSubsystemId);
                logEntry.SubsystemUfName = subsystemPrivateInfo.Info.UfName;
                IWindowInfo result;

                // The provider lookup is guarded, so any exception thrown by the subsystem becomes
                // an error text in SubsystemUserName and the entry is still written.
                try
                {
                    
                    ISubsystemInstanceProvider provider = subsystemPrivateInfo.Provider;
                    if (provider == null)
                        logEntry.SubsystemUserName =
                            "<Ошибка: ПП имеет ограниченный функционал>";
                    else
                    {
                        // GetUserInfo is called with null; a null result and the default passed to
                        // SystemNameOrDefault both produce the same error text.
                        SubsystemUserInfoContext user = provider.GetUserInfo(null);
                        logEntry.SubsystemUserName = user == null
                                                         ? "<Ошибка: ПП не предоставила информации о пользователе>"
                                                         : user.SystemNameOrDefault(
                                                             "<Ошибка: ПП не предоставила информации о пользователе>");
                    }
                }
                catch
                {
                    logEntry.SubsystemUserName = "<Ошибка: Вызова провайдера подсистемы>";
                }
                
                // The active window can belong to another subsystem, so its owner's name comes
                // from the window's own SubsystemId. The text is the owner in brackets followed by
                // the title and load time, or by a fixed marker while the window is being
                // disposed.
                if (windowTreeService.TryGetActiveWindow(out result))
                {
                    var window = (WindowInfo)result;
                    var subsystemInfo = this.subsystemManagerService.GetInfo(window.SubsystemId);
                    logEntry.ActiveWindowName =
                        $"[{subsystemInfo.Info.UfName}] {(window.IsDisposed ? "<Без названия> [Окно в состоянии удаления из инфраструктуры ЕКП]" : $"{window.WindowTitle} [Создано: {window.LoadTime}]")}";
                }
            }
            // The entry is written before any message is shown, so it reaches the file even if
            // showing the message fails.
            WriteEntryToIsolatedStorage(logEntry);
            if (entry.ShowMessage)
                ShowUcMessage(logEntry);
        }
        
        /// <summary>
        /// Очищает ранние записи при переполнении журнала
        /// </summary>
        /// <returns>Список удаленных записей</returns>
        public List<UcEventLogEntrySerializableData> Truncate()
        {
            // With no log file there is nothing to trim and an empty list is returned.
            if (HasFile())
            {
                lock (locker)
                {
                    // Reading and emptying the file happen under the lock together with the
                    // rewrite, so no append from this process lands between them.
                    List<UcEventLogEntrySerializableData> entries = ClearInternal();
                    long len = 0;
                    // Kept entries may fill 65% of the limit. With 1 MB, 1,048,576/100 is 10,485
                    // in integer division, times 35 is 366,975, which leaves 681,601. The budget
                    // counts characters of XML text, not bytes.
                    long maxLength = MaxFileLenth - MaxFileLenth/100*35;

                    DateTime minDate = DateTime.Now.AddDays(-MaxLogDays);
                    // The predicate sees entries newest first and adds each length before
                    // comparing, so once the budget is exceeded every older entry is dropped too.
                    // Regardless of size, any entry not newer than MaxLogDays days before now is
                    // dropped as well.
                    List<UcEventLogEntrySerializableData> truncatedEventLogEntrySerializableDatas =
                        TruncateEntriesAndSave(entries, data => (len += data.XmlText.Length) < maxLength &&
                                                                data.Entry.EntryTime > minDate);
                    int countTrucatedEntries = truncatedEventLogEntrySerializableDatas.Count;
                    if (countTrucatedEntries > 0)
                    {
                        // The notice is appended after the rewrite, so it becomes the newest entry
                        // in the trimmed file; it is also shown as a message.
                        RegisterEntry(Guid.Empty, new UcEventLogEntry
                                                      {
                                                          ShowMessage = true,
                                                          ApplicationFunction = "Усечение журнала.",
                                                          EntryType = EventLogEntryType.Information,
                                                          Description =
                                                              string.Format(
                                                                  "При усечении журнала удалено: [{0}] записей.",
                                                                  countTrucatedEntries)
                                                      });
                        return truncatedEventLogEntrySerializableDatas;
                    }
                }
            }
            // This is also reached when the file exists but nothing was removed; the file has then
            // still been emptied and rewritten with the same entries.
            return new List<UcEventLogEntrySerializableData>();
        }

        /// <summary>
        /// Очищает полностью журнал
        /// </summary>
        /// <returns>Список удаленных записей</returns>
        public IEnumerable<UcEventLogEntrySerializableData> Clear()
        {
            // ClearInternal reads and empties the file in one exclusive open and returns what it
            // read.
            List<UcEventLogEntrySerializableData> entries = ClearInternal();
            // The notice is written into the just-emptied file, so a cleared log starts with this
            // entry.
            RegisterEntry(Guid.Empty, new UcEventLogEntry
                                          {
                                              ShowMessage = true,
                                              ApplicationFunction = "Очистка журнала.",
                                              EntryType = EventLogEntryType.Information,
                                              Description = "Журнал Единого Клиентского Приложения очищен."
                                          });
            return entries;
        }

        /// <summary>
        /// Возвращает список имеющихся записей журнале событий.
        /// </summary>
        /// <returns>Список записей в журнале.</returns>
        /// <remarks>
        /// Возращает только копию информации. Независимо присутвует ли запись сейчас в журнале.
        /// </remarks>
        public IEnumerable<UcEventLogEntrySerializableData> GetEntries()
        {
            var entries = new List<UcEventLogEntrySerializableData>();

            // Without a file the result is an empty list.
            if (HasFile())
            {
                FileAccessAttempts(isolatedStorage =>
                                       {
                                           // ReadWrite sharing lets other writers keep appending
                                           // during the read. The list is replaced only when a
                                           // read attempt completes.
                                           using (
                                               var inputStream = new IsolatedStorageFileStream(
                                                   IsolatedStorageFileName, FileMode.Open, FileAccess.Read,
                                                   FileShare.ReadWrite, isolatedStorage))
                                           {
                                               entries =
                                                   new List<UcEventLogEntrySerializableData>(
                                                       ReadEntriesFromStream(inputStream));
                                           }
                                       });
            }
            return entries;
        }

        /// <summary>
        /// Преобразование потока с записями в лог в список записей в лог
        /// </summary>
        /// <param name="stream">Поток, открытый для чтения</param>
        /// <returns>Список записей в логе</returns>
        public IEnumerable<UcEventLogEntrySerializableData> ReadEntriesFromStream(StreamReader stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            var entries = new List<UcEventLogEntrySerializableData>();
            // Fragment conformance is needed because the log is a series of top-level entry
            // elements with no common root.
            using (XmlReader xr = XmlReader.Create(stream, new XmlReaderSettings
                                                               {
                                                                   ConformanceLevel = ConformanceLevel.Fragment
                                                               }))
            {
                // A null predicate keeps every entry.
                ReadEntriesFromXmlReader(entries, xr, null);
            }
            return entries;
        }

        /// <summary>
        /// Запись записей журнала в поток
        /// </summary>
        /// <param name="entries">Записи журнала событий</param>
        /// <param name="stream">Поток для записи</param>
        public void WriteEntriesToStream(IEnumerable<UcEventLogEntrySerializableData> entries, StreamWriter stream)
        {
            if (entries == null) throw new ArgumentNullException("entries");
            if (stream == null) throw new ArgumentNullException("stream");
            foreach (UcEventLogEntrySerializableData logEntry in entries)
            {
                // Entries are written in the same fragment format as the log file, one per line,
                // so ReadEntriesFromStream can read the output back.
                string entry = GetXmlRepresentation(logEntry);
                stream.WriteLine(entry);
            }
        }

        #endregion

        #region helpers

        private void FileAccessAttempts(Action<IsolatedStorageFile> invoker)
        {
            // The do-while runs once before testing counter-- > 0, which succeeds five times, so
            // the action gets up to six attempts, with no pause between them.
            const int retryAttemptsCount = 5;
            int counter = retryAttemptsCount;
            Exception ioException = null;
            do
            {
                try
                {
                    // Each attempt opens a fresh user store for the domain and disposes it
                    // afterwards.
                    using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForDomain())
                    {
                        invoker.Invoke(isolatedStorage);
                    }
                    return;
                }
                catch (Exception exception)
                {
                    // Any exception that is not an IOException ends the retries at once and is not
                    // rethrown here.
                    if (!(exception is IOException)) break;
                    ioException = exception;
                }
            } while (counter-- > 0);
            // Only an IOException is rethrown: the last one once the attempts run out, or an
            // earlier one if a different exception stopped the loop. If the first failure is not
            // an IOException, the method returns without throwing.
            if (ioException != null) throw ioException;
        }

        private bool HasFile()
        {
            bool result = false;
            // The file name serves as the search pattern, and any match means the log exists. If
            // no attempt completes and nothing is rethrown, the result stays false.
            FileAccessAttempts(isolatedStorage => result = isolatedStorage.GetFileNames(IsolatedStorageFileName).Length != 0);
            return result;
        }

        private void CheckNeedTruncate(long length)
        {
            // length is the whole file size after the append. Trimming runs on a pool thread, so
            // the writer returns at once. Several oversized writes can each queue a Truncate, and
            // those run one at a time through the lock.
            if (length > MaxFileLenth)
            {
                ThreadPool.QueueUserWorkItem(o =>
                                                 {
                                                     // An I/O failure leaves the file as is; the next
                                                     // write checks the size again.
                                                     try
                                                     {
                                                         Truncate();
                                                     }
                                                     catch (IOException)
                                                     {
                                                     }
                                                 });
            }
        }

        private void ShowUcMessage(UcEventLogEntrySerializableData logEntry)
        {
            // All three Save flags are off, and the text refers the user to the log for details.
            var messageInfo = new MessageInfoContext
                                  {
                                      SaveToUcEventLog = false,
                                      SaveToClientLog = false,
                                      SaveToServerLog = false,
                                      FormWindowState = FormWindowState.Normal,
                                      Caption = "Операция: " + logEntry.ApplicationFunction,
                                      Message = logEntry.Description + Environment.NewLine + "См. детальную информацию в журнале."
                                  };
            switch (logEntry.EntryType)
            {
                case EventLogEntryType.Error:
                case EventLogEntryType.FailureAudit:
                    messageInfo.Category = MessageCategory.Error;
                    break;
                case EventLogEntryType.Information:
                case EventLogEntryType.SuccessAudit:
                    messageInfo.Category = MessageCategory.Info;
                    break;
                case EventLogEntryType.Warning:
                    messageInfo.Category = MessageCategory.Exclamation;
                    break;
            }
            // Only the Info category gives a tooltip, so Information and SuccessAudit entries
            // appear as tooltips, while errors, failure audits and warnings open a message window.
            messageInfo.DisplayMode = messageInfo.Category == MessageCategory.Info
                                          ? MessageDisplayMode.ToolTip
                                          : MessageDisplayMode.WindowMessage;
            messageService.Show(messageInfo);
        }

        /// <summary>
        /// Получения XML-представления для записи в журнале
        /// </summary>
        /// <param name="logEntry">Запись в журнале</param>
        /// <returns>XML-представление записи</returns>
        private string GetXmlRepresentation(UcEventLogEntrySerializableData logEntry)
        {
            string entry;

            using (var sw = new StringWriter())
            {
                // No XML declaration is written because fragments are concatenated into one file,
                // and a declaration may appear only at the start of an XML document. Indentation
                // and one attribute per line make the stored text readable.
                using (XmlWriter xw = XmlWriter.Create(sw, new XmlWriterSettings
                                                               {
                                                                   OmitXmlDeclaration = true,
                                                                   Indent = true,
                                                                   NewLineOnAttributes = true
                                                               }))
                {
                    serializer.Serialize(xw, logEntry);
                }
                StringBuilder sb = sw.GetStringBuilder();
                // The two namespace declarations that XmlSerializer puts on the root element are
                // removed from every fragment, leaving only the surrounding whitespace.
                sb.Replace("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "");
                sb.Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
                entry = sb.ToString();
            }
            return entry;
        }

        private void ReadEntriesFromXmlReader(List<UcEventLogEntrySerializableData> entries, XmlReader xr,
                                              Predicate<UcEventLogEntrySerializableData> predicate)
        {
            // The first node's name is taken as the element name for all entries. Reading moves on
            // through siblings of that name and stops at the first sibling with another name. If
            // the first node is not a start element, nothing is read.
            if (!xr.Read()) return;
            string name = xr.Name;
            if (xr.IsStartElement(name))
            {
                do
                {
                    using (XmlReader subReader = xr.ReadSubtree())
                    {
                        var eventLogEntryData = (UcEventLogEntrySerializableData)
                                       serializer.Deserialize(subReader);
                        // Every caller in this class passes null, so each deserialized entry is
                        // kept.
                        if (predicate == null || predicate(eventLogEntryData)) entries.Add(eventLogEntryData);
                    }
                } while (xr.ReadToNextSibling(name));
            }
        }

        /// <summary>
        /// Запись события журнала в IsolatedStorage
        /// </summary>
        /// <param name="logEntry">Событие журнала</param>
        private void WriteEntryToIsolatedStorage(UcEventLogEntrySerializableData logEntry)
        {
            string entry;
            long length = 0;
            // Serialization happens before the lock is taken, so only the file append itself is
            // serialized between threads.
            entry = GetXmlRepresentation(logEntry);
            lock (locker)
            {
                FileAccessAttempts(isolatedStorage =>
                                       {
                                           using (
                                               var outputStream = new IsolatedStorageFileStream(
                                                   IsolatedStorageFileName, FileMode.Append, FileAccess.Write,
                                                   FileShare.ReadWrite, isolatedStorage))
                                           {
                                               // Append mode puts the fragment at the end of the
                                               // file, and WriteLine adds a line break after it.
                                               using (var sw = new StreamWriter(outputStream))
                                               {
                                                   sw.WriteLine(entry);
                                                   sw.Flush();
                                                   // This is read after Flush, so it includes this
                                                   // entry and gives the size of the whole file, not
                                                   // just what was written.
                                                   length = sw.BaseStream.Length;
                                               }
                                           }
                                       });
            }
            // If no attempt completed, length is still 0 and no trim is queued.
            CheckNeedTruncate(length);
        }

        /// <summary>
        /// Очищает полностью журнал
        /// </summary>
        /// <returns>Список удаленных записей</returns>
        private List<UcEventLogEntrySerializableData> ClearInternal()
        {
            var entries = new List<UcEventLogEntrySerializableData>();
            FileAccessAttempts(isolatedStorage =>
                                   {
                                       // FileShare.None keeps other openers out while the entries
                                       // are read and the length is cut to zero in the same open.
                                       using (
                                           var outputStream = new IsolatedStorageFileStream(
                                               IsolatedStorageFileName, FileMode.Open, FileAccess.ReadWrite,
                                               FileShare.None, isolatedStorage))
                                       {
                                           entries =
                                               new List<UcEventLogEntrySerializableData>(
                                                   ReadEntriesFromStream(outputStream));
                                           // This empties the file in place. The file itself
                                           // remains, so HasFile still reports it afterwards.
                                           outputStream.SetLength(0);
                                           outputStream.Flush();
                                           outputStream.Close();
                                       }
                                   });
            return entries;
        }

        /// <summary>
        /// Боремся усечением журнала :)
        /// </summary>
        private List<UcEventLogEntrySerializableData> TruncateEntriesAndSave(List<UcEventLogEntrySerializableData> entries,
                                                        Predicate<UcEventLogEntrySerialized> keepEntryCriterion)
        {
            //PreSorted
            entries.Sort((a, b) => DateTime.Compare(b.EntryTime, a.EntryTime));
            // The caller's list has just been sorted newest first, in place, so the criterion sees
            // entries in that order.
            var data = new List<string>(entries.Count);
            var truncatedEntries = new List<UcEventLogEntrySerializableData>(entries.Count);
            List<UcEventLogEntrySerializableData> resultTruncatedEntries = new List<UcEventLogEntrySerializableData>();
            // Each entry is serialized once, and the same text is both measured by the criterion
            // and, if kept, written back.
            foreach (var entryXml in entries.Select(entry => new UcEventLogEntrySerialized(entry, GetXmlRepresentation(entry))))
            {                
                if (keepEntryCriterion(entryXml)) data.Add(entryXml.XmlText);
                else truncatedEntries.Add(entryXml.Entry);
            }
            // Reversing restores oldest-first order, so the rewritten file stays chronological
            // like one built by appends. For example, with entries from 10:00, 11:00 and 12:00 and
            // room for two, 12:00 and 11:00 are kept and written as 11:00, then 12:00.
            data.Reverse();
            FileAccessAttempts(isolatedStorage =>
                                       {
                                           using (
                                               var outputStream = new IsolatedStorageFileStream(
                                                   IsolatedStorageFileName, FileMode.Append, FileAccess.Write,
                                                   FileShare.ReadWrite, isolatedStorage))
                                           {
                                               using (var sw = new StreamWriter(outputStream))
                                               {
                                                   foreach (string s in data)
                                                   {
                                                       // Fragments are written back to back without the
                                                       // line break that WriteLine adds elsewhere; the
                                                       // fragment reader needs no separator between them.
                                                       sw.Write(s);
                                                       sw.Flush();
                                                   }
                                               }
                                           }
                                           // The removed entries are reported only once the write
                                           // has completed; otherwise the method returns an empty
                                           // list.
                                           resultTruncatedEntries = truncatedEntries;
                                       });
            return resultTruncatedEntries;
        }

        /// <summary>
        /// Чтение записей журнала из потока
        /// </summary>
        /// <param name="stream">Поток с записями журнала событий</param>
        /// <returns>Перечисление записей журнала</returns>
        private IEnumerable<UcEventLogEntrySerializableData> ReadEntriesFromStream(Stream stream)
        {
            // This is the same parsing as the public StreamReader overload, applied to the raw
            // isolated storage stream that GetEntries and ClearInternal pass in.
            if (stream == null) throw new ArgumentNullException("stream");
            var entries = new List<UcEventLogEntrySerializableData>();
            using (XmlReader xr = XmlReader.Create(stream,
                                                   new XmlReaderSettings {ConformanceLevel = ConformanceLevel.Fragment}))
            {
                ReadEntriesFromXmlReader(entries, xr, null);
            }
            return entries;
        }
        #endregion
    }
}
