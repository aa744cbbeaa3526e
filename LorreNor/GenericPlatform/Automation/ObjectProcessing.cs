using System.Diagnostics;

namespace LorreNor.GenericPlatform.Automation;
public class ObjectProcessing
{
    /// <summary>
    /// Batch name used for preview processing. It is a fixed key, so changing the text breaks any
    /// lookup that matches on it.
    /// </summary>
    public const string PreviewBatchName = "PreviewProcessingBatchName";
}

/// <summary>
/// Describes one processing event, with a short message for users and a separate technical message
/// for support staff.
/// </summary>
public class ObjectProcessingEventInfo
{
    public ObjectProcessingEventInfo(TraceEventType eventType)
    {
        EventType = eventType;
    }

    /// <summary>
    ///     Имя.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    ///     Тип события.
    /// </summary>
    public TraceEventType EventType { get; set; }

    /// <summary>
    ///     Наименование.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    ///     Сообщение для пользователя.
    /// </summary>
    public string DisplayMessage { get; set; }

    /// <summary>
    ///     Сообщение для персонала поддержки.
    /// </summary>
    public string TechnicalMessage { get; set; }

    /// <summary>
    ///     Описание события.
    /// </summary>
    public string Description { get; set; }
}
