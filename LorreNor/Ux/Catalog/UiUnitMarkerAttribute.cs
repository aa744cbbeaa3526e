/*
 * Defines the abstract marker attribute that tags UI unit classes for catalog indexing, along with
 * name-validation helpers and a small context object passed through indexing. Each concrete marker
 * implements MakeIndex, which receives a shared UiUnitMarkerAttributeIndexationContext, a log for
 * diagnostics and the UiUnitRecord being indexed. All UnitNameChecker helpers follow one contract:
 * they return true with message set to null, or false with a Russian diagnostic.
 * UiUnitMarkerAttributeDefinitionAttribute carries a list of item type names, and the context
 * carries a catalog name and one untyped value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Ux.Catalog
{
    /// <summary>
    /// Базовый класс для атрибутов-маркеров юнитов.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Атрибут маркирует юнит соотвествующим типом юнита фреймворка UI.
    /// </para>
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public abstract class UiUnitMarkerAttribute : LorreNor.Catalog.LogicalCatalogTypeAttribute
    {
        /// <summary>
        /// Each concrete marker implements this. The context is shared state passed alongside the
        /// unit record, and diagnostics go to the log.
        /// </summary>
        internal abstract void MakeIndex(UiUnitMarkerAttributeIndexationContext context, IUiUnitIndexationLog log, UiUnitRecord unit);

        /// <summary>
        /// The internal constructor limits concrete marker types to this assembly, even though the
        /// class itself is public.
        /// </summary>
        internal UiUnitMarkerAttribute()
        {
        }

        internal static void ValidateIndexBase(IUiUnitIndexationLog log, IList<UiUnitRecord> units)
        {

        }

        /// <summary>
        /// Проверка имени элемента на валидность.
        /// </summary>
        protected static class UnitNameChecker
        {
            /// <summary>
            /// Проверка, что имя элемента является непустым и состоит из латинских букв и цифр и начинается с латинской буквы.
            /// </summary>
            public static bool LatinLettersDigitsStartsWithLetter(string name, out string message)
            {
                // Null and empty names get separate messages, so the log tells a missing name
                // apart from a blank one.
                if (name == null)
                {
                    message = "Не задано имя элемента. Имя элемента должно быть непустым и состоять из латинских букв и цифр и начинаться с латинской буквы.";
                    return false;
                }
                
                var length = name.Length;
                if (length < 1)
                {
                    message = "Задано пустое имя элемента. Имя элемента должно быть непустым и состоять из латинских букв и цифр и начинаться с латинской буквы.";
                    return false;
                }

                {
                    // Explicit ASCII ranges reject Cyrillic and other non-Latin letters, which
                    // char.IsLetter would accept.
                    var ch = name[0];
                    if (!((ch >= 'a' && ch <= 'z') || 
                        (ch >= 'A' && ch <= 'Z')))
                    {
                        message = $"Задано некорректное значение имени элемента [{name}]: заданное значение начинается с символа '{ch}', не являющегося латинской буквой. Имя элемента должно быть непустым и состоять из латинских букв и цифр и начинаться с латинской буквы.";
                        return false;
                    }
                }

                // Starts at 1 because position 0 has already been checked and must be a letter,
                // not a digit: "a1" passes, while "1a" failed above.
                for (var i = 1; i < length; i++)
                {
                    var ch = name[i];
                    // Char.IsDigit accepts any Unicode decimal digit, not just 0 to 9.
                    if (!((ch >= 'a' && ch <= 'z') || 
                        (ch >= 'A' && ch <= 'Z') ||
                        Char.IsDigit(ch)))
                    {
                        message = $"Задано некорректное значение имени элемента [{name}]: заданное значение содержит символ '{ch}' в позиции [{i}], не являющийся латинской буквой или цифрой. Имя элемента должно быть непустым и состоять из латинских букв и цифр и начинаться с латинской буквы.";
                        return false;
                    }
                }

                // On success, message is cleared to null, so callers get a non-null message only
                // when false is returned.
                message = null;
                return true;
            }

            /// <summary>
            /// Проверка, что имя элемента является непустым и состоит из латинских букв и цифр и определенных разрешенных символов и начинается с латинской буквы.
            /// </summary>
            public static bool LatinLettersDigitsStartsWithLetter(string name, out string message, params char[] extraSymbols)
            {
                // A call with only name and message binds to the overload without extra symbols,
                // because C# prefers the non-params form. Here the extra symbols widen only the
                // positions after the first.
                if (name == null)
                {
                    message = $"Не задано имя элемента. Имя элемента должно быть непустым и состоять из латинских букв, цифр и символов '{String.Join("' , '", extraSymbols)}' и начинаться с латинской буквы.";
                    return false;
                }
                
                var length = name.Length;
                if (length < 1)
                {
                    message = $"Задано пустое имя элемента. Имя элемента должно быть непустым и состоять из латинских букв, цифр и символов '{String.Join("' , '", extraSymbols)}' и начинаться с латинской буквы.";
                    return false;
                }

                {
                    // Extra symbols are not accepted here: with '_' allowed, "a_1" passes but "_a"
                    // fails on its first character.
                    var ch = name[0];
                    if (!((ch >= 'a' && ch <= 'z') || 
                        (ch >= 'A' && ch <= 'Z')))
                    {
                        message = $"Задано некорректное значение имени элемента [{name}]: заданное значение начинается с символа '{ch}', не являющегося латинской буквой. Имя элемента должно быть непустым и состоять из латинских букв, цифр и символов '{String.Join("' , '", extraSymbols)}' и начинаться с латинской буквы.";
                        return false;
                    }
                }

                for (var i = 1; i < length; i++)
                {
                    var ch = name[i];
                    // Array.IndexOf tests membership in the allowed extra symbols. With no extra
                    // symbols, this check matches the first overload.
                    if (!((ch >= 'a' && ch <= 'z') || 
                        (ch >= 'A' && ch <= 'Z') ||
                        Char.IsDigit(ch) ||
                        Array.IndexOf(extraSymbols, ch) >= 0))
                    {
                        // String.Join renders the symbols as, for example, '-' , '.' inside the
                        // message.
                        message = $"Задано некорректное значение имени элемента [{name}]: заданное значение содержит символ '{ch}' в позиции [{i}], не являющийся латинской буквой, цифрой или допустимым символом. Имя элемента должно быть непустым и состоять из латинских букв, цифр и символов '{String.Join("' , '", extraSymbols)}' и начинаться с латинской буквы.";
                        return false;
                    }
                }

                message = null;
                return true;
            }

            /// <summary>
            /// Проверка, что имя элемента является непустым и не содержит определенных запрещенных символов.
            /// </summary>
            public static bool DoesNotContainInvalidSymbols(string name, out string message, params char[] invalidSymbols)
            {
                // Unlike the other checks, this one requires no character class. It refuses only
                // the listed symbols, at any position.
                if (name == null)
                {
                    message = $"Не задано имя элемента. Имя элемента должно быть непустым и не должно содержать запрещенных символов '{String.Join("' , '", invalidSymbols)}'.";
                    return false;
                }
                
                if (name.Length < 1)
                {
                    message = $"Задано пустое имя элемента. Имя элемента должно быть непустым и не должно содержать запрещенных символов '{String.Join("' , '", invalidSymbols)}'.";
                    return false;
                }

                // IndexOfAny reports the first forbidden character: "a/b" with '/' forbidden gives
                // index 1. An empty symbol list finds nothing, so any non-empty name passes.
                var invalidSymbolIndex = name.IndexOfAny(invalidSymbols);
                if (invalidSymbolIndex > -1)
                {
                    message = $"Задано некорректное значение имени элемента [{name}]: заданное значение содержит запрещенный символ '{name[invalidSymbolIndex]}' в позиции [{invalidSymbolIndex}]. Имя элемента должно быть непустым и не должно содержать запрещенных символов '{String.Join("' , '", invalidSymbols)}'.";
                    return false;
                }

                message = null;
                return true;
            }

            /// <summary>
            /// Проверка, что имя элемента является непустым, начинается с латинской буквы и не содержит определенных запрещенных символов.
            /// </summary>
            public static bool StartsWithLetterDoesNotContainInvalidSymbols(string name, out string message, params char[] invalidSymbols)
            {
                // Mixes the two styles: the first character must be a Latin letter, and the rest
                // only has to avoid the forbidden symbols.
                if (name == null)
                {
                    message = $"Не задано имя элемента. Имя элемента должно быть непустым, начинаться с латинской буквы и не должно содержать запрещенных символов '{String.Join("' , '", invalidSymbols)}'.";
                    return false;
                }
                
                var length = name.Length;
                if (length < 1)
                {
                    message = $"Задано пустое имя элемента. Имя элемента должно быть непустым, начинаться с латинской буквы и не должно содержать запрещенных символов '{String.Join("' , '", invalidSymbols)}'.";
                    return false;
                }

                {
                    var ch = name[0];
                    if (!((ch >= 'a' && ch <= 'z') || 
                        (ch >= 'A' && ch <= 'Z')))
                    {
                        message = $"Задано некорректное значение имени элемента [{name}]: заданное значение начинается с символа '{ch}', не являющегося латинской буквой. Имя элемента должно быть непустым, начинаться с латинской буквы и не должно содержать запрещенных символов '{String.Join("' , '", invalidSymbols)}'.";
                        return false;
                    }
                }

                {
                    // Searching from index 1 skips the first character, which is already known to
                    // be a letter. A forbidden symbol at position 0 could only be a letter, and it
                    // is not reported.
                    var invalidSymbolIndex = name.IndexOfAny(invalidSymbols, 1);
                    if (invalidSymbolIndex > -1)
                    {
                        message = $"Задано некорректное значение имени элемента [{name}]: заданное значение содержит запрещенный символ '{name[invalidSymbolIndex]}' в позиции [{invalidSymbolIndex}]. Имя элемента должно быть непустым, начинаться с латинской буквы и не должно содержать запрещенных символов '{String.Join("' , '", invalidSymbols)}'.";
                        return false;
                    }
                }

                message = null;
                return true;
            }
        }
    }

    /// <summary>
    /// Атрибут-класс, объявляющий <see cref="UiUnitMarkerAttribute"/> атрибутом фильтра по имени UI-элемента.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class UiUnitMarkerAttributeDefinitionAttribute : LorreNor.Catalog.LogicalCatalogTypeAttribute
    {
        /// <summary>
        /// Each type name given where the attribute is applied becomes an entry of ItemTypeNames,
        /// in the given order.
        /// </summary>
        internal UiUnitMarkerAttributeDefinitionAttribute(params string[] itemTypeNames)
            : base(false)
        {
            this.ItemTypeNames = itemTypeNames;
        }

        /// <summary>
        /// Типы элементов, для которых задана фильтрация по имени.
        /// </summary>
        public string[] ItemTypeNames { get; private set; }
    }

    /// <summary>
    /// Holds one untyped value and a catalog name, which markers can read and write through
    /// MakeIndex.
    /// </summary>
    internal class UiUnitMarkerAttributeIndexationContext
    {
        private Object value;

        public String IndexedCatalogName;

        public TValue GetValue<TValue>()
        {
            // The cast is unchecked. Requesting a type other than the stored one throws
            // InvalidCastException, and reading a value type before SetValue fails because the
            // stored value is null.
            return (TValue)value;
        }

        public void SetValue(Object newValue)
        {
            // Replaces any earlier value, since the context holds only one at a time.
            value = newValue;
        }
    }
}
