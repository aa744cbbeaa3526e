using System;
using System.Globalization;

namespace LorreNor.Templates
{
    /// <summary>
    /// Data type of a template field: its template name (int, string, date, datetime ...), the CLR
    /// type, and the conversion of an entered text to a value.
    /// </summary>
    public interface ITemplateTypeInfo
    {
        string Name { get; }

        Type Type { get; }

        /// <summary>Converts the text; false (value unchanged) when it does not fit the type.</summary>
        bool TryConvertStringToValue(string text, ref object value);
    }

    /// <summary>
    /// The template types the conditions editor knows, converted with the current culture first and
    /// then the invariant one.
    /// </summary>
    public sealed class TemplateTypeInfo : ITemplateTypeInfo
    {
        public TemplateTypeInfo(string name, Type type)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            Name = name;
            Type = type ?? throw new ArgumentNullException(nameof(type));
        }

        public string Name { get; }

        public Type Type { get; }

        public bool TryConvertStringToValue(string text, ref object value)
        {
            if (text == null)
                return false;
            if (Type == typeof(string))
            {
                value = text;
                return true;
            }
            if (Type == typeof(Guid))
            {
                if (!Guid.TryParse(text, out Guid guid))
                    return false;
                value = guid;
                return true;
            }
            if (Type == typeof(bool))
            {
                string t = text.Trim().ToLowerInvariant();
                if (t == "1" || t == "да" || t == "true") { value = true; return true; }
                if (t == "0" || t == "нет" || t == "false") { value = false; return true; }
                return false;
            }
            foreach (var culture in new[] { CultureInfo.CurrentCulture, CultureInfo.InvariantCulture })
            {
                try
                {
                    value = Convert.ChangeType(text.Trim(), Type, culture);
                    return true;
                }
                catch (FormatException) { }
                catch (InvalidCastException) { return false; }
                catch (OverflowException) { return false; }
            }
            return false;
        }

        /// <summary>
        /// The type of a template type name (int, long, decimal, double, string, date, datetime, bool,
        /// guid); false for a name the conditions editor does not know.
        /// </summary>
        public static bool TryFromName(string name, out TemplateTypeInfo typeInfo)
        {
            Type type;
            switch ((name ?? string.Empty).ToLowerInvariant())
            {
                case "int": type = typeof(int); break;
                case "long": type = typeof(long); break;
                case "decimal": type = typeof(decimal); break;
                case "double": type = typeof(double); break;
                case "string": type = typeof(string); break;
                case "date":
                case "datetime": type = typeof(DateTime); break;
                case "bool": type = typeof(bool); break;
                case "guid": type = typeof(Guid); break;
                default: typeInfo = null; return false;
            }
            typeInfo = new TemplateTypeInfo(name.ToLowerInvariant(), type);
            return true;
        }

        public override string ToString() => Name;
    }
}
