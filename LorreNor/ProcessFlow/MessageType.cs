namespace LorreNor.ProcessFlow
{
    using System;

    /// <summary>
    /// Тип передаваемого сообщения
    /// </summary>
    [Serializable]
    public sealed class MessageType : MetadataElement
    {

    }
}
