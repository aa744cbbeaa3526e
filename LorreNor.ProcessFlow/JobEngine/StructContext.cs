/*
 * A serializable wrapper around a single string. ContentProperty lets XAML element content set
 * Value. The explicit cast to string returns null for a null instance, and ToString returns Value,
 * which may itself be null.
 */
namespace LorreNor.ProcessFlow.JobEngine
{
    using System;
    using System.Windows.Markup;

    [Serializable]
    [ContentProperty("Value")]
    public sealed class StructContext
    {
        public StructContext()
        {            
        }

        public StructContext(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public static explicit operator string(StructContext context)
        {
            return context == null ? null : context.Value;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
