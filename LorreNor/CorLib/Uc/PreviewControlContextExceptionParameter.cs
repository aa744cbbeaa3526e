/*
 * Wraps an Exception as a named preview parameter whose string form is the exception's message.
 */
using System;

namespace LorreNor.CorLib.Uc
{
    class PreviewControlContextExceptionParameter : PreviewParameter<Exception>
    {
        public PreviewControlContextExceptionParameter(string name, Exception value)
            : base(name, value) { }

        public override string GetStringValue() => TypedValue.Message;
    }
}
