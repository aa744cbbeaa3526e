/*
 * Throws argument exceptions that name the failing parameter, so callers can check for null, empty
 * strings and type compatibility in one line before doing any work.
 */
using System;
using System.Globalization;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>
    /// Argument checks shared by the composite UI classes.
    /// </summary>
    public static class Guard
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null)
                throw new ArgumentNullException(argumentName);
        }

        public static void ArgumentNotNullOrEmptyString(string argumentValue, string argumentName)
        {
            // A null string fails here with ArgumentNullException, so only a non-null string of
            // length zero reaches the empty check below.
            ArgumentNotNull(argumentValue, argumentName);
            if (argumentValue.Length == 0)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The string '{0}' is empty.", argumentName), argumentName);
        }

        public static void TypeIsAssignableFromType(Type assignee, Type providedType, string argumentName)
        {
            // Passes when a value of type assignee could be stored in a variable of providedType.
            // For example, assignee Button with providedType Control passes, while the reverse
            // throws.
            if (!providedType.IsAssignableFrom(assignee))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                    "The type {0} is not compatible with {1}.", assignee, providedType), argumentName);
        }
    }
}
