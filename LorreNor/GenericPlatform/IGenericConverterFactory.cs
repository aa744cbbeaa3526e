/*
 * Internal factory that builds a GenericConverter from parameter sets. It registers converter
 * kinds by string name together with their transformers and universal functions, finds kinds by
 * name, and exposes a Direct kind.
 */
using System;
using System.Collections.Generic;

#nullable enable

namespace LorreNor.GenericPlatform
{
    internal interface IGenericConverterFactory
    {
        GenericConverter CreateConverter(IReadOnlyCollection<GenericConverterParameterSet> parameters);

        /// <summary>
        /// The leading separate parameter means this overload needs at least one parameter set.
        /// </summary>
        GenericConverter CreateConverter(GenericConverterParameterSet parameter, params GenericConverterParameterSet[] parameters);

        GenericConverterKind CreateAndRegister(String kind, ICollection<IGenericConverterTransformer> transformers, ICollection<IGenericConverterFunction> universalFunctions);

        /// <summary>
        /// Try-style lookup: returns false when no kind is registered under the name.
        /// </summary>
        bool TryGetKind(String kind, out GenericConverterKind converterKind);

        GenericConverterKind Direct { get; }
    }
}
