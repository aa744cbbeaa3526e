/*
 * Guid parameter whose text form is the 32 hex digits without hyphens, produced by the "N" format.
 */
using System;

namespace LorreNor.CorLib.Uc
{
    class PreviewControlContextGuidParameter : PreviewParameter<Guid>
    {
        public PreviewControlContextGuidParameter(string name, Guid value)
            : base(name, value)
        {
        }

        public override string GetStringValue()
        {
            return TypedValue.ToString("N");
        }
    }
}
