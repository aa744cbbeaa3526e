/*
 * Message provider that records a message in the application event log instead of displaying it.
 * It reports priority 1 and accepts only contexts flagged SaveToUcEventLog. Show builds a log
 * entry from the caption, text and category, then adjusts the entry type and text by category. It
 * then looks up the originating window by SmartPartId to attach its title and subsystem id before
 * registering the entry.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.Services;

namespace LorreNor.Uc.Infrastructure.Library.Providers
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  sealed class UcMessageEventLogProvider : IUcMessageProvider
  {
    [InjectionConstructor]
    public UcMessageEventLogProvider(IUcEventLogInternalService logService, IWindowsTreeService windowTreeService)
    {
      this.logService = logService;
      this.windowTreeService = windowTreeService;
    }

    #region IUcMessageProvider Members

    int IUcMessageProvider.Priority 
    {
        get { return 1; }
    }

    bool IUcMessageProvider.CheckSupportMessage(MessageInfoContext context)
    {
      return context.SaveToUcEventLog;
    }

    void IUcMessageProvider.Show(MessageInfoContext message, System.Windows.Forms.Form parentForm)
    {
      if (message == null)
      {
        throw new ArgumentNullException("message");
      }

      UcEventLogEntry entry = new UcEventLogEntry();
      entry.ShowMessage = false;
      // The description always lists caption, message and category, each ending with a newline, so
      // any category-specific text appended below starts on its own line.
      entry.Description = string.Format("Заголовок: {0}" + Environment.NewLine + "Сообщение: {1}" + Environment.NewLine + "Категория: {2}" + Environment.NewLine, message.Caption, message.Message, message.Category);
      entry.ApplicationFunction = "Автоматическое сохранение сообщения.";
      entry.EntryType = EventLogEntryType.Information;

      // Question appends the offered buttons and the user's dialog result. Error and Exclamation
      // only change the entry type to Error or Warning, and any other category stays Information.
      switch (message.Category)
      {
        case MessageCategory.Question:
            entry.Description += string.Format("Предложенные кнопки: {0}" + Environment.NewLine + "Выбор пользователя: {1}", message.Buttons, message.DialogResult);
            break;

        case MessageCategory.Error:
            entry.EntryType = EventLogEntryType.Error;
            break;

        case MessageCategory.Exclamation:
            entry.EntryType = EventLogEntryType.Warning;
            break;
      }

      // Guid.Empty is logged as the subsystem when no window matches the SmartPartId, and the
      // window name is then left unset.
      Guid subsystemId = Guid.Empty;

      IWindowInfo windowInfo;
      if (windowTreeService.TryGetWindow(message.SmartPartId, out windowInfo))
      {
        entry.WindowName = windowInfo.WindowTitle;
        // Relies on the found window being a WindowInfo, since only that type carries SubsystemId;
        // any other IWindowInfo makes this cast throw InvalidCastException.
        subsystemId = ((WindowInfo)windowInfo).SubsystemId;
      }

      // Метод записи в журнал не должен отображать сообщение пользователю
      logService.RegisterEntry(subsystemId, entry);
    }

    #endregion

    private readonly IUcEventLogInternalService logService;
    private readonly IWindowsTreeService windowTreeService;
  }
}
