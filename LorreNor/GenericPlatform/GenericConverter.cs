/*
 * Converts an object to a requested type by trying an ordered chain of conversion kinds, each
 * holding transformers that declare which source/target type pairs they handle.
 * GenericConverter.TryConvert walks its parameter sets in order and asks each set's kind to
 * convert, stopping at the first success. A kind passes the value through unchanged when it
 * already fits the target type; otherwise it picks the first transformer listing the exact pair of
 * the value's runtime type and the target type. When every kind fails, their messages are joined
 * into one error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Пара типов «исходный → целевой», которую умеет преобразовывать трансформер.
    /// </summary>
    public readonly struct GenericConverterTypePair : IEquatable<GenericConverterTypePair>
    {
        public GenericConverterTypePair(Type sourceType, Type targetType)
        {
            SourceType = sourceType ?? throw new ArgumentNullException(nameof(sourceType));
            TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType));
        }

        public Type SourceType { get; }

        public Type TargetType { get; }

        public bool Equals(GenericConverterTypePair other)
        {
            return SourceType == other.SourceType && TargetType == other.TargetType;
        }

        public override bool Equals(object? obj)
        {
            return obj is GenericConverterTypePair other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The null checks matter for default(GenericConverterTypePair), whose properties are
            // null because the constructor never ran; such a value hashes to 0.
            return ((SourceType?.GetHashCode() ?? 0) * 397) ^ (TargetType?.GetHashCode() ?? 0);
        }

        public override string ToString()
        {
            return SourceType + " -> " + TargetType;
        }
    }

    /// <summary>
    /// Вид преобразования: набор трансформеров и универсальных функций под общим именем.
    /// </summary>
    public sealed class GenericConverterKind
    {
        public GenericConverterKind(string kind, ICollection<IGenericConverterTransformer> transformers, ICollection<IGenericConverterFunction> universalFunctions)
        {
            Kind = kind ?? throw new ArgumentNullException(nameof(kind));
            // Both collections are copied into arrays, so later changes to the caller's
            // collections do not reach the kind; null becomes an empty list.
            Transformers = (transformers ?? new IGenericConverterTransformer[0]).ToArray();
            UniversalFunctions = (universalFunctions ?? new IGenericConverterFunction[0]).ToArray();
        }

        public string Kind { get; }

        public IReadOnlyList<IGenericConverterTransformer> Transformers { get; }

        public IReadOnlyList<IGenericConverterFunction> UniversalFunctions { get; }

        /// <summary>
        /// Преобразует значение первым трансформером, поддерживающим пару типов.
        /// </summary>
        public bool TryConvert(object value, Type targetType, out object? convertedValue, out string? errorMessage)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            if (targetType == null)
                throw new ArgumentNullException(nameof(targetType));
            // Subtypes count as matches, so a string value with targetType typeof(object) succeeds
            // here without consulting any transformer.
            if (targetType.IsInstanceOfType(value))
            {
                convertedValue = value;
                errorMessage = null;
                return true;
            }
            // The pair uses the exact runtime type, so a value of a derived class does not match a
            // transformer registered only for its base class.
            var pair = new GenericConverterTypePair(value.GetType(), targetType);
            foreach (var transformer in Transformers)
            {
                if (!transformer.SupportedTypeTransformations.Contains(pair))
                    continue;
                // The first matching transformer decides the outcome: if it fails, later
                // transformers in this kind are not tried.
                return transformer.TryConvert(value, out convertedValue!, out errorMessage!);
            }
            convertedValue = null;
            // For kind "X" converting Int32 to DateTime, the message ends with "System.Int32 ->
            // System.DateTime.".
            errorMessage = "Вид преобразования [" + Kind + "] не поддерживает преобразование " + pair + ".";
            return false;
        }

        public override string ToString()
        {
            return Kind;
        }
    }

    /// <summary>
    /// Параметр создания конвертера: вид преобразования и его настройки.
    /// </summary>
    public sealed class GenericConverterParameterSet
    {
        public GenericConverterParameterSet(GenericConverterKind kind)
            : this(kind, null)
        {
        }

        public GenericConverterParameterSet(GenericConverterKind kind, IDictionary<string, object>? parameters)
        {
            Kind = kind ?? throw new ArgumentNullException(nameof(kind));
            // The dictionary is copied, so later edits to the caller's dictionary do not change
            // this parameter set.
            Parameters = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
        }

        public GenericConverterKind Kind { get; }

        public IReadOnlyDictionary<string, object> Parameters { get; }
    }

    /// <summary>
    /// Конвертер: цепочка видов преобразования, опробуемых по порядку.
    /// </summary>
    public sealed class GenericConverter
    {
        private readonly GenericConverterParameterSet[] parameters;

        public GenericConverter(IEnumerable<GenericConverterParameterSet> parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            this.parameters = parameters.ToArray();
            // Rejecting an empty chain keeps TryConvert from failing with no message at all.
            if (this.parameters.Length == 0)
                throw new ArgumentException("Не задан ни один вид преобразования.", nameof(parameters));
        }

        public IReadOnlyList<GenericConverterParameterSet> Parameters => parameters;

        /// <summary>
        /// Преобразует значение первым видом, который с ним справился.
        /// </summary>
        public bool TryConvert(object value, Type targetType, out object? convertedValue, out string? errorMessage)
        {
            // Collects one message per failed kind; a null value throws from the first kind
            // instead of reaching this list.
            var messages = new List<string>();
            foreach (var set in parameters)
            {
                if (set.Kind.TryConvert(value, targetType, out convertedValue, out var message))
                {
                    errorMessage = null;
                    return true;
                }
                // Null messages are skipped, so the joined error lists only kinds that explained
                // their failure.
                if (message != null)
                    messages.Add(message);
            }
            convertedValue = null;
            errorMessage = string.Join(Environment.NewLine, messages);
            return false;
        }
    }
}
