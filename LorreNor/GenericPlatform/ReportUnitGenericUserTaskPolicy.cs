/*
 * Report-group policy that carries a group name, stored as the base PolicyName, and a display
 * name.
 */
namespace LorreNor.GenericPlatform
{
    public sealed class ReportUnitGenericUserTaskPolicy : GenericUserTaskPolicy
    {
        public string GroupName => this.PolicyName;
        public string GroupDisplayName { get; }
        private ReportUnitGenericUserTaskPolicy(string groupName, string groupDisplayName) :
            base(groupName)
        {
            this.GroupDisplayName = groupDisplayName;
        }
        public static ReportUnitGenericUserTaskPolicy Use(string groupName, string groupDisplayName)
        {
            // Unlike PublishedGenericUserTaskPolicy.Use, this builds a new instance on every call
            // instead of interning it in the storage.
            return new ReportUnitGenericUserTaskPolicy(groupName, groupDisplayName);
        }
    }
}
