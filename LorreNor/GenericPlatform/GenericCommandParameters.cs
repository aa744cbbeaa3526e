/*
 * Wraps the type context of one command type; it keeps only that reference and exposes no members,
 * and a null context throws ArgumentNullException.
 */
namespace LorreNor.GenericPlatform
{
    using System;

    /// <summary>Набор параметров, зарегистрированных для типа команды.</summary>
    public sealed class GenericCommandParameters
    {
        #region Fields

        private readonly GenericCommandTypeContext typeContext;

        #endregion

        #region .ctor

        internal GenericCommandParameters(GenericCommandTypeContext typeContext)
        {
            this.typeContext = typeContext ?? throw new ArgumentNullException("typeContext");
        }

        #endregion
    }
}
