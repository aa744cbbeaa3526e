/*
 * Exposes named instrumentation settings with a source, typed parameter lookup by name, and nested
 * associated settings that are themselves IInstrumentationSettings.
 */
using System;

namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Параметры инструментирования.
    /// </summary>
    public interface IInstrumentationSettings
    {
        /// <summary>
        /// Имя.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Источник.
        /// </summary>
        string Source { get; }

        /// <summary>
        /// Marked obsolete with the error flag set, so any read of Priority fails compilation.
        /// </summary>
        [Obsolete("Данное свойство будет удалено", true)]
        int Priority { get; }

        bool TryGetParameter<TType>(string name, out TType value);

        TType GetParameterOrDefault<TType>(string name);

        bool HasParameter(string name);

        bool HasAssociatedSettings(string name);

        bool TryGetAssociatedSettings(string name, out IInstrumentationSettings settings);
    }
}
