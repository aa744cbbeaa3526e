using System;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Представляет описатель макроса.
    /// <para>Имя макроса указывается до первого двоеточия, а после первого двоеточия указывается выражение, которое
    /// используется для фиксации условий выбора значения переменной.</para>
    /// <para>Распознаются 3 вида синтаксиса:</para>
    /// <list type="bullet">
    /// <item>
    /// <description><c>NAME:VALUE_1&lt;CONDITION&gt;;VALUE_2&lt;CONDITION&gt;;‌VALUE_3;REGEX_VALUE_4</c> – указываются имя, значения по условиям и регулярные выражения;</description>
    /// </item>
    /// <item>
    /// <description><c>NAME:VALUE_5</c> – указывается имя и значение;</description>
    /// </item>
    /// <item>
    /// <description><c>NAME</c> – указывается только имя, тогда значение будет взято из параметра, переданного через командную строку (напр.: "<c>-parameter1 value1</c>" или участков текста, которые подлежат обработке.</description>
    /// </item>
    /// </list></summary>
    internal sealed class FoundVariable
    {
        /// <summary>Создает новый экземпляр объекта.</summary>
        /// <param name="linePosition">Позиция строки начала переменной.</param>
        /// <param name="startPosition">Смещение в документе от начала переменной.</param>
        /// <param name="placeholderLength">Длина макроса, включая левую и правую границу.</param>
        /// <param name="variableName">Имя переменной.</param>
        /// <param name="variableExpression">Выражение, содержащее имя и шаблон для получения значения переменной.</param>
        /// <returns>Экземпляр класса.</returns>
        public FoundVariable(int linePosition, long startPosition, int placeholderLength, string variableName,
            string variableExpression)
        {
            // Every FoundVariable has a non-blank name, because a blank one fails here at
            // construction.
            if (string.IsNullOrWhiteSpace(variableName)) throw new ArgumentNullException(nameof(variableName));
            LinePosition = linePosition;
            StartPosition = startPosition;
            PlaceholderLength = placeholderLength;
            VariableName = variableName;
            VariableExpression = variableExpression;
        }

        /// <summary>Начальная позиция переменной в строке шаблона.</summary>
        public int LinePosition { get; }

        /// <summary>Смещение макроса в тексте шаблона.</summary>
        public long StartPosition { get; }

        /// <summary>Длина макроса.</summary>
        public int PlaceholderLength { get; }

        /// <summary>Имя найденной переменной.</summary>
        public string VariableName { get; }

        /// <summary>Выражение, содержащее имя и шаблон для получения значения переменной.</summary>
        public string VariableExpression { get; }
    }
}
