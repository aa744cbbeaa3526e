/*
 * Defines the value types around script execution: a language identified by name without regard to
 * case, a set of named variables, and a result that holds either a value or an error.
 */
using System;
using System.Collections.Generic;

#nullable enable

namespace LorreNor.GenericPlatform.Automation
{
    /// <summary>
    /// Язык сценариев, известный сервису сценариев.
    /// </summary>
    public sealed class ScriptLanguage : IEquatable<ScriptLanguage>
    {
        public ScriptLanguage(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            Name = name;
        }

        public string Name { get; }

        public bool Equals(ScriptLanguage? other)
        {
            // The comparison ignores case, so "CSharp" and "csharp" are the same language.
            return other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as ScriptLanguage);
        }

        public override int GetHashCode()
        {
            // Hashes with the same case-insensitive comparer as Equals, so equal languages land in
            // the same dictionary bucket.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Параметры исполнения сценария: именованные переменные.
    /// </summary>
    public sealed class ScriptExecutionParameters
    {
        /// <summary>
        /// Variable names are case-sensitive, unlike language names.
        /// </summary>
        private readonly Dictionary<string, object?> variables = new Dictionary<string, object?>(StringComparer.Ordinal);

        /// <summary>
        /// Exposes the live dictionary; writes through it skip the empty-name check in SetVariable.
        /// </summary>
        public IDictionary<string, object?> Variables => variables;

        public void SetVariable(string name, object? value)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            variables[name] = value;
        }
    }

    /// <summary>
    /// Результат исполнения сценария.
    /// </summary>
    public sealed class ScriptExecutionResult
    {
        public ScriptExecutionResult(object? value)
        {
            Value = value;
        }

        public ScriptExecutionResult(Exception error)
        {
            Error = error ?? throw new ArgumentNullException(nameof(error));
        }

        /// <summary>
        /// Success depends only on Error, so a result built with a null value still succeeds.
        /// </summary>
        public bool IsSuccess => Error == null;

        public object? Value { get; }

        public Exception? Error { get; }
    }
}
