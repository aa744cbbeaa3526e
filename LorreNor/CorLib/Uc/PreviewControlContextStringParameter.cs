/*
 * String parameter whose text form is the stored string itself, including null.
 */
namespace LorreNor.CorLib.Uc
{
    class PreviewControlContextStringParameter : PreviewParameter<string>
    {
        public PreviewControlContextStringParameter(string name, string value)
            : base(name, value)
        {
        }

        public override string GetStringValue()
        {
            return TypedValue;
        }
    }
}
