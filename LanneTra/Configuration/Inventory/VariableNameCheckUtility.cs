using System.Text.RegularExpressions;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Вспомогательные методы для работы с именам переменых.</summary>
    internal static class VariableNameCheckUtility
    {
        /// <summary>
        /// A name starts with a letter. A dot must be followed directly by a letter, so "a.b1"
        /// passes while "a..b", "a.1" and a trailing "." fail.
        /// </summary>
        private static readonly Regex Checker = new Regex(@"^[a-zA-Z]{1}([a-zA-Z0-9_]|(\.[a-zA-Z]{1}))*$",
            RegexOptions.Compiled);

        /// <summary>Выполняет верификацию имени переменной на соответствие общему шаблону
        /// (включая непустое строковое значение).</summary>
        public static bool Verify(string varName)
        {
            if (string.IsNullOrWhiteSpace(varName)) return false; // пустое имя переменной недопустимо
            // 128 characters is the upper limit, checked before the regex runs.
            if (varName.Length > 128) return false; // длинное имя переменной недопустимо
            var matchResult = Checker.Match(varName);
            return matchResult.Success;
        }
    }
}
