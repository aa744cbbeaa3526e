/*
 * Formats PermissionObject instances as context strings with the same r, t and o prefixes as
 * AuthorizationContext. GetFullName appends the StructContext text exactly as stored, not padded
 * to four digits, while GetAzContextName always omits it.
 */
using System;

namespace LorreNor.Security.Authorization
{
    public static class Extensions
    {
        /// <summary>
        /// Throws InvalidOperationException for flag combinations or zero, which match no single
        /// type.
        /// </summary>
        public static Char GetPrefix(this PermissionObject permission)
        {
        	if (permission == null)
        		throw new ArgumentNullException("permission");
            switch (permission.PermissionType)
            {
                case PermissionType.Operation:
                    return 'o';
                case PermissionType.Task:
                    return 't';
                case PermissionType.Role:
                    return 'r';
            }

            throw new InvalidOperationException();
        }

        public static String GetFullName(this PermissionObject permission)
        {
        	if (permission == null)
        		throw new ArgumentNullException("permission");
            // Example: Operation, "Billing", "Pay" and StructContext "42" give "o:Billing.Pay;42";
            // a null or empty StructContext gives "o:Billing.Pay".
            if (String.IsNullOrEmpty(permission.StructContext))
                return String.Format("{0}:{1}.{2}", GetPrefix(permission), permission.Subsystem, permission.Name);

            return String.Format("{0}:{1}.{2};{3}", GetPrefix(permission), permission.Subsystem, permission.Name, permission.StructContext);
        }

        public static String GetAzContextName(this PermissionObject permission)
        {
            if (permission == null)
                throw new ArgumentNullException("permission");

            return GetPrefix(permission) + ":" + permission.Subsystem + "." + permission.Name;
        }
    }
}
