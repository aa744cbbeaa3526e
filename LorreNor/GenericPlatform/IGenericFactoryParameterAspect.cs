using System;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Тип и имя запрашиваемого параметра для предоставления правилом генерируемого параметра.</summary>    
    internal interface IGenericFactoryParameterAspect
    {
        /// <summary>
        /// Together with ParameterName identifies the parameter a rule must supply.
        /// </summary>
        Type ParameterType { get; }
        String ParameterName { get; }
    }
}
