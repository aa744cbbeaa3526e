/*
 * Type parameter. Its text form comes from the base class, which uses the Type's ToString full
 * name.
 */
using System;

namespace LorreNor.CorLib.Uc
{
    class PreviewControlContextTypeParameter : PreviewParameter<Type>
    {
        public PreviewControlContextTypeParameter(string name, Type value)
            : base(name, value)
        {
        }
    }
}
