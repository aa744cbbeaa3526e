using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>Базовый сканер макросов, используемых в качестве разделителей.</summary>
    internal class BoundaryMacroScanner : IVariablesScanner
    {
        private readonly byte[] begin;
        private readonly byte[] end;

        /// <summary>Создает новый экземпляр объекта.</summary>
        /// <param name="name">Имя сканера.</param>
        /// <param name="begin">Шаблон левой границы.</param>
        /// <param name="end">Шаблон правой границы.</param>
        public BoundaryMacroScanner(string name, byte[] begin, byte[] end)
        {
            if (begin == null || begin.Length == 0)
                throw new ArgumentException("Не задан шаблон левой границы.");
            if (end == null || end.Length == 0)
                throw new ArgumentException("Не задан шаблон правой границы.");
            Name = name;
            this.begin = begin;
            this.end = end;
        }

        /// <summary>Имя сканера.</summary>
        public string Name { get; }

        /// <summary>Выполняет поиск макросов (по границам макросов) на прочитанном документе.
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
        /// <remarks>Значения по умолчанию удалены, так как они усложняют управление при наследовании профилей. Если в
        /// выбранном профиле переменная не будет определена, и не будет работать наследование от других профилей, то
        /// об этом нужно сообщить пользователю.</remarks>
        /// <param name="stream">Поток для сканирования.</param>
        /// <param name="variables">Список, который нужно заполнить.</param>
        /// <param name="errors">Список, где указать ошибки, если они возникнут.</param>
        public void Scan(Stream stream, List<FoundVariable> variables, List<FoundVariableError> errors)
        {
            int line = 1; // строка текущей позиции чтения текста из потока
            // The buffer holds up to the UTF-8 maximum byte count for 256 characters plus the end
            // marker. For a two-byte marker that is (258+1)*3 = 777 bytes. Anything longer is
            // counted but not stored.
            var buf = new byte[Encoding.UTF8.GetMaxByteCount(256 + end.Length)];
            var length = 0;
            bool findingBegin = true;
            int offset = 0;
            long startPosition = 0;
            int tagLine = 1;

            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                if (findingBegin)
                {
                    // On a mismatch, offset resets without rechecking b against begin[0], so in
                    // "@@@x@@" the scan starts at the second '@'.
                    if (b == begin[offset])
                    {
                        if (offset == begin.Length - 1)
                        {
                            // The position is taken after the last marker byte was read, so
                            // subtracting the marker length gives the offset of its first byte.
                            startPosition = stream.Position - begin.Length;
                            tagLine = line;
                            findingBegin = false;
                            offset = 0;
                        }
                        else offset++;
                    }
                    else
                    {
                        offset = 0;
                        // Lines are counted only on bytes that do not extend a marker match; '\n'
                        // is never a marker byte here.
                        if (b == '\n') line++;
                    }

                    continue;
                }

                // The end marker bytes are stored along with the name and removed later by
                // subtracting end.Length.
                if (length < buf.Length)
                    buf[length++] = (byte)b;
                else length++;

                // Находим конец. Если теги плохо закрыты, то обработка будет закончена ошибкой переполнения буфера.
                if (b == end[offset])
                {
                    if (offset == end.Length - 1)
                    {
                        findingBegin = true;
                        offset = 0;

                        // Overflow is detected only when the macro closes, and every byte up to
                        // that point is still consumed. An unclosed long macro is reported as
                        // unclosed, not as long.
                        if (length > buf.Length)
                        {
                            length = 0;
                            var error =
                                new FoundVariableError(tagLine, startPosition, "Длинное имя переменной.");
                            errors.Add(error);
                            continue;
                        }

                        // Trimming by end.Length assumes the whole end marker is in the buffer,
                        // which holds while length does not exceed the buffer size.
                        length -= end.Length;

                        // A fresh decoder is used for each macro, so no partial character carries
                        // over between macros.
                        var decoder = Encoding.UTF8.GetDecoder();
                        var charCount = decoder.GetCharCount(buf, 0, length);
                        var charsToDecode = new char[charCount];
                        decoder.GetChars(buf, 0, length, charsToDecode, 0);
                        length = 0;

                        string varName;
                        var macroCode = new string(charsToDecode);
                        // Only the first ':' splits the name from the value; later colons stay in
                        // the expression.
                        var separatorIndex = macroCode.IndexOf(":", StringComparison.InvariantCulture);
                        if (separatorIndex == -1)
                        {
                            varName = macroCode;
                        }
                        else
                        {
                            varName = macroCode.Substring(0, separatorIndex);
                        }

                        if (string.IsNullOrWhiteSpace(varName))
                        {
                            // Пустые имена переменных недопустимы.
                            var error =
                                new FoundVariableError(tagLine, startPosition, "Пустое имя переменной в шаблоне.");
                            errors.Add(error);
                            continue;
                        }

                        // The error is checked only when the macro closes, because the line
                        // counter moves on while the macro is open.
                        if (tagLine != line)
                        {
                            // Макросы, расположенные на нескольких строках, запрещены;
                            var error =
                                new FoundVariableError(tagLine, startPosition,
                                    "Переменная расположена на нескольких строках.");
                            errors.Add(error);
                            continue;
                        }

                        if (!VariableNameCheckUtility.Verify(varName))
                        {
                            var error =
                                new FoundVariableError(tagLine, startPosition,
                                    "Имя переменной не соответствует формату.");
                            errors.Add(error);
                            continue;
                        }

                        // The length runs from the first begin byte to just past the last end
                        // byte, so both markers are included.
                        var point = new FoundVariable(tagLine, startPosition, (int)(stream.Position - startPosition), varName,
                            macroCode);
                        variables.Add(point);
                    }
                    else offset++;
                }
                else
                {
                    offset = 0;
                    if (b == '\n') line++;
                }
            }

            // Text that ends inside a macro yields one error at the macro's start. Names already
            // found before it are kept.
            if (!findingBegin)
            {
                var error = new FoundVariableError(tagLine, startPosition,
                    "Незакрытая переменная.");
                errors.Add(error);
            }
        }
    }
}
