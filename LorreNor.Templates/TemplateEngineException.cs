/*
 * Exception for failures while handling a template, carrying the template address as a string and
 * a description of the subject. Constructors taking only an address and a message fill the
 * description with a fixed text when the address is given and leave it null otherwise; the others
 * take the description as passed. Both fields are written in GetObjectData and read back by the
 * serialization constructor, so they survive binary round trips.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace LorreNor.Templates
{
    [Serializable]
    public class TemplateEngineException : InvalidOperationException
    {
        private readonly string address;
        private readonly string description;

        public TemplateEngineException()
        {
        }

        public TemplateEngineException(Uri address, string message)
            : base(message)
        {
            this.address = address?.ToString();
            description = address == null ? null : "Исключение при обработке шаблона";
        }

        public TemplateEngineException(Uri address, string message, Exception innerException)
            : base(message, innerException)
        {
            this.address = address?.ToString();
            description = address == null ? null : "Исключение при обработке шаблона";
        }

        public TemplateEngineException(Uri address, string message, string description)
            : base(message)
        {
            this.address = address?.ToString();
            this.description = description;
        }

        public TemplateEngineException(Uri address, string message, string description, Exception innerException)
            : base(message, innerException)
        {
            this.address = address?.ToString();
            this.description = description;
        }

        protected TemplateEngineException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // These keys must match those written in GetObjectData; a missing key makes GetString
            // throw during deserialization.
            address = info.GetString("address");
            description = info.GetString("description");
        }

        public string Address => address;

        public string SubjectDescription => description;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException(nameof(info));

            base.GetObjectData(info, context);

            info.AddValue("address", address, typeof(string));
            info.AddValue("description", description, typeof(string));
        }
    }
}
