/*
 * Keeps every registered options set in memory, grouped by internal subsystem id and keyed by each
 * set's short name, and stores each set as its own UTF-16 XML file under the Options directory of
 * the user's per-assembly isolated storage. AddDataContext registers a set, freezes it and reads
 * its stored values at once. The Read and Save overloads cover all sets, one subsystem's sets or
 * one named set, and merge the per-set error journals into a single error message. The two private
 * journal methods do the file work, and a failed read can ask the user whether to rewrite the file
 * from the set's current values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Services;
using OptionsContext = System.Collections.Generic.Dictionary<string, LorreNor.Uc.Infrastructure.Interface.Contexts.OptionsDataContextBase>;

namespace LorreNor.Uc.Infrastructure.Library
{
	/// <summary>
	/// Этим сервисом организовывается централизованное хранилище наборов настроек подсистем.
	/// </summary>
	class UcOptionsInternalService : IUcOptionsInternalService
	{
		/// <summary>
		/// Имя директории в которой область хранения настроек подсистем
		/// </summary>
		private const string OptionsStorageDirectory = "Options";

		readonly IUcMessageService messageService;
		/// <summary>
		/// Subsystem id to its sets by short name; an id only enters through AddDataContext, so
		/// GetCount and the Read and Save overloads that index it directly throw
		/// KeyNotFoundException for an id with no set yet.
		/// </summary>
		private readonly Dictionary<Guid, OptionsContext> optionSetsCollection;
		/// <summary>
		/// Reverse link from a subsystem's info context to its id, added in the same step that
		/// gives optionSetsCollection a new id; it backs SubsystemInfoContexts and the lookups by
		/// info context.
		/// </summary>
		private readonly Dictionary<SubsystemInstanceInfoContext, Guid> subsystemInfoLinkToGuid;
		readonly ISubsystemManagerService subsysteminfo;

		[InjectionConstructor]
        public UcOptionsInternalService(IUcMessageService messageService,
            ISubsystemManagerService subsysteminfo)
		{
			this.messageService = messageService;
			this.subsysteminfo = subsysteminfo;
			optionSetsCollection = new Dictionary<Guid, OptionsContext>();
			subsystemInfoLinkToGuid = new Dictionary<SubsystemInstanceInfoContext, Guid>();
		}

		/// <summary>
		/// The first set for an id creates its inner dictionary with room for five sets and links
		/// the id's info context. A second set with the same ShortName makes Add throw
		/// ArgumentException before the set is frozen or read. If the info context is already
		/// linked to another id, the link Add throws after the empty inner dictionary was stored.
		/// </summary>
		public void AddDataContext(Guid internalSubsystemId, OptionsDataContextBase context)
		{
			if (!optionSetsCollection.ContainsKey(internalSubsystemId)) {
				optionSetsCollection.Add(internalSubsystemId, new OptionsContext(5));
				subsystemInfoLinkToGuid.Add(subsysteminfo.GetInfo(internalSubsystemId).Info, internalSubsystemId);
			}
			optionSetsCollection[internalSubsystemId].Add(context.ShortName, context);
			// Reading right after registration loads any previously saved values; read problems
			// caught inside the journal are shown through the message service rather than thrown.
			context.Freeze();
			Read(internalSubsystemId, context.ShortName);
		}

		public OptionsDataContextBase Get(Guid internalSubsystemId, string name)
		{
			OptionsDataContextBase options;
			// A missing subsystem or set name throws KeyNotFoundException naming the subsystem by
			// Name.
			if (TryGet(internalSubsystemId, name, out options)) return options;
			string subsystemName = GuidToName(internalSubsystemId);
			throw new KeyNotFoundException(string.Format(
				"В коллекции настроек подсистемы [{0}] не найден набор настроек с именем [{1}].", subsystemName, name));
		}


		public bool TryGet(Guid internalSubsystemId, string name, out OptionsDataContextBase options)
		{
			options = null;
			OptionsContext collection;
			// Short-circuits: options stays null for an unknown id, and the inner TryGetValue sets
			// it to null for a missing name.
			return optionSetsCollection.TryGetValue(internalSubsystemId, out collection) &&
				collection.TryGetValue(name, out options);
		}

		public int Count
		{
			get
			{
				// Total sets over all subsystems, e.g. subsystems holding 3 and 2 sets give 5.
				return optionSetsCollection.Keys.Sum(item => optionSetsCollection[item].Count);
			}
		}


		public int GetCount(Guid internalSubsystemId)
		{
			return optionSetsCollection[internalSubsystemId].Count;
		}


		public IEnumerable<OptionsDataContextBase> GetAll(Guid internalSubsystemId)
		{
			OptionsContext collection;
			// An unknown id yields an empty array instead of throwing; a known id returns the live
			// Values view, so later additions appear in it.
			return optionSetsCollection.TryGetValue(internalSubsystemId, out collection)
				? collection.Values
				: new OptionsDataContextBase[0];
		}


		public IEnumerable<OptionsDataContextBase> GetAll()
		{
			// Initial capacity is the subsystem count, not the set count; the list grows as
			// needed.
			var keys = new List<OptionsDataContextBase>(optionSetsCollection.Count);
			foreach (var item in optionSetsCollection) {
				keys.AddRange(item.Value.Values);
			}
			return keys;
		}


		/// <summary>
		/// Saves every set of every subsystem, puts each non-empty journal under a header naming
		/// set and subsystem by UfName, and shows one error only if anything was journaled. An
		/// exception rethrown by SaveAndReturnErrorJournal ends the loop and no message is shown.
		/// </summary>
		public void Save()
		{
			var journal = new System.Text.StringBuilder();
			foreach (var id in optionSetsCollection.Keys) {
				foreach (OptionsDataContextBase context in optionSetsCollection[id].Values) {
					string optionSetJournal = SaveAndReturnErrorJournal(id, context);
					if (optionSetJournal.Length <= 0) continue;
					journal.AppendLine(string.Format("Ошибка чтения набора настроек [{0}] подсистемы [{1}]",
						context.UfName, GuidToUfName(id)));
					journal.AppendLine(optionSetJournal);
					journal.AppendLine();
				}
			}
			if (journal.Length > 0) {
				messageService.ShowError(new MessageInfoContext("Ошибка сервиса настроек", journal.ToString(),
					MessageCategory.Error));
			}
		}


		/// <summary>
		/// A set whose read led to a recreated file still contributes its journal, so the error
		/// message follows the question dialog.
		/// </summary>
		public void Read()
		{
			var journal = new System.Text.StringBuilder();
			foreach (var id in optionSetsCollection.Keys) {
				foreach (OptionsDataContextBase context in optionSetsCollection[id].Values) {
					string optionSetJournal = ReadAndReturnErrorJournal(id, context);
					if (optionSetJournal.Length <= 0) continue;
					journal.AppendLine(string.Format("Ошибка чтения набора настроек [{0}] подсистемы [{1}]",
						context.UfName, GuidToUfName(id)));
					journal.AppendLine(optionSetJournal);
					journal.AppendLine();
				}
			}
			if (journal.Length > 0) {
				messageService.ShowError(new MessageInfoContext("Ошибка сервиса настроек", journal.ToString(),
					MessageCategory.Error));
			}
		}


		public void Read(Guid internalSubsystemId)
		{
			var journal = new System.Text.StringBuilder();
			foreach (OptionsDataContextBase context in optionSetsCollection[internalSubsystemId].Values) {
				string optionSetJournal = ReadAndReturnErrorJournal(internalSubsystemId, context);
				if (optionSetJournal.Length <= 0) continue;
				journal.AppendLine(string.Format("Ошибка чтения набора настроек [{0}] подсистемы [{1}]", context.UfName,
					GuidToUfName(internalSubsystemId)));
				journal.AppendLine(optionSetJournal);
				journal.AppendLine();
			}
			if (journal.Length > 0) {
				messageService.ShowError(new MessageInfoContext("Ошибка сервиса настроек", journal.ToString(),
					MessageCategory.Error));
			}
		}


		public void Save(Guid internalSubsystemId)
		{
			var journal = new System.Text.StringBuilder();
			foreach (OptionsDataContextBase context in optionSetsCollection[internalSubsystemId].Values) {
				string optionSetJournal = SaveAndReturnErrorJournal(internalSubsystemId, context);
				if (optionSetJournal.Length <= 0) continue;
				journal.AppendLine(string.Format("Ошибка чтения набора настроек [{0}] подсистемы [{1}]", context.UfName,
					GuidToUfName(internalSubsystemId)));
				journal.AppendLine(optionSetJournal);
				journal.AppendLine();
			}
			if (journal.Length > 0) {
				messageService.ShowError(new MessageInfoContext("Ошибка сервиса настроек", journal.ToString(),
					MessageCategory.Error));
			}
		}


		/// <summary>
		/// An unknown id throws from the indexer, while an unknown name for a known id returns
		/// quietly without reading or reporting.
		/// </summary>
		public void Read(Guid internalSubsystemId, string name)
		{
			var journal = new System.Text.StringBuilder();
			OptionsContext collection = optionSetsCollection[internalSubsystemId];
			if (!collection.ContainsKey(name)) return;
			string optionSetJournal = ReadAndReturnErrorJournal(internalSubsystemId, collection[name]);
			if (optionSetJournal.Length > 0) {
				journal.AppendLine(string.Format("Ошибка чтения набора настроек [{0}] подсистемы [{1}]",
					optionSetsCollection[internalSubsystemId][name].UfName, GuidToUfName(internalSubsystemId)));
				journal.AppendLine(optionSetJournal);
				journal.AppendLine();
			}
			if (journal.Length > 0) {
				messageService.ShowError(new MessageInfoContext("Ошибка сервиса настроек", journal.ToString(),
					MessageCategory.Error));
			}
		}

		public void Save(Guid internalSubsystemId, string name)
		{
			var journal = new System.Text.StringBuilder();
			OptionsContext collection = optionSetsCollection[internalSubsystemId];
			if (!collection.ContainsKey(name)) return;
			string optionSetJournal = SaveAndReturnErrorJournal(internalSubsystemId, collection[name]);
			if (optionSetJournal.Length > 0) {
				journal.AppendLine(string.Format("Ошибка чтения набора настроек [{0}] подсистемы [{1}]",
					collection[name].UfName, GuidToUfName(internalSubsystemId)));
				journal.AppendLine(optionSetJournal);
				journal.AppendLine();
			}
			if (journal.Length > 0) {
				messageService.ShowError(new MessageInfoContext("Ошибка сервиса настроек", journal.ToString(),
					MessageCategory.Error));
			}
		}

		public IEnumerable<SubsystemInstanceInfoContext> SubsystemInfoContexts
		{
			get { return subsystemInfoLinkToGuid.Keys; }
		}

		/// <summary>
		/// Translates the info context to its id and defers to GetAll(Guid); an unregistered info
		/// context throws ArgumentOutOfRangeException rather than giving an empty list.
		/// </summary>
		public IEnumerable<OptionsDataContextBase> GetAll(SubsystemInstanceInfoContext subsystemInstanceInfo)
		{
			if (!subsystemInfoLinkToGuid.ContainsKey(subsystemInstanceInfo))
				throw new ArgumentOutOfRangeException("subsystemInstanceInfo", 
					"Соответствующая подсистема не найдена в списке зарегистрированных в сервисе настроек подсистем");
			return GetAll(subsystemInfoLinkToGuid[subsystemInstanceInfo]);
		}

		public string GetSubsystemSpecialUfName(SubsystemInstanceInfoContext subsystemInstanceInfo)
		{
			if (!subsystemInfoLinkToGuid.ContainsKey(subsystemInstanceInfo))
				throw new ArgumentOutOfRangeException("subsystemInstanceInfo",
					"Соответствующая подсистема не найдена в списке зарегистрированных в сервисе настроек подсистем");
			return subsysteminfo.GetInfo(subsystemInfoLinkToGuid[subsystemInstanceInfo]).Info.
				PresentationContext.UcTitle;
		}

		#region Private methods
		/// <summary>
		/// Name feeds file paths and exception text; UfName below feeds user-facing messages.
		/// </summary>
		private string GuidToName(Guid internalSubsystemId)
		{
			return subsysteminfo.GetInfo(internalSubsystemId).Info.Name;
		}

		private string GuidToUfName(Guid internalSubsystemId)
		{
			return subsysteminfo.GetInfo(internalSubsystemId).Info.UfName;
		}

		private string GetFragmentFilePath(Guid internalSubsystemId, string shortName)
		{
			string internalSubsystemName = GuidToName(internalSubsystemId);
			return GetFragmentFilePath(internalSubsystemName, shortName);
		}


		/// <summary>
		/// Builds "&lt;name&gt;-&lt;shortName&gt;.xml", replaces each character invalid in a file
		/// name with '0' and places it under Options. For example name "Core" and short name "A/B"
		/// give Options\Core-A0B.xml on Windows; since separators are replaced too, the file always
		/// sits directly in Options.
		/// </summary>
		private string GetFragmentFilePath(string internalSubsystemName, string shortName)
		{
			var fileName = new System.Text.StringBuilder(
				string.Format("{0}-{1}.xml", internalSubsystemName, shortName));
			foreach (char c in System.IO.Path.GetInvalidFileNameChars()) {
				fileName.Replace(c, '0');
			}
			return System.IO.Path.Combine(OptionsStorageDirectory, fileName.ToString());
		}


		/// <summary>
		/// FileMode.Create truncates any earlier file, and the UTF-16 writer matches the encoding
		/// ReadAndReturnErrorJournal reads with. The Options directory is created first if missing.
		/// An empty result means every setting was written.
		/// </summary>
		private string SaveAndReturnErrorJournal(Guid internalSubsystemId, OptionsDataContextBase context)
		{
			var errorList = new System.Text.StringBuilder();
			string isolatedStorageFragmentFilePath = GetFragmentFilePath(internalSubsystemId, context.ShortName);
			System.IO.IsolatedStorage.IsolatedStorageFile isolatedStorage =
				System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForAssembly();
			if (isolatedStorage.GetDirectoryNames(OptionsStorageDirectory).Length == 0) {
				isolatedStorage.CreateDirectory(OptionsStorageDirectory);
			}
			using (System.IO.IsolatedStorage.IsolatedStorageFileStream isolatedFile =
				new System.IO.IsolatedStorage.IsolatedStorageFileStream(isolatedStorageFragmentFilePath,
					System.IO.FileMode.Create, isolatedStorage)) {
				using (var xml = new System.Xml.XmlTextWriter(isolatedFile, System.Text.Encoding.Unicode)) {
					// SerializationException and InvalidCastException for a setting only add a
					// journal line; any other error closes writer and stream so the open file can
					// be deleted, removes the partly written file and rethrows to the caller.
					context.Serialize(xml, error => {
						// если в журнале ошибка, значит не удалось сохранить запись.
						// Если Exception, то что-то более конкретное. Прерываем выполнение.
						if (error.Value is System.Runtime.Serialization.SerializationException
							|| error.Value is System.InvalidCastException) {
							errorList.AppendLine(string.Format("    Ошибка сохранения настройки [{0}]", error.Key.UfName));
						} else {
							xml.Close();
							isolatedFile.Close();
							isolatedStorage.DeleteFile(isolatedStorageFragmentFilePath);
							throw error.Value;
						}
					});
				}
			}
			return errorList.ToString();
		}


		/// <summary>
		/// When the Options directory or this set's file does not exist yet, nothing is read and an
		/// empty journal returns, so a first run keeps the set's in-memory values.
		/// </summary>
		private string ReadAndReturnErrorJournal(Guid internalSubsystemId, OptionsDataContextBase context)
		{
			string isolatedStorageFragmentFilePath;
			var errorList = new System.Text.StringBuilder();
			System.IO.IsolatedStorage.IsolatedStorageFile isolatedStorage =
				System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForAssembly();
			isolatedStorageFragmentFilePath = GetFragmentFilePath(internalSubsystemId, context.ShortName);
			if (isolatedStorage.GetDirectoryNames(OptionsStorageDirectory).Length != 0) {
				if (isolatedStorage.GetFileNames(isolatedStorageFragmentFilePath).Length != 0) {
					try {
						using (System.IO.IsolatedStorage.IsolatedStorageFileStream isolatedFile =
							new System.IO.IsolatedStorage.IsolatedStorageFileStream(isolatedStorageFragmentFilePath,
								System.IO.FileMode.Open, isolatedStorage)) {
							using (System.IO.TextReader textReader = new System.IO.StreamReader(isolatedFile, System.Text.Encoding.Unicode)) {
								using (var xml = new System.Xml.XmlTextReader(textReader)) {
									// InvalidCastException and FormatException for one setting are
									// journaled by its UfName; any other error is rethrown out of
									// Deserialize into the catch below, which records only the
									// exception type.
									context.Deserialize(xml, error => {
										// если в журнале ошибка типа преобразования, значит не удалось прочесть запись.
										// Если Exception, то что-то более конкретное. Прерываем выполнение.
										if (error.Value is System.InvalidCastException || error.Value is System.FormatException) {
											errorList.AppendLine(string.Format("Ошибка чтения настройки [{0}]", error.Key.UfName));
										} else {
											throw error.Value;
										}
									});
								}
							}
						}
					} catch (Exception ex) {
						errorList.AppendFormat("Возникла непредвиденная ситуация при чтении файла настроек. " +
							"Тип исключения: [{0}]; ", ex.GetType());
						errorList.AppendLine();
					}
					// Any journaled problem asks the user whether to rewrite the file from the
					// set's current values. On Yes the save outcome is appended, so the journal
					// stays non-empty and the caller still reports it; on No the file is left
					// unchanged.
					if (errorList.Length > 0) {
						var messageInfoContext = new MessageInfoContext("Пересоздание файла настроек",
							string.Format("Произошел сбой при чтении набора настроек [{0}] подсистемы [{1}]. " +
							"Пересоздать файл с настройками? ",
							context.UfName, subsysteminfo.GetInfo(internalSubsystemId).Info.UfName),
							MessageCategory.Question) { Buttons = MessageBoxButtons.YesNo };
						if (messageService.ShowQuestion(messageInfoContext) == DialogResult.Yes) {
							errorList.AppendLine("Пользователь запросил пересоздание файла настроек. ");
							string saveJournal = SaveAndReturnErrorJournal(internalSubsystemId, context);
							if (saveJournal.Length > 0) {
								errorList.AppendLine("При пересоздании файла настроек возникли следующие ошибки:");
								errorList.AppendLine(saveJournal);
							} else {
								errorList.AppendLine("Пересоздание файла выполнено успешно");
							}
						}
					}
				}
			}
			return errorList.ToString();
		}

		#endregion
	}
}
