/*
 * Derives a key for a variable from the attributes of its application, block and variable
 * settings, plus the package name and version. Each part is written as prefixed text into a memory
 * stream, with a fixed marker when that part is missing or empty. The stream is then hashed with
 * SHA-1 into 40 uppercase hex characters. Default-namespace name and default attributes are left
 * out, so variables that differ only in name get the same key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    sealed class VariableHashKeyCalculator
    {
        public ApplicationSettings ApplicationSettings { get; set; }
        public BlockSettings       BlockSettings       { get; set; }
        public VariableSettings    VariableSetting     { get; set; }
        public string              PackageName         { get; set; }
        public string              PackageVersion      { get; set; }

        public string CalculateHashKey()
        {
            var ms = new MemoryStream();
            using (var sw = new StreamWriter(ms))
            {
                if (ApplicationSettings != null && ApplicationSettings.Attributes.Any())
                    WriteAttributes("a", ApplicationSettings.Attributes, sw);
                else
                    sw.Write("a.no");

                if (BlockSettings != null && BlockSettings.Attributes.Any())
                    WriteAttributes("b", BlockSettings.Attributes, sw);
                else
                    sw.Write("b.no");

                if (VariableSetting != null && VariableSetting.Attributes.Any())
                {
                    // Drops name and default only when they are in the default namespace; the
                    // default value then counts exactly once, written below from DefaultValue.
                    var filteredAttributes = VariableSetting.Attributes
                        .Where(a => !a.Name.Equals("name") || !a.AttributeNamespace.IsDefault)
                        .Where(a => !a.Name.Equals("default") || !a.AttributeNamespace.IsDefault);

                    // Атрибуты variable-а, кроме name (от name зависит json имя переменной с перетасовкой и порядком в application inventory)
                    
                    WriteAttributes("v", filteredAttributes, sw);

                    sw.Write("v.default=" + VariableSetting.DefaultValue);
                }
                else
                    sw.Write("b.no");

                if (!string.IsNullOrWhiteSpace(PackageName))
                    sw.Write("p.n=" + PackageName);
                else
                    sw.Write("p.no");

                if (!string.IsNullOrWhiteSpace(PackageVersion))
                    sw.Write("p.v=" + PackageVersion);
                else
                    sw.Write("p.vo");

                // Flush pushes the buffered text into the memory stream, and the rewind lets
                // ComputeHash read it from the start; without both, the hash would cover missing
                // or no data.
                sw.Flush();
                ms.Position = 0;
                var sha1 = SHA1.Create();
                var hashValue = sha1.ComputeHash(ms);
                // BitConverter gives pairs such as AB-CD, and removing the dashes leaves 40
                // uppercase hex characters for the 20-byte SHA-1 value.
                return System.BitConverter.ToString(hashValue).Replace("-", "");
            }
        }

        /// <summary>
        /// Sorting by name means the same attributes in any order give the same text; OrderBy is
        /// stable, so attributes sharing a name keep their input order. Each entry is written as
        /// the prefix, a dot and GetNameAndValueId, with no separator between entries.
        /// </summary>
        private void WriteAttributes(string prefix, IEnumerable<TagAttribute> attributes, StreamWriter attributesStreamWriter)
        {
            // делаем упорядоченное объединение всех имеющихся атрибутов и получаем хэш от этой строки
            // без упорядочивания разные порядки будут давать разные хэши
            // без объединения не будет связи между прогонами переменных с разными атрибутами (в прогоне дает сообщение после упаковки)

            foreach (var attr in attributes.OrderBy(a => a.Name))
            {
                attributesStreamWriter.Write(prefix + "." + attr.GetNameAndValueId());
            }
        }
    }
}
