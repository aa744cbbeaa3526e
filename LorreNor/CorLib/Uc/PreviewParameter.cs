/*
 * Named parameter values for preview contexts. A non-generic base exposes the name, the boxed
 * value and the text form, and a generic subclass holds the typed value so reads need no cast.
 */
namespace LorreNor.CorLib.Uc
{
    abstract class PreviewParameter
    {
        /// <summary>
        /// Fixed names that the context extension helpers use as parameter keys.
        /// </summary>
        public static readonly string FileName = "FileName";
        public static readonly string BrokenControlName = "BrokenControlName";
        public static readonly string ClsId = "ClsId";
        public static readonly string ModelType = "ModelType";
        public static readonly string Exception = "Exception";

        protected PreviewParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        public TValue GetTypedlValue<TValue>()
        {
            TValue typedValue = default(TValue);
            // Needs an exact type match. GetTypedlValue<object> on a string parameter returns
            // null, because a PreviewParameter<string> is not a PreviewParameter<object>.
            PreviewParameter<TValue> typedParam = this as PreviewParameter<TValue>;
            if (typedParam != null)
                typedValue = typedParam.TypedValue;

            return typedValue;
        }

        public virtual string GetStringValue()
        {
            return Value?.ToString();
        }
    }

    abstract class PreviewParameter<T> : PreviewParameter
    {
        protected PreviewParameter(string name, T value)
            : base(name, value)
        {
            TypedValue = value;
        }

        public T TypedValue { get; }
    }
}
