/*
 * Presenter for the journal window that builds a ribbon tab of five command buttons and fills the
 * view from the local log store through the internal log service. The handlers refresh, clear or
 * truncate the store, save it to a file, or load entries from a chosen file. Clear, truncate and
 * save are enabled each time the store is shown and disabled after a file is loaded. Each change
 * to these states is followed by a visual refresh for the context's id. The Context property must
 * be set before OnLoad, because both the ribbon build and the loading steps read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Uc.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.SmartParts;
using LorreNor.Uc.Infrastructure.Interface.UI;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Interface.Services;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Diagnostics;

namespace LorreNor.Uc.Infrastructure.Layout.UcEventLog
{
	/// <summary>
	/// Реализация презентера для ISmartPartInfo.
	/// </summary>
	internal class UcEventLogPresenter : Presenter<UcEventLogView>, ISmartPartInfo, IWindowEventsSubscriber
	{
		/// <summary>
		/// Supplies the stored entries, reads and writes them as a stream, and performs Clear and
		/// Truncate.
		/// </summary>
		readonly IUcEventLogInternalService usEventLogInternalService;
		readonly IUcVisualStatePrivateService ucVisualStateService;
		readonly IUcCommandService commandService;

		/// <summary>
		/// Holds the ribbon elements, the resource manager name, the window title and the id used
		/// for visual refreshes.
		/// </summary>
		PresentationContext context;

		UcRibbonButtonToolContext saveAllButton;
		UcRibbonButtonToolContext clearButton;
		UcRibbonButtonToolContext truncateButton;

		[InjectionConstructor]
		public UcEventLogPresenter(
			IUcEventLogInternalService logService,
			IUcVisualStatePrivateService ucVisualStateService,
			IUcCommandService commandService)
		{
			this.usEventLogInternalService = logService;
			this.ucVisualStateService = ucVisualStateService;
			this.commandService = commandService;
		}

		#region IPresenter<IWindowPart> Members

		public PresentationContext Context
		{
			get { return this.context; }
			set { this.context = value; }
		}

		private void PrepareRibbonMenu()
		{
			// If the context already holds visualization elements, the menu is left as it is, so a
			// repeated OnLoad adds no duplicate buttons or tab.
			if (context.UiVisualizationCollection.Count > 0) return;

			this.context.ResourceManagerName = "RecourceManager: LorreNor.Uc.Infrastructure.Resources";

			UcRibbonButtonToolContext refreshButton = new UcRibbonButtonToolContext(context, "btn:Refresh", "command:UnifiedClient.CAI.Layout.JournalRefresh")
			{
				Text = "Обновить",
				LargeImageName = "RefreshLog24",
				SmallImageName = "RefreshLog12",
			};

			this.clearButton = new UcRibbonButtonToolContext(context, "btn:Clear", "command:UnifiedClient.CAI.Layout.JournalClear")
			{
				Text = "Очистить",
				LargeImageName = "ClearLog24",
				SmallImageName = "ClearLog12",
			};

			this.truncateButton = new UcRibbonButtonToolContext(context, "btn:Truncate", "command:UnifiedClient.CAI.Layout.JournalTruncate")
			{
				Text = "Усечь",
				LargeImageName = "TruncateLog24",
				SmallImageName = "TruncateLog12",
			};

			this.saveAllButton = new UcRibbonButtonToolContext(context, "btn:SaveAll", "command:UnifiedClient.CAI.Layout.JournalSaveAll")
			{
				Text = "Сохранить",
				LargeImageName = "Save24",
				SmallImageName = "Save14",
			};

			UcRibbonButtonToolContext readAllButton = new UcRibbonButtonToolContext(context, "btn:ReadAll", "command:UnifiedClient.CAI.Layout.JournalReadAll")
			{
				Text = "Загрузить",
				LargeImageName = "Open24",
				SmallImageName = "Open14",
			};

			UcRibbonTabContext tab = new UcRibbonTabContext(context, "JournalTab") { Text = "Журнал ЕКП" };
			UcRibbonGroupContext group = tab.AddGroup("groupAll");
			group.Text = "";
			// IsFirstInGroup is set on refresh, clear and save, so the five tools form three runs:
			// refresh alone, clear with truncate, and save with load.
			group.ToolList.AddRange(
				new[] { 
					new UcRibbonToolInstanceSettings(refreshButton.ItemName, UcRibbonToolSize.Large) { IsFirstInGroup = true },
					new UcRibbonToolInstanceSettings(clearButton.ItemName, UcRibbonToolSize.Large) { IsFirstInGroup = true },
					new UcRibbonToolInstanceSettings(truncateButton.ItemName, UcRibbonToolSize.Large),
					new UcRibbonToolInstanceSettings(saveAllButton.ItemName, UcRibbonToolSize.Large) { IsFirstInGroup = true },
					new UcRibbonToolInstanceSettings(readAllButton.ItemName, UcRibbonToolSize.Large),
				}
				);

			// The tab's tool list names the buttons only by ItemName, so the buttons are
			// registered in the same collection, and ActiveMenuTab then selects this tab.
			this.context.UiVisualizationCollection.AddRange(
				new VisualizationElementBase[] { refreshButton, saveAllButton, clearButton, truncateButton, readAllButton, tab });
			this.context.ActiveMenuTab = tab.ItemName;
		}

		private void LoadLocalJournal()
		{
			// 2000 is only the starting capacity, and the list grows past it when the store holds
			// more entries.
			List<UcEventLogEntryDataView> list = new List<UcEventLogEntryDataView>(2000);
			list.AddRange(
				usEventLogInternalService.GetEntries().Select(item => new UcEventLogEntryDataView(item)));

			// These three commands are turned back on here because loading a file turns them off;
			// the refresh that follows applies the new states to the ribbon.
			commandService.SetCommandEnabled(WorkItem, "command:UnifiedClient.CAI.Layout.JournalClear", true);
			commandService.SetCommandEnabled(WorkItem, "command:UnifiedClient.CAI.Layout.JournalTruncate", true);
			commandService.SetCommandEnabled(WorkItem, "command:UnifiedClient.CAI.Layout.JournalSaveAll", true);

			ucVisualStateService.DoRefreshVisualEnvironment(this.context.Id);

			View.SetCaption("Записи журнала из хранилища ЕКП.");
			View.LoadEntries(list);
		}

		#endregion

		#region ISmartPartInfo Members

		public string Description
		{
			get { return string.Empty; }
			set { }
		}

		public string Title
		{
			get { return string.Empty; }
			set { }
		}

		#endregion

		#region IWindowEventsSubscriber Members

		public void OnLoad()
		{
			// The ribbon is built before loading, so the tab and buttons exist when
			// LoadLocalJournal changes command states and refreshes the visuals.
			PrepareRibbonMenu();
			LoadLocalJournal();
		}
		public void OnActivate()
		{ }
		public void OnDeactivate()
		{ }
		public void OnBeforeClosing(LorreNor.Uc.Infrastructure.Interface.Contexts.WindowCloseContextBase closeContext, System.ComponentModel.CancelEventArgs eventArgs)
		{
		}
		public void OnChildClosed(LorreNor.Uc.Infrastructure.Interface.Contexts.WindowCloseContextBase closeContext)
		{ }

		public void OnClosing(LorreNor.Uc.Infrastructure.Interface.Contexts.WindowCloseContextBase closeContext, System.ComponentModel.CancelEventArgs eventArgs)
		{ }

		public void OnClosed(LorreNor.Uc.Infrastructure.Interface.Contexts.WindowCloseContextBase closeContext)
		{
			// Passing an empty list clears the entries the view displays when the window closes.
			View.LoadEntries(new List<UcEventLogEntryDataView>());
		}

		public void OnUnload()
		{ }

		#endregion

		[CommandHandler("command:UnifiedClient.CAI.Layout.JournalReadAll")]
		public void JournalReadAllCommand(object sender, EventArgs e)
		{
			// The confirmation is shown even when the view is empty.
			MessageInfoContext msgCtx = new MessageInfoContext()
			{
				Caption = "Открытие сохраненного файла журнала",
				Category = MessageCategory.Question,
				DefaultButton = MessageBoxDefaultButton.Button2,
				Buttons = MessageBoxButtons.YesNo,
				DisplayMode = MessageDisplayMode.ShowMessage,
				MessageBoxIcon = MessageBoxIcon.Exclamation,
				Message = "Форма просмотра журнала содержит данные."
				+ Environment.NewLine
				+ "Нажав <Да> текущие данные будут выгруженны и "
				+ Environment.NewLine
				+ "загружены данные из выбранного файла.",
			};

			UcMessageService.ShowQuestion(msgCtx);
			// Only an explicit No stops the load; any other result continues to the file dialog.
			if (msgCtx.DialogResult == DialogResult.No) return;

			OpenFileDialog openFileDialog = new OpenFileDialog()
			{
				CheckFileExists = true,
				Multiselect = false,
			};

			// A cancelled dialog returns here, so the view keeps the entries it already shows.
			if (openFileDialog.ShowDialog() != DialogResult.OK) return;

			try
			{
				List<UcEventLogEntrySerializableData> listData;
				// FileShare.None opens the file exclusively; a file already held by another
				// process fails with IOException and is reported by that catch block.
				using (FileStream fs = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.None))
				{
					using (StreamReader sr = new StreamReader(fs))
					{
						// The entries are copied into a list inside the using blocks, so reading
						// is finished before the reader and stream are disposed.
						listData = new List<UcEventLogEntrySerializableData>(
							usEventLogInternalService.ReadEntriesFromStream(sr)
							);
					}
				}

				List<UcEventLogEntryDataView> list = new List<UcEventLogEntryDataView>(2000);
				list.AddRange(
					listData.Select(item => new UcEventLogEntryDataView(item)));

				// While a file's entries are shown, clear, truncate and save are disabled; Refresh
				// reloads the store and turns them back on.
				commandService.SetCommandEnabled(WorkItem, "command:UnifiedClient.CAI.Layout.JournalClear", false);
				commandService.SetCommandEnabled(WorkItem, "command:UnifiedClient.CAI.Layout.JournalTruncate", false);
				commandService.SetCommandEnabled(WorkItem, "command:UnifiedClient.CAI.Layout.JournalSaveAll", false);

				ucVisualStateService.DoRefreshVisualEnvironment(this.context.Id);

				View.SetCaption(string.Format("Записи файла: [{0}].", openFileDialog.FileName));
				View.LoadEntries(list);
			}
			catch (XmlException)
			{
				UcEventLogEntry entry = new UcEventLogEntry()
				{
					ShowMessage = true,
					WindowName = this.context.WindowTitle,
					ApplicationFunction = "Чтение данных журнала из файла",
					Category = "System",
					EntryType = EventLogEntryType.Error,
					Description = string.Format("Ошибка чтения данных журнала из файла: [{0}]."
							+ Environment.NewLine
							+ " Файл имеет неправильную структуру или данные.", openFileDialog.FileName),
				};

				entry.AddParameters(
					new UcEventLogEntryParameter() { Name = "FileName", Value = openFileDialog.FileName });

				UcEventLogService.RegisterEntry(entry);
			}
			catch (IOException)
			{
				UcEventLogEntry entry = new UcEventLogEntry()
				{
					ShowMessage = true,
					WindowName = this.context.WindowTitle,
					ApplicationFunction = "Чтение данных журнала из файла",
					Category = "System",
					EntryType = EventLogEntryType.Error,
					Description = string.Format("Ошибка (ввода/вывода) чтения данных журнала из файла: [{0}]."
							+ Environment.NewLine
							+ " Возможно файл заблокирован другим процессом.", openFileDialog.FileName),
				};

				entry.AddParameters(
					new UcEventLogEntryParameter() { Name = "FileName", Value = openFileDialog.FileName });

				UcEventLogService.RegisterEntry(entry);
			}
			catch (Exception exc)
			{
				UcMessageService.ShowError(
					new MessageInfoContext(
						"Ошибка",
						string.Format("Ошибка открытия файла: [{0}] данных журнала.",
								openFileDialog.FileName)));

				Exception reThrown;
				if (UcExceptionPolicy.HandleException(exc, string.Empty, out reThrown))
					throw reThrown;
			}
		}

		[CommandHandler("command:UnifiedClient.CAI.Layout.JournalSaveAll")]
		public void JournalSaveAllCommand(object sender, EventArgs e)
		{
			// The dialog result is checked first, so Cancel writes nothing.
			SaveFileDialog openFileDialog = new SaveFileDialog();
			if (openFileDialog.ShowDialog() != DialogResult.OK) return;

			// The entries come from the local store, not from the view, and the list is filled
			// before the target file is created.
			List<UcEventLogEntrySerializableData> listData = new List<UcEventLogEntrySerializableData>(
				usEventLogInternalService.GetEntries());
			try
			{
				// FileMode.Create makes a new file or truncates an existing one before the entries
				// are written.
				using (FileStream fs = new FileStream(openFileDialog.FileName, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					using (StreamWriter sw = new StreamWriter(fs))
					{
						usEventLogInternalService.WriteEntriesToStream(listData, sw);
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				UcEventLogEntry entry = new UcEventLogEntry()
				{
					ShowMessage = true,
					WindowName = this.context.WindowTitle,
					ApplicationFunction = "Cохранения данных журнала в файл",
					Category = "System",
					EntryType = EventLogEntryType.Error,
					Description = string.Format("Ошибка (ввода/вывода) сохранения данных журнала в файл: [{0}]."
							+ Environment.NewLine
							+ " Возможно файл доступен только по чтению, или у Вас недостаточно прав.",
							openFileDialog.FileName),
				};

				entry.AddParameters(
					new UcEventLogEntryParameter() { Name = "FileName", Value = openFileDialog.FileName });

				UcEventLogService.RegisterEntry(entry);
			}
			catch (IOException)
			{
				UcEventLogEntry entry = new UcEventLogEntry()
				{
					ShowMessage = true,
					WindowName = this.context.WindowTitle,
					ApplicationFunction = "Cохранения данных журнала в файл",
					Category = "System",
					EntryType = EventLogEntryType.Error,
					Description = string.Format("Ошибка (ввода/вывода) сохранения данных журнала в файл: [{0}]."
							+ Environment.NewLine
							+ " Возможно файл заблокирован другим процессом.",
							openFileDialog.FileName),
				};

				entry.AddParameters(
					new UcEventLogEntryParameter() { Name = "FileName", Value = openFileDialog.FileName });

				UcEventLogService.RegisterEntry(entry);
			}
			catch (Exception exc)
			{
				UcMessageService.ShowError(
					new MessageInfoContext(
						"Ошибка",
						string.Format("Ошибка сохранения данных журнала в файл: [{0}]", openFileDialog.FileName)));

				Exception reThrown;
				if (UcExceptionPolicy.HandleException(exc, string.Empty, out reThrown))
					throw reThrown;
			}
		}

		[CommandHandler("command:UnifiedClient.CAI.Layout.JournalRefresh")]
		public void JournalRefreshCommand(object sender, EventArgs e)
		{
			// Reloading the store also re-enables clear, truncate and save after a file has been
			// viewed.
			LoadLocalJournal();
		}

		[CommandHandler("command:UnifiedClient.CAI.Layout.JournalTruncate")]
		public void JournalTruncateCommand(object sender, EventArgs e)
		{
			MessageInfoContext msgCtx = new MessageInfoContext()
			{
				Caption = "Очистка журнала",
				Category = MessageCategory.Question,
				DefaultButton = MessageBoxDefaultButton.Button2,
				Buttons = MessageBoxButtons.YesNo,
				DisplayMode = MessageDisplayMode.ShowMessage,
				MessageBoxIcon = MessageBoxIcon.Exclamation,
				Message = "Данная операция удаляет устаревшие записи журнала."
				+ Environment.NewLine
				+ "Продолжить?",
			};

			UcMessageService.ShowQuestion(msgCtx);
			// As with the other prompts, only an explicit No cancels.
			if (msgCtx.DialogResult == DialogResult.No) return;

			// The service decides which entries count as outdated; the reload afterwards shows
			// what remains.
			usEventLogInternalService.Truncate();
			LoadLocalJournal();
		}

		[CommandHandler("command:UnifiedClient.CAI.Layout.JournalClear")]
		public void JournalClearCommand(object sender, EventArgs e)
		{
			MessageInfoContext msgCtx = new MessageInfoContext()
			{
				Caption = "Очистка журнала",
				Category = MessageCategory.Question,
				DefaultButton = MessageBoxDefaultButton.Button2,
				Buttons = MessageBoxButtons.YesNo,
				DisplayMode = MessageDisplayMode.ShowMessage,
				MessageBoxIcon = MessageBoxIcon.Exclamation,
				Message = "Данная операция полность удаляет записи журнала."
				+ Environment.NewLine
				+ "Продолжить?",
			};

			UcMessageService.ShowQuestion(msgCtx);
			if (msgCtx.DialogResult == DialogResult.No) return;

			// Clear removes all stored entries, and the reload then shows the empty store with its
			// commands still enabled.
			usEventLogInternalService.Clear();
			LoadLocalJournal();
		}
	}
}
