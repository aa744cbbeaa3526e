using System;

namespace LorreNor
{
    /// <summary>
    /// Проверки аргументов.
    /// </summary>
    internal static class ArgumentChecks
    {
        /// <summary>
        /// Бросает <see cref="ArgumentNullException"/> для <see langword="null"/> и <see cref="ArgumentException"/> для пустой строки.
        /// </summary>
        public static void NotNullOrEmpty(this string value, string paramName)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
            if (value.Length == 0)
                throw new ArgumentException("Значение не может быть пустой строкой.", paramName);
        }
    }
}
