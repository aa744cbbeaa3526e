/*
 * Closed set of parameter type tags: the private constructor limits instances to this class, and
 * String takes its name from TypeOf<string>.Name.
 */
namespace LanneTra.Security.Audit
{
    public sealed class SecurityAuditParameterType
    {
        private SecurityAuditParameterType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static SecurityAuditParameterType String = new(TypeOf<string>.Name);

    }
}
