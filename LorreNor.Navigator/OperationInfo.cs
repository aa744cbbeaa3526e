using System;
using System.Text.RegularExpressions;

namespace LorreNor.Navigator
{
    /// <summary>
    /// An operator or function a query condition pattern offers: its id and caption, how many
    /// argument values it takes (-1 is unbounded) and the pattern every argument must match.
    /// </summary>
    [Serializable]
    public sealed class OperationInfo
    {
        /// <summary>
        /// "No condition": takes no arguments; a pattern offering it may be left empty.
        /// </summary>
        public static readonly OperationInfo NoneOperation = new OperationInfo("none", "(нет)", null, 0, 0, null);

        public OperationInfo(string id, string caption, string smallImageKey, int minOccursArguments, int maxOccursArguments, string patternInfo)
        {
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException(nameof(id));
            if (minOccursArguments < 0)
                throw new ArgumentOutOfRangeException(nameof(minOccursArguments));
            if (maxOccursArguments < -1 || maxOccursArguments != -1 && maxOccursArguments < minOccursArguments)
                throw new ArgumentOutOfRangeException(nameof(maxOccursArguments));

            Id = id;
            Caption = caption ?? id;
            SmallImageKey = smallImageKey;
            MinOccursArguments = minOccursArguments;
            MaxOccursArguments = maxOccursArguments;
            PatternInfo = string.IsNullOrEmpty(patternInfo) ? ".*" : patternInfo;
            PatternExpression = new Regex("^(?:" + PatternInfo + ")$", RegexOptions.CultureInvariant);
        }

        public string Id { get; }

        public string Caption { get; }

        /// <summary>Key of the operation's 16x16 image in the navigator resources, or null.</summary>
        public string SmallImageKey { get; }

        public int MinOccursArguments { get; }

        /// <summary>Largest number of arguments; -1 when unbounded.</summary>
        public int MaxOccursArguments { get; }

        /// <summary>Regular expression (as text) each argument value must match.</summary>
        public string PatternInfo { get; }

        public Regex PatternExpression { get; }

        /// <summary>Whether the security policy lets a query run with this operator (Enabled unless the template says otherwise).</summary>
        public OperatorPermission Permission { get; set; }

        public override string ToString() => Caption;
    }
}
