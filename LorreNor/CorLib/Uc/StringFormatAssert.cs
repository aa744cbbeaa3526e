/*
 * Fills user-facing texts from templates whose {name} placeholders are replaced with parameter
 * values that the context reports for the current stage. Create is the only way to build one. A
 * template left null or empty yields an empty string, which makes an outer PreviewAssert fall back
 * to its own text.
 */
using System;
using System.Text.RegularExpressions;

namespace LorreNor.CorLib.Uc
{
    internal class StringFormatAssert:PreviewAssert
    {
        /// <summary>
        /// Matches a brace-wrapped identifier that starts with a letter and continues with letters,
        /// digits or underscores; capture group 1 holds the name without the braces.
        /// </summary>
        private const string RegexpString = @"\{([a-z][a-z0-9_]*?)\}";
        private static readonly Regex Regex;

        static StringFormatAssert()
        {
            // Built once for the type; the 500 ms timeout caps matching time, and a timeout is
            // handled in GenerateFormatString.
            Regex = new Regex(RegexpString, RegexOptions.IgnoreCase | RegexOptions.Compiled, TimeSpan.FromMilliseconds(500));
        }

        public static PreviewAssert Create(string descriptionFormat,
                                            string userActionFormat=null,
                                            string extendedDataFormat=null)
        {
            return new StringFormatAssert(descriptionFormat, userActionFormat, extendedDataFormat);
        }

        private StringFormatAssert( string descriptionTemplate,
                                    string userActionTemplate,
                                    string extendedDataTemplate)
        {
            this.descriptionTemplate = descriptionTemplate;
            this.userActionTemplate = userActionTemplate;
            this.extendedDataTemplate = extendedDataTemplate;
        }

        private static string GenerateFormatString(string template, PreviewStage stage, PreviewControlContext controlContext)
        {
            string formatedString;

            try
            {
                //проводим подмену вместе формат-строк подстраблками с значениями закрытых свойств
                formatedString = Regex.Replace(template , (match) =>
                {
                    if (match.Groups[1].Success)
                    {
                        string key = match.Groups[1].ToString();

                        // Unknown keys keep the placeholder as written: with no value for
                        // {filename}, the text still contains {filename}; with the value a.txt, it
                        // becomes a.txt.
                        return controlContext.GetParameterStringValue(stage, key)??match.ToString();
                    }

                    return match.ToString();
                });
            }
            catch (RegexMatchTimeoutException)
            {
                // On timeout, the raw template is returned with its placeholders intact.
                formatedString = template;
            }
            return formatedString;
        }

        private readonly string descriptionTemplate;
        private readonly string userActionTemplate;
        private readonly string extendedDataTemplate;

        protected override string GetDescriptionInternal(PreviewStage stage, PreviewControlContext controlContext)
        {
            // A null or empty template gives an empty text, so PreviewAssert moves on to the outer
            // assert's own version.
            return string.IsNullOrEmpty(descriptionTemplate) ? string.Empty :GenerateFormatString(descriptionTemplate, stage, controlContext);

        }

        protected override string GetUserActionsInternal(PreviewStage stage, PreviewControlContext controlContext)
        {
            return string.IsNullOrEmpty(userActionTemplate) ? string.Empty : GenerateFormatString(userActionTemplate, stage, controlContext);

        }

        protected override string GetExtendedDataInternal(PreviewStage stage, PreviewControlContext controlContext)
        {
            return string.IsNullOrEmpty(extendedDataTemplate) ? string.Empty : GenerateFormatString(extendedDataTemplate, stage, controlContext);
        }
    }
}
