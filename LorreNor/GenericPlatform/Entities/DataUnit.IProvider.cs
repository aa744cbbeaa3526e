/*
 * Internal contracts for data unit providers. An engine is identified by a string key. A provider
 * instance describes its token, parameter and result types and description, and carries an
 * optional Error. The generic form builds a DataUnit from provider metadata and a parameter.
 */
using System;

#nullable enable

namespace LorreNor.GenericPlatform.Entities
{
    internal interface IDataUnitsEngine
    {
        String Key { get; }
    }

    internal interface IDataUnitProviderInstance
    {
        DataUnitToken DataUnitToken { get; }
        Type ParameterType { get; }
        Type ResultType { get; }
        String ProviderDescription { get; }
        /// <summary>
        /// Error is the only writable member here, so it can be set on an existing instance.
        /// </summary>
        Exception? Error { get; set; }
    }

    internal interface IDataUnitProviderInstance<TParameter, TResult> : IDataUnitProviderInstance<TParameter>
    {
        DataUnit<TParameter, TResult> GetDataUnit(DataUnitProviderMetadata<TParameter, TResult> metadata, DataUnitParameter<TParameter> parameter);
    }
}
