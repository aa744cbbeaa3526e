using System.Xml.Linq;

#nullable enable

namespace LorreNor.ExceptionHandling
{
    /// <summary> Результат обработки, несущий диагностическое сообщение для пользователя (атрибут userMessage или текст элемента конфигурации). </summary>
    public class DiagnosticResult : IExceptionHandlingResult
    {
        public void ApplyConfig(string xmlElement)
        {
            var element = XElement.Parse(xmlElement);
            UserMessage = (string?)element.Attribute("userMessage") ?? element.Value;
            IsRegistered = true;
        }

        public bool IsRegistered { get; private set; }

        public bool IsHandled { get; set; }

        public string? UserMessage { get; set; }
    }
}
