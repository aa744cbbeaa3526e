namespace LanneTra.Configuration.Inventory
{
    /// <summary>Представляет объект ошибки создания макроса.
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
    public sealed class FoundVariableError
    {
        /// <summary>Создает новый экземпляр объекта.</summary>
        /// <param name="linePosition">Начальная позиция переменной в строке шаблона.</param>
        /// <param name="startPosition">Смещение макроса в тексте шаблона.</param>
        /// <param name="message">Сообщение об ошибке, которое необходимо дополнить расшифровкой ошибки.</param>
        public FoundVariableError(int linePosition, long startPosition, string message)
        {
            LinePosition = linePosition;
            StartPosition = startPosition;
            Message = message;
        }

        /// <summary>Начальная позиция переменной в строке шаблона.</summary>
        public int LinePosition { get; }

        /// <summary>Смещение макроса в тексте шаблона.</summary>
        public long StartPosition { get; }

        /// <summary>Сообщение об ошибке, которое необходимо дополнить расшифровкой ошибки.</summary>
        public string Message { get; }
    }
}
