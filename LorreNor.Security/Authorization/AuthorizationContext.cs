/*
 * Parses, holds and formats authorization context strings of the form type:subsystem.name with an
 * optional ;NNNN struct context, where type is r, t or o. TryParse scans the string once with a
 * moving index. It checks the type letter, the colon, the subsystem up to the first dot and the
 * name up to a semicolon, and reports failures through an error message instead of throwing; Parse
 * wraps it and throws. The constructors and the StructContext setter store a missing struct
 * context as -1. StructContext, HasStructContext, GetFullName and ToString treat only codes 0 to
 * 9999 as present and print them as four digits.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.Security.Authorization
{
    public class AuthorizationContext
    {
        #region Authorization context parse
        /// <summary>
        /// These limits count characters of the subsystem and of role and operation names; task
        /// names have no limit because the length switch in TryParse has no Task case.
        /// </summary>
        private const int MaxAppLength = 50;
        private const int MaxRoleLength = 52;
        private const int MaxOperationLength = 50;
        /// <summary>
        /// Characters that end or reject a subsystem or name; only the keys are read. The semicolon
        /// is included, so it cannot appear in a subsystem, while the name scan checks for it
        /// before consulting this table and treats it as the struct context separator.
        /// </summary>
        private static readonly Dictionary<char, char> IncorrectSymbols = new Dictionary<char, char>
                                                                          {
                                                                              {',', ','},
                                                                              {';', ';'},
                                                                              {'+',  '+'},
                                                                              {'"',  '"'},
                                                                              {'=',  '='},
                                                                              {'>',  '>'},
                                                                              {'<',  '<'},
                                                                              {'$',  '$'},
                                                                              {'%',  '%'},
                                                                              {'*',  '*'},
                                                                              {'&',  '&'},
                                                                              {'@',  '@'},
                                                                              {'#',  '#'},
                                                                              {'\\',  '\\'},
                                                                              {'’',  '’'},
                                                                          };

        /// <summary>
        /// Error message templates: {0} receives the whole context string, and in ErrorNameLength
        /// {1} gets the counted length and {2} the kind of name.
        /// </summary>
        private const string ErrorEmptyContext = "Строка авторизационного контекста не может быть пустой";
        private const string ErrorIncorrectContext = "Не удалось разобрать контекст авторизации '{0}'";
        private const string ErrorIncorrectTypeContext = "Некорректный тип контекста авторизации '{0}'";
        private const string ErrorIncorrectStructContext = "Некорректный структурный контекст авторизации '{0}'";
        private const string ErrorNameLength = "Превышена максимальная длина ({1}) наименования {2} '{0}'";

        /// <summary>
        /// Does not throw for malformed input: on failure it returns false with
        /// authorizationContext null and error set, and on success error stays null. Example:
        /// "o:Billing.Pay;0042" gives Operation, subsystem "Billing", name "Pay" and code 42.
        /// </summary>
        public static bool TryParse(string context, out AuthorizationContext authorizationContext, out string error)
        {
            authorizationContext = null;
            error = null;

            if (String.IsNullOrEmpty(context))
            {
                error = ErrorEmptyContext;
                return false;
            }

            // Five characters is the shortest valid input, such as "o:a.b": type letter, colon,
            // one subsystem character, dot and one name character.
            if (context.Length < 5)
            {
                error = String.Format(ErrorIncorrectContext, context);
                return false;
            }

            var index = 0;
            var permissionType = new PermissionType();
            // The type letter is case-insensitive; any other first character fails before the rest
            // is inspected.
            switch (context[index])
            {
                case 'r':
                case 'R':
                    permissionType = PermissionType.Role;
                    break;

                case 't':
                case 'T':
                    permissionType = PermissionType.Task;
                    break;

                case 'o':
                case 'O':
                    permissionType = PermissionType.Operation;
                    break;
                default:
                    error = String.Format(ErrorIncorrectTypeContext, context);
                    return false;
            }

            index++;
            if (context[index] != ':')
            {
                error = String.Format(ErrorIncorrectContext, context);
                return false;
            }

            // The subsystem scan stops at the first dot, at a forbidden symbol or at the end. Only
            // the first dot counts, so later dots land in the name: "o:a.b.c" gives subsystem "a"
            // and name "b.c".
            index++;
            var dotIndex = -1;
            var subsystemStartIndex = index;
            var subsystemCharCount = 0;
            while (dotIndex < 0 && index < context.Length)
            {
                if (IncorrectSymbols.ContainsKey(context[index]))
                {
                    break;
                }

                if (context[index] == '.')
                {
                    dotIndex = index;
                }
                else
                {
                    subsystemCharCount++;
                }

                index++;
            }

            // A missing dot, including one cut off by a forbidden symbol, or an empty subsystem as
            // in "o:.x" rejects the context.
            if (subsystemCharCount == 0 || dotIndex < 0)
            {
                error = String.Format(ErrorIncorrectContext, context);
                return false;
            }

            if (subsystemCharCount > MaxAppLength)
            {
                error = String.Format(ErrorNameLength, context, subsystemCharCount, "подсистемы");
                return false;
            }

            var subsystem = context.Substring(subsystemStartIndex, subsystemCharCount);

            // dotIndex is reused to mark the semicolon; index already sits one past the dot, so
            // the name starts there.
            dotIndex = -1;
            var startIndex = index;
            var charCount = 0;
            // The name ends at a semicolon, which is consumed, at a forbidden symbol, which is
            // not, or at the end of the string.
            while (dotIndex < 0 && index < context.Length)
            {
                if (context[index] == ';')
                {
                    dotIndex = index;
                }
                else 
                {
                    if (IncorrectSymbols.ContainsKey(context[index]))
                    {
                        break;
                    }
                    charCount++;
                }

                index++;
            }

            // An empty name, as in "o:ab.;0001", is rejected.
            if (charCount == 0)
            {
                error = String.Format(ErrorIncorrectContext, context);
                return false;
            }

            // Only role and operation names are length-checked; a Task name of any length passes.
            switch (permissionType)
            {
                case PermissionType.Role:
                    if (charCount > MaxRoleLength)
                    {
                        error = String.Format(ErrorNameLength, context, charCount, "роли");
                        return false;
                    }
                    break;
                case PermissionType.Operation:
                    if (charCount > MaxOperationLength)
                    {
                        error = String.Format(ErrorNameLength, context, charCount, "операции");
                        return false;
                    }
                    break;
            }

            var name = context.Substring(startIndex, charCount);
            // Whatever follows the name must be exactly four characters parsable as Int16: ";0042"
            // leaves "0042" and code 42, while ";42" fails. A trailing semicolon with nothing
            // after it leaves no remainder and yields a context without a struct code.
            if (index < context.Length)
            {
                var structContext = context.Substring(index);
                short structContextCode;

                if (structContext.Length != 4 || !Int16.TryParse(structContext, out structContextCode))
                {
                    error = String.Format(ErrorIncorrectStructContext, context);
                    return false;
                }
                authorizationContext = new AuthorizationContext(permissionType, subsystem, structContextCode, name);
            }
            else
                authorizationContext = new AuthorizationContext(permissionType, subsystem, name);

            return true;
        }

        /// <summary>
        /// Throwing counterpart of TryParse; the ArgumentException carries TryParse's error message
        /// and names the context parameter.
        /// </summary>
        public static AuthorizationContext Parse(string context)
        {
            AuthorizationContext authorizationContext;
            string error;
            if (!TryParse(context, out authorizationContext, out error))
                throw new ArgumentException(error, "context");
            return authorizationContext;
        }

        /// <summary>
        /// -1 marks "no struct context"; every range check in this class excludes it.
        /// </summary>
        public AuthorizationContext(PermissionType permissionType, string subsystem, string objectName)
            : this(permissionType, subsystem, -1, objectName)
        {
        }

        /// <summary>
        /// Stores the code without range checks; values outside 0 to 9999 are kept but formatted as
        /// if absent.
        /// </summary>
        public AuthorizationContext(PermissionType permissionType, string subsystem, short structContextCode, string objectName)
        {
            PermissionType = permissionType;
            Subsystem = subsystem;
            StructContextCode = structContextCode;
            Name = objectName;
        }

        /// <summary>
        /// Unlike TryParse, this accepts any Int16 text for the struct context, not only four
        /// characters, and it throws ArgumentException on bad text instead of returning an error.
        /// </summary>
        public AuthorizationContext(PermissionObject permissionObject)
        {
            PermissionType = permissionObject.PermissionType;
            Subsystem = permissionObject.Subsystem;
            Name = permissionObject.Name;
            if (String.IsNullOrEmpty(permissionObject.StructContext))
            {
                StructContextCode = -1;
            }
            else
            {
                short structContextCode;
                if (!Int16.TryParse(permissionObject.StructContext, out structContextCode))
                    throw new ArgumentException("permissionObject.StructContext has not valid struct context", "permissionObject");
                StructContextCode = structContextCode;
            }
        }

        /// <summary>
        /// Handles the struct context the same way as the PermissionObject constructor, but from
        /// separate values: null or empty becomes -1, and other text must parse as Int16.
        /// </summary>
        public AuthorizationContext(PermissionType permissionType, string subsystem, string structContext, string objectName)
        {
            PermissionType = permissionType;
            Subsystem = subsystem;
            Name = objectName;
            if (String.IsNullOrEmpty(structContext))
            {
                StructContextCode = -1;
            }
            else
            {
                short structContextCode;
                if (!Int16.TryParse(structContext, out structContextCode))
                    throw new ArgumentException("Has not valid struct context", "structContext");
                StructContextCode = structContextCode;
            }
        }
        #endregion

        #region public propeties

        public PermissionType PermissionType { get; set; }

        public string Subsystem { get; set; }
        
        /// <summary>
        /// Formats the code as four digits, so 7 becomes "0007"; codes below 0 or above 9999 read
        /// as an empty string. The setter mirrors the constructors, so setting "7" and reading back
        /// gives "0007".
        /// </summary>
        public string StructContext 
        {
            get
            {
                return StructContextCode >= 0 && StructContextCode <= 9999
                    ? StructContextCode.ToString("D4")
                    : String.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    StructContextCode = -1;
                else
                {
                    short structContextCode;
                    if (!Int16.TryParse(value, out structContextCode))
                        throw new ArgumentException("Has not valid struct context", "value");
                    StructContextCode = structContextCode;
                }
            }
        }

        public short StructContextCode { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Uses the same 0 to 9999 range the formatting methods use to decide whether to append the
        /// struct context.
        /// </summary>
        public bool HasStructContext
        {
            get
            {
                return StructContextCode > -1 && StructContextCode < 10000;
            }
        }
        #endregion

        /// <summary>
        /// PermissionType is a flags enum, so combined values or zero match no case and throw
        /// InvalidOperationException.
        /// </summary>
        public char GetPrefix()
        {
            switch (PermissionType)
            {
                case PermissionType.Role:
                    return 'r';
                case PermissionType.Task:
                    return 't';
                case PermissionType.Operation:
                    return 'o';
            }
            throw new InvalidOperationException();
        }
        public string GetFullName()
        {
            return GetFullName(true);
        }

        /// <summary>
        /// Example: Role, "Billing", "Admin" and code 7 give "r:Billing.Admin;0007", or
        /// "r:Billing.Admin" when includeStructContext is false. TryParse accepts the output again
        /// as long as the parts keep to its symbol and length rules.
        /// </summary>
        public string GetFullName(bool includeStructContext)
        {
            string prefix;
            switch (PermissionType)
            {
                case PermissionType.Role:
                    prefix = "r:";
                    break;
                case PermissionType.Task:
                    prefix = "t:";
                    break;
                case PermissionType.Operation:
                    prefix = "o:";
                    break;
                default:
                    throw new InvalidOperationException();
            }
            
            return includeStructContext && StructContextCode >= 0 && StructContextCode <= 9999
                       ? prefix + Subsystem + "." + Name + ";" + StructContext
                       : prefix + Subsystem + "." + Name;
        }

        /// <summary>
        /// Produces the same text as GetFullName(true).
        /// </summary>
        public override string ToString()
        {
            string prefix;
            switch (PermissionType)
            {
                case PermissionType.Role:
                    prefix = "r:";
                    break;
                case PermissionType.Task:
                    prefix = "t:";
                    break;
                case PermissionType.Operation:
                    prefix = "o:";
                    break;
                default:
                    throw new InvalidOperationException();
            }
            
            return StructContextCode >= 0 && StructContextCode <= 9999
                       ? prefix + Subsystem + "." + Name + ";" + StructContext
                       : prefix + Subsystem + "." + Name;
        }
    }
}
