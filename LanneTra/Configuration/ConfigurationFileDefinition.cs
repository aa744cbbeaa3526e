/*
 * Turns a configuration file template into a concrete file or value by splicing variable values
 * into the template. Identity and scope come from the file key, while the template's relative path
 * and its variables come from the definition attributes. GetFile and the converter-based GetValue
 * first check the error flag, that every variable has a value, and that the template exists under
 * basePath. GetFile then writes the result next to the target directory's other files, and
 * GetValue renders into memory and hands the stream to a converter. Both go through
 * VariablesSubstitutionUtility2, which replaces byte ranges. The other nested helpers do BOM-based
 * encoding detection, XML or JSON escaping, and marker-based text substitution.
 */
#region references

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using IO = System.IO;
using Path = System.IO.Path;

#endregion

namespace LanneTra.Configuration
{
    /// <summary>
    /// Shows the key name and the application and block names in the debugger; the
    /// null-conditionals keep it working when a scope is absent.
    /// </summary>
    [DebuggerDisplay("{this.fileKey.Name} a={Application?.Name} b={Block?.Name}")]
    internal sealed class ConfigurationFileDefinition : IConfigurationFileDefinition, IConfigurationFile
    {
        /// <summary>
        /// Root that attributes.RelativePath is combined with to find the template; it is not
        /// checked here, and Path.Combine throws later if it is null.
        /// </summary>
        private readonly string basePath;
        private readonly IConfigurationFileKey fileKey;
        private readonly ConfigurationFileAttributes attributes;
        /// <summary>
        /// When true, CanUse is false and every render method throws before touching the file
        /// system.
        /// </summary>
        private readonly bool hasErrors;

        /// <summary>
        /// fileKey and attributes are required; basePath and hasErrors are stored as given.
        /// </summary>
        internal ConfigurationFileDefinition(
            string basePath,
            IConfigurationFileKey fileKey,
            ConfigurationFileAttributes attributes,
            bool hasErrors)
        {
            this.basePath = basePath;
            this.fileKey = fileKey ?? throw new ArgumentNullException(nameof(fileKey));
            this.attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
            this.hasErrors = hasErrors;
        }

        public IConfigurationFileKey FileKey => this.fileKey;

        /// <summary>
        /// Name, scopes, Attributes, Metadatas and Dimensions all forward to the file key, so they
        /// reflect the key rather than the template.
        /// </summary>
        public string Name => this.fileKey.Name;

        public ApplicationScope Application => this.fileKey.Application;

        public ExtensionScope Extension => this.fileKey.Extension;

        public BlockScope Block => this.fileKey.Block;

        public IReadOnlyList<IConfigurationAttribute> Attributes => this.fileKey.Attributes;

        public IReadOnlyList<IConfigurationAttribute> Metadatas => this.fileKey.Metadatas;

        public IReadOnlyList<IConfigurationAttribute> Dimensions => this.fileKey.Dimensions;

        public ConfigurationFileAttributes DefinitionAttributes => this.attributes;

        /// <summary>
        /// Unlike Attributes above, the variables come from the definition attributes and carry
        /// each placeholder's position and value.
        /// </summary>
        public IReadOnlyList<IConfigurationFileVariable> Variables => this.attributes.Variables;

        /// <summary>
        /// Mirrors the first two checks of the render methods but not the template-file existence
        /// check, so CanUse can be true while GetFile still throws. A template with no variables is
        /// usable whenever hasErrors is false.
        /// </summary>
        public bool CanUse => !this.hasErrors && this.attributes.Variables.All(v => v.VariableValue != null);

        /// <summary>
        /// Both messages are always empty for a file definition.
        /// </summary>
        public string OriginMessage => string.Empty;

        public string AssociatedMessage => string.Empty;

        /// <summary>
        /// Validates, then writes the rendered template into the given directory and returns the
        /// written path as the value.
        /// </summary>
        public ConfigurationValue<string> GetFile(IConfigurationDirectory directory)
        {
            if (this.hasErrors)
            {
                throw new ConfigurationException("Шаблон содержит ошибки. Применение шаблона не возможно.");
            }

            // The message lists every unset variable name joined by "; ". For example, with a set
            // and b and c unset, it lists "b; c".
            if (this.attributes.Variables.Any(v => v.VariableValue == null))
            {
                throw new ConfigurationException($"Переменные не определены: {string.Join("; ", this.attributes.Variables.Where(v => v.VariableValue == null).Select(v => v.VariableName))}. Применение шаблона не возможно.");
            }

            // If RelativePath is rooted, Path.Combine ignores basePath and uses it directly.
            var filePath = Path.Combine(this.basePath, this.attributes.RelativePath);
            if (!File.Exists(filePath))
            {
                throw new ConfigurationException($"Не найден файл шаблона по пути [{filePath}]");
            }

            // The directory must be a ConfigurationDirectory. Any other implementation makes the
            // cast throw, and a null fails on the next line.
            var configurationDirectory = (ConfigurationDirectory)directory;

            // The target keeps only the template's file name. For example, a RelativePath of
            // "cfg/app.config" yields "<directory>/app.config".
            var targetFilePath = Path.Combine(configurationDirectory.DirectoryInfo.FullName, Path.GetFileName(filePath));
            // Removing an existing file is required because VariablesSubstitutionUtility2 opens
            // the target with FileMode.CreateNew, which throws if the file exists.
            if (File.Exists(targetFilePath))
            {
                File.Delete(targetFilePath);
            }

            // Argument order is target first, then template.
            VariablesSubstitutionUtility2.MakeSubstitution(targetFilePath, filePath, this.attributes);

            // The origin is built from the key's application, block and extension area with empty
            // variable attributes, so it identifies the area, not a single variable.
            var origin = new ConfigurationValueOrigin(new VariableKey(new ConfigurationArea(this.Application, this.Block, this.Extension), ConfigurationVariableAttributes.Empty));
            // The defined value carries null, and the file path is passed separately as the
            // resulting value.
            return new ConfigurationValue<string>(
                new ConfigurationVariableDefinedValue<string>(
                    origin,
                    null),
                targetFilePath);
        }

        public ConfigurationValue<TValue> GetValue<TValue>(Func<Stream, TValue> convertor, IConfigurationDirectory directory)
        {
            if (this.hasErrors)
            {
                throw new ConfigurationException("Шаблон содержит ошибки. Применение шаблона не возможно.");
            }

            if (this.attributes.Variables.Any(v => v.VariableValue == null))
            {
                throw new ConfigurationException($"Переменные не определены: {string.Join("; ", this.attributes.Variables.Where(v => v.VariableValue == null).Select(v => v.VariableName))}. Применение шаблона не возможно.");
            }

            var filePath = Path.Combine(this.basePath, this.attributes.RelativePath);
            if (!File.Exists(filePath))
            {
                throw new ConfigurationException($"Не найден файл шаблона по пути [{filePath}]");
            }

            var configurationDirectory = (ConfigurationDirectory)directory;

            var targetFilePath = Path.Combine(configurationDirectory.DirectoryInfo.FullName, Path.GetFileName(filePath));
            if (File.Exists(targetFilePath))
            {
                File.Delete(targetFilePath);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Renders the template entirely in memory and converts it, without touching the target
        /// directory. The convertor is checked before any template validation.
        /// </summary>
        public ConfigurationValue<TValue> GetValue<TValue>(Func<Stream, TValue> convertor)
        {
            if (convertor == null)
            {
                throw new ArgumentNullException(nameof(convertor));
            }

            if (this.hasErrors)
            {
                throw new ConfigurationException("Шаблон содержит ошибки. Применение шаблона не возможно.");
            }

            if (this.attributes.Variables.Any(v => v.VariableValue == null))
            {
                throw new ConfigurationException($"Переменные не определены: {string.Join("; ", this.attributes.Variables.Where(v => v.VariableValue == null).Select(v => v.VariableName))}. Применение шаблона не возможно.");
            }

            var filePath = Path.Combine(this.basePath, this.attributes.RelativePath);
            if (!File.Exists(filePath))
            {
                throw new ConfigurationException($"Не найден файл шаблона по пути [{filePath}]");
            }

            // The stream is disposed once the convertor returns, so the convertor must fully read
            // it and must not keep a reference to it.
            using (var memoryStream = new MemoryStream())
            {
                VariablesSubstitutionUtility2.MakeSubstitution(memoryStream, filePath, this.attributes);
                // Substitution leaves the position at the end, so it is rewound for the convertor
                // to read from the first byte, BOM included.
                memoryStream.Position = 0;
                var value = convertor(memoryStream);
                // Same area-based origin as GetFile, here wrapping the converted value.
                var origin = new ConfigurationValueOrigin(new VariableKey(new ConfigurationArea(this.Application, this.Block, this.Extension), ConfigurationVariableAttributes.Empty));
                return new ConfigurationValue<TValue>(
                    new ConfigurationVariableDefinedValue<TValue>(
                        origin,
                        value));
            }
        }

        /// <summary>
        /// Static BOM detection plus instance helpers that write a value into text, escaping it for
        /// XML or JSON.
        /// </summary>
        public class EncodingUtil
        {
            /// <summary>
            /// Reads up to four bytes from the start and restores the caller's position. It returns
            /// null when no known byte order mark is present, so callers pick their own default.
            /// The stream must be seekable.
            /// </summary>
            public static Encoding DetectEncoding(Stream stream)
            {
                if (!stream.CanSeek)
                {
                    throw new InvalidOperationException("The stream cannot be randomly accessed");
                }

                var initialStreamPosition = stream.Position;
                stream.Position = 0;

                var bom = new byte[4];
                // Short files may yield fewer than four bytes, so every pattern below is gated on
                // readCount.
                var readCount = stream.Read(bom, 0, 4);

                Encoding encoding = null;

                if (readCount >= 2)
                {
                    // UTF-16, big-endian
                    if (bom[0] == 0xfe && bom[1] == 0xff)
                    {
                        // UnicodeEncoding(bigEndian: true, byteOrderMark: true).
                        encoding = new UnicodeEncoding(true, true);
                    }
                    // UTF-32, little-endian * this must be checked first as UTF-16 test is subset of this
                    else if (bom[0] == 0xff && bom[1] == 0xfe)
                    {
                        // FF FE 00 00 is UTF-32 little-endian. FF FE followed by anything else,
                        // such as FF FE 41 00, falls back to UTF-16 little-endian.
                        if (readCount >= 4 && bom[2] == 0 && bom[3] == 0)
                        {
                            encoding = new UTF32Encoding(false, true);
                        }
                        else
                        {
                            // UTF-16, little-endian
                            encoding = new UnicodeEncoding(false, true);
                        }
                    }
                    // UTF-8
                    else if (readCount >= 3 && bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
                    {
                        // EF BB BF marks UTF-8.
                        encoding = Encoding.UTF8;
                    }
                    // UTF-32, big-endian
                    else if (readCount >= 4 && bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff)
                    {
                        // 00 00 FE FF marks UTF-32 big-endian.
                        encoding = new UTF32Encoding(true, true);
                    }
                }

                // Restoring the position lets callers continue reading exactly where they were.
                stream.Position = initialStreamPosition;
                return encoding;
            }

            /// <summary>
            /// Checks for a case-insensitive "json:" or "xml:" prefix at pos and advances pos past
            /// it. For example, "JSON:x" at pos 0 gives isJson true and pos 5. "json:" is tried
            /// first, and fewer than four remaining characters match neither.
            /// </summary>
            private static void DetectFormat(string content, ref int pos, out bool resultIsXml, out bool resultIsJson)
            {
                var isXml = false;
                var isJson = false;
                // Number of characters left from pos; the prefix tests need at least 5 or 4 of
                // them.
                var len = content.Length - pos;
                if (len >= 4)
                {
                    if (len >= 5)
                    {
                        // The count of 5 confines the search to exactly the characters at pos, so
                        // the result equals pos only when the prefix starts there.
                        isJson = content.IndexOf("json:", pos, 5, StringComparison.OrdinalIgnoreCase) == pos;
                        if (isJson)
                            pos += 5;
                    }
                    if (!isJson)
                    {
                        isXml = content.IndexOf("xml:", pos, 4, StringComparison.OrdinalIgnoreCase) == pos;
                        if (isXml)
                            pos += 4;
                    }
                }
                resultIsXml = isXml;
                resultIsJson = isJson;
            }

            /// <summary>
            /// A null or empty value writes nothing. XML mode HTML-encodes, JSON mode escapes as a
            /// string body, and plain mode writes the value followed by a line break.
            /// </summary>
            private void InjectValue(TextWriter tw, string value, bool isXml, bool isJson)
            {
                if (string.IsNullOrEmpty(value))
                    return;
                if (isXml)
                    WebUtility.HtmlEncode(value, tw);
                else if (isJson)
                {
                    WriteEscapedJavaScriptString(value, tw);
                }
                else
                    tw.WriteLine(value);
            }

            /// <summary>
            /// Writes a JSON string body without surrounding quotes. For example, a"b plus a
            /// newline becomes a\"b\n, and characters not listed pass through unchanged.
            /// </summary>
            private static void WriteEscapedJavaScriptString(string value, TextWriter tw)
            {
                for (var i = 0; i < value.Length; i++)
                {
                    var achar = value[i];
                    string newChars;
                    switch (achar)
                    {
                        case '\t':
                            newChars = "\\t";
                            break;
                        case '\n':
                            newChars = "\\n";
                            break;
                        case '\r':
                            newChars = "\\r";
                            break;
                        case '\f':
                            newChars = "\\f";
                            break;
                        case '\b':
                            newChars = "\\b";
                            break;
                        case '\\':
                            newChars = "\\\\";
                            break;
                        case '\"':
                            newChars = "\\\"";
                            break;
                        case '\u0085':
                            newChars = "\\u0085";
                            break;
                        case '\u2028':
                            newChars = "\\u2028";
                            break;
                        case '\u2029':
                            newChars = "\\u2029";
                            break;
                        default:
                            tw.Write(achar);
                            // continue skips the shared write below, because the character was
                            // already written as-is.
                            continue;
                    }
                    tw.Write(newChars);
                }
            }
        }

        /// <summary>
        /// Text-level substitution where variable names sit between a start marker and an end
        /// marker in the template. The rendered file goes to targetFilePath, and the algorithm
        /// depends on whether the two markers are equal.
        /// </summary>
        private class VariablesSubstitutionUtility
        {
            private readonly string templateFilePath;
            private readonly string targetFilePath;
            private readonly string boundaryStart;
            private readonly string boundaryEnd;
            private readonly IReadOnlyList<IConfigurationFileVariable> variables;

            private VariablesSubstitutionUtility(string templateFilePath, string targetFilePath, string boundaryStart, string boundaryEnd, IReadOnlyList<IConfigurationFileVariable> variables)
            {
                this.templateFilePath = templateFilePath;
                this.targetFilePath = targetFilePath;
                this.boundaryStart = boundaryStart;
                this.boundaryEnd = boundaryEnd;
                this.variables = variables;
            }

            /// <summary>
            /// Single entry point; each call uses a fresh instance holding the paths, markers and
            /// variables.
            /// </summary>
            public static void MakeSubstitution(string templateFilePath, string targetFilePath, string boundaryStart, string boundaryEnd, IReadOnlyList<IConfigurationFileVariable> variables)
            {
                var instance = new VariablesSubstitutionUtility(templateFilePath, targetFilePath, boundaryStart, boundaryEnd, variables);
                instance.MakeSubstitution();
            }

            private void MakeSubstitution()
            {
                // Markers are compared ordinally; identical markers need the symmetric scan,
                // because an opening marker cannot be told apart from a closing one.
                if (this.boundaryStart.Equals(this.boundaryEnd, StringComparison.Ordinal))
                    MakeSubstitutionForSymmetricalBoundary();
                else
                    MakeSubstitutionForAsymmetricalBoundary();
            }

            /// <summary>
            /// NotFound means the input ended, Found means the end marker was completed, and Stop
            /// means a new start marker was completed first.
            /// </summary>
            private enum ReadToBoundaryResult
            {
                NotFound, Found, Stop
            }

            /// <summary>
            /// Matches the first variable whose name is ordinally equal. A match whose value is
            /// null still returns true, and writing a null string writes nothing.
            /// </summary>
            private bool TryGetVariableValue(string variableName, out string variableValue)
            {
                var variable = this.variables.FirstOrDefault(v => v.VariableName.Equals(variableName, StringComparison.Ordinal));
                if (variable != null)
                {
                    variableValue = variable.VariableValue;
                    return true;
                }

                variableValue = null;
                return false;
            }

            /// <summary>
            /// Copies text up to each start marker, buffers what follows until the end marker, and
            /// replaces the marker-wrapped name with its value. For example, with markers "{{" and
            /// "}}", "a{{x}}b" with x = "1" gives "a1b", while an unknown name keeps "{{y}}" as
            /// written.
            /// </summary>
            private void MakeSubstitutionForAsymmetricalBoundary()
            {
                using (var sourceFileStream = File.OpenRead(this.templateFilePath))
                using (var targetFileStream = File.Create(this.targetFilePath))
                using (var sourceStreamReader = new StreamReader(sourceFileStream, detectEncodingFromByteOrderMarks: true))
                using (var streamWriter = new StreamWriter(targetFileStream, encoding: sourceStreamReader.CurrentEncoding))
                {
                    var okReadToBoundary = ReadToBoundary(this.boundaryStart, sourceStreamReader, streamWriter);
                    while (okReadToBoundary)
                    {
                        ReadToBoundaryResult readResult;
                        var variableContentMemoryStream =
                            new MemoryStream();
                        // The writer is disposed before the buffer is read so its pending
                        // characters are flushed; leaveOpen keeps the memory stream usable.
                        using (var memoryStreamWriter =
                            new StreamWriter(variableContentMemoryStream, encoding: sourceStreamReader.CurrentEncoding,
                                bufferSize: 4096, leaveOpen: true))
                        {
                            readResult = ReadToBoundary(this.boundaryEnd, this.boundaryStart, sourceStreamReader,
                                memoryStreamWriter);
                        }

                        // The input ended without an end marker, so the start marker and the
                        // buffered tail are written literally and the scan ends.
                        if (readResult == ReadToBoundaryResult.NotFound)
                        {
                            // found start boundary
                            streamWriter.Write(this.boundaryStart);

                            var result =
                                ReadStringFromVariableContentMemoryStream(variableContentMemoryStream,
                                    sourceStreamReader.CurrentEncoding);
                            streamWriter.Write(result);
                            break;
                        }

                        if (readResult == ReadToBoundaryResult.Found)
                        {
                            // found variable
                            var variableName =
                                ReadStringFromVariableContentMemoryStream(variableContentMemoryStream,
                                    sourceStreamReader.CurrentEncoding);
                            if (TryGetVariableValue(variableName, out var variableValue))
                            {
                                streamWriter.Write(variableValue);
                            }
                            else
                            {
                                streamWriter.Write($"{this.boundaryStart}{variableName}{this.boundaryEnd}");
                            }

                            // After a substitution, plain text is copied again up to the next
                            // start marker; false ends the loop.
                            okReadToBoundary = ReadToBoundary(this.boundaryStart, sourceStreamReader, streamWriter);
                        }
                        else if (readResult == ReadToBoundaryResult.Stop)
                        {
                            var s =
                                ReadStringFromVariableContentMemoryStream(variableContentMemoryStream,
                                    sourceStreamReader.CurrentEncoding);
                            streamWriter.Write(this.boundaryStart + s);
                        }
                    }

                }
            }

            /// <summary>
            /// One marker both opens and closes, so the segments between markers alternate between
            /// names and plain text. isSaved records that the last marker closed a successful
            /// substitution; the next unknown segment is then plain text and is written without a
            /// leading marker. For example, in "%x%b%" with x = "1", "1" is written and then "b"
            /// follows without a marker.
            /// </summary>
            private void MakeSubstitutionForSymmetricalBoundary()
            {
                var boundary = this.boundaryStart;
                using (var sourceFileStream = File.OpenRead(this.templateFilePath))
                using (var targetFileStream = File.Create(this.targetFilePath))
                using (var sourceStreamReader = new StreamReader(sourceFileStream, detectEncodingFromByteOrderMarks: true))
                using (var streamWriter = new StreamWriter(targetFileStream, encoding: sourceStreamReader.CurrentEncoding))
                {
                    var isFound = ReadToBoundary(boundary, sourceStreamReader, streamWriter);
                    var isSaved = false;
                    using (var variableContentMemoryStream = new MemoryStream())
                    {
                        while (isFound)
                        {
                            // The buffer is reused for every segment and emptied first, so earlier
                            // names do not leak into the next one.
                            variableContentMemoryStream.SetLength(0);
                            using (var memoryStreamWriter =
                                new StreamWriter(variableContentMemoryStream, encoding: sourceStreamReader.CurrentEncoding,
                                    bufferSize: 4096, leaveOpen: true))
                            {
                                isFound = ReadToBoundary(boundary, sourceStreamReader, memoryStreamWriter);
                            }

                            // No further marker was found, so the trailing text is written after a
                            // literal marker and the scan stops.
                            if (!isFound)
                            {
                                // found start boundary
                                streamWriter.Write(boundary);

                                var result =
                                    ReadStringFromVariableContentMemoryStream(variableContentMemoryStream,
                                        sourceStreamReader.CurrentEncoding);
                                streamWriter.Write(result);
                                break;
                            }

                            // found variable
                            var variableName =
                                ReadStringFromVariableContentMemoryStream(variableContentMemoryStream,
                                    sourceStreamReader.CurrentEncoding);

                            // An unknown name after a failed or unmatched segment keeps its
                            // opening marker, because that marker really started it.
                            if (!TryGetVariableValue(variableName, out var variableValue))
                            {
                                if (isSaved)
                                {
                                    streamWriter.Write(variableName ?? "");
                                    isSaved = false;
                                }
                                else
                                {
                                    streamWriter.Write($"{boundary}{variableName}");
                                }
                            }
                            else
                            {
                                streamWriter.Write(variableValue);
                                isSaved = true;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Copies characters to the writer until the whole boundary is matched; the matched
            /// boundary itself is not written. It returns true on a match. At end of input it
            /// returns false, after writing any partly matched prefix so no text is lost.
            /// </summary>
            private bool ReadToBoundary(string boundary, StreamReader sourceStreamReader, StreamWriter streamWriter)
            {
                var counter = 0;
                int readChar;
                while ((readChar = sourceStreamReader.Read()) != -1)
                {
                    var symbol = (char)readChar;
                    if (symbol != boundary[counter])
                    {
                        if (counter != 0)
                        {
                            for (var i = 0; i < counter; i++)
                                streamWriter.Write(boundary[i]);
                            counter = 0;
                        }

                        streamWriter.Write(symbol);
                    }
                    else
                    {
                        if (counter == boundary.Length - 1)
                        {
                            return true;
                        }

                        counter++;
                    }
                }

                // For example, with boundary "{{", a file ending in a single "{" still gets that
                // "{" written.
                if (counter != 0)
                {
                    for (var i = 0; i < counter; i++)
                        streamWriter.Write(boundary[i]);
                }

                return false;
            }

            /// <summary>
            /// Scans for the end marker (boundary) and the start marker (stopSymbols) at once,
            /// tracking a partial match of each. When one advances, the other's partial prefix is
            /// written back as text. Neither completed marker is written.
            /// </summary>
            private ReadToBoundaryResult ReadToBoundary(string boundary, string stopSymbols, StreamReader sourceStreamReader,
                StreamWriter streamWriter)
            {
                var counterStopSymbols = 0;
                var counterBoundarySymbols = 0;
                int readChar;
                while ((readChar = sourceStreamReader.Read()) != -1)
                {
                    var symbol = (char)readChar;
                    // The end marker is tested first, so a character that continues both markers
                    // counts toward the end marker.
                    if (symbol == boundary[counterBoundarySymbols])
                    {
                        if (counterBoundarySymbols == boundary.Length - 1)
                        {
                            return ReadToBoundaryResult.Found;
                        }

                        if (counterStopSymbols != 0)
                        {
                            for (var i = 0; i < counterStopSymbols; i++)
                                streamWriter.Write(stopSymbols[i]);
                        }

                        counterBoundarySymbols++;
                        counterStopSymbols = 0;
                    }
                    else if (symbol == stopSymbols[counterStopSymbols])
                    {
                        if (counterStopSymbols == stopSymbols.Length - 1)
                        {
                            return ReadToBoundaryResult.Stop;
                        }

                        if (counterBoundarySymbols != 0)
                        {
                            for (var i = 0; i < counterBoundarySymbols; i++)
                                streamWriter.Write(boundary[i]);
                        }

                        counterBoundarySymbols = 0;
                        counterStopSymbols++;
                    }
                    else
                    {
                        // A character matching neither marker writes out both partial prefixes,
                        // resets both counters, and is then written itself.
                        if (counterBoundarySymbols != 0)
                        {
                            for (var i = 0; i < counterBoundarySymbols; i++)
                                streamWriter.Write(boundary[i]);
                        }
                        if (counterStopSymbols != 0)
                        {
                            for (var i = 0; i < counterStopSymbols; i++)
                                streamWriter.Write(stopSymbols[i]);
                        }

                        counterBoundarySymbols = 0;
                        counterStopSymbols = 0;
                        streamWriter.Write(symbol);
                    }
                }

                return ReadToBoundaryResult.NotFound;
            }

            /// <summary>
            /// Rewinds the buffer and decodes all of it with the writer's encoding, leaving the
            /// memory stream open for reuse.
            /// </summary>
            private string ReadStringFromVariableContentMemoryStream(MemoryStream variableContentMemoryStream, Encoding encoding)
            {
                variableContentMemoryStream.Position = 0;
                using (var memoryStreamReader = new StreamReader(variableContentMemoryStream, encoding, detectEncodingFromByteOrderMarks: false, bufferSize: 4096, leaveOpen: true))
                {
                    return memoryStreamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Byte-offset substitution used by GetFile and GetValue: each variable's Start and Length
        /// name a byte range in the template that is replaced by the encoded value.
        /// </summary>
        private static class VariablesSubstitutionUtility2
        {
            /// <summary>
            /// FileMode.CreateNew throws if the target already exists, which is why GetFile deletes
            /// it first.
            /// </summary>
            public static void MakeSubstitution(string targetFilePath, string templateFilePath, ConfigurationFileAttributes attributes)
            {
                using (var targetFileStream = new IO.FileStream(targetFilePath, IO.FileMode.CreateNew))
                {
                    MakeSubstitution(targetFileStream, templateFilePath, attributes);
                }
            }

            /// <summary>
            /// The target stream is written but not disposed, so the caller keeps ownership, as the
            /// memory-stream caller does.
            /// </summary>
            public static void MakeSubstitution(Stream targetFileStream, string templateFilePath, ConfigurationFileAttributes attributes)
            {
                using (var templateFileStream = new IO.FileStream(templateFilePath, IO.FileMode.Open, IO.FileAccess.Read))
                {
                    // Templates without a byte order mark are treated as UTF-8. Detection leaves
                    // the position at 0, so any BOM is copied into the output as ordinary template
                    // bytes.
                    var encoding = DetectEncoding(templateFileStream) ?? Encoding.UTF8;
                    // Ascending Start keeps every copy moving forward. For example, in
                    // "host=HOST;port=PORT" with HOST at 5 (length 4) = "db" and PORT at 15
                    // (length 4) = "5432", 5 bytes are copied, "db" is written and position 9 is
                    // reached. Then 6 bytes ";port=" are copied and "5432" is written, giving
                    // "host=db;port=5432".
                    foreach (var variable in attributes.Variables.OrderBy(v => v.Start))
                    {
                        // Start is an absolute offset from the beginning of the file, BOM
                        // included. If ranges overlap, the count is zero or negative and nothing
                        // is copied.
                        var sourceByteCountToCopy = variable.Start - templateFileStream.Position;
                        CopyStreamData(templateFileStream, targetFileStream, (int)sourceByteCountToCopy);
                        // GetBytes adds no BOM. A null value would throw here, which is why
                        // callers reject unset variables before calling.
                        var bytes = encoding.GetBytes(variable.VariableValue);
                        targetFileStream.Write(bytes, 0, bytes.Length);
                        // Skips the placeholder bytes so they never reach the output.
                        templateFileStream.Seek(variable.Length, SeekOrigin.Current);
                    }

                    // Copies whatever follows the last placeholder.
                    CopyStreamData(templateFileStream, targetFileStream, (int)(templateFileStream.Length - templateFileStream.Position));
                }
            }

            /// <summary>
            /// Same byte-order-mark check as EncodingUtil.DetectEncoding: it returns null when none
            /// is found and restores the stream position.
            /// </summary>
            private static Encoding DetectEncoding(Stream stream)
            {
                if (!stream.CanSeek)
                {
                    throw new InvalidOperationException("The stream cannot be randomly accessed");
                }

                var initialStreamPosition = stream.Position;
                stream.Position = 0;

                var bom = new byte[4];
                var readCount = stream.Read(bom, 0, 4);

                Encoding encoding = null;

                if (readCount >= 2)
                {
                    // UTF-16, big-endian
                    if (bom[0] == 0xfe && bom[1] == 0xff)
                    {
                        encoding = new UnicodeEncoding(true, true);
                    }
                    // UTF-32, little-endian * this must be checked first as UTF-16 test is subset of this
                    else if (bom[0] == 0xff && bom[1] == 0xfe)
                    {
                        if (readCount >= 4 && bom[2] == 0 && bom[3] == 0)
                        {
                            encoding = new UTF32Encoding(false, true);
                        }
                        else
                        {
                            // UTF-16, little-endian
                            encoding = new UnicodeEncoding(false, true);
                        }
                    }
                    // UTF-8
                    else if (readCount >= 3 && bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
                    {
                        encoding = Encoding.UTF8;
                    }
                    // UTF-32, big-endian
                    else if (readCount >= 4 && bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff)
                    {
                        encoding = new UTF32Encoding(true, true);
                    }
                }

                stream.Position = initialStreamPosition;
                return encoding;
            }

            /// <summary>
            /// Copies in chunks of up to 8192 bytes. It stops early if the source ends, and does
            /// nothing for a count of zero or less.
            /// </summary>
            private static void CopyStreamData(Stream sourceStream, Stream targetStream, int bytesToCopy)
            {
                var buffer = new byte[8192];
                int readBytes;
                while (bytesToCopy > 0 &&
                       (readBytes = sourceStream.Read(buffer, 0, Math.Min(buffer.Length, bytesToCopy))) > 0)
                {
                    targetStream.Write(buffer, 0, readBytes);
                    bytesToCopy -= readBytes;
                }
            }
        }
    }
}
