using System.Diagnostics;
using LorreNor.Alerting;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// Информация о сообщении, отображаемом в панели сообщений подсистемы.
    /// </summary>
    internal sealed class AlertInfo
    {
        /// <summary>
        /// Признак отображения панели сообщений.
        /// </summary>
        public bool ShowAlertPanel { get; set; }

        /// <summary>
        /// Тип сообщения.
        /// </summary>
        public TraceEventType EventType { get; set; }

        /// <summary>
        /// Краткое сообщение.
        /// </summary>
        public string ShortMessage { get; set; }

        /// <summary>
        /// Подробное сообщение.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Признак отображения индикатора выполнения.
        /// </summary>
        public bool ShowProgress { get; set; }

        /// <summary>
        /// Состояние панели задач.
        /// </summary>
        public TaskPanelState TaskPanelState { get; set; }

        /// <summary>
        /// Кнопки, отображаемые в панели сообщений.
        /// </summary>
        public AlertButton Button { get; set; }

        /// <summary>
        /// Возможность закрыть сообщение.
        /// </summary>
        public bool CanDismiss { get; set; }
    }
}
