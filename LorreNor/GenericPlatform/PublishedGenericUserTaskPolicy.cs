/*
 * Policy named by a group, created only through Use, which interns it in the shared storage so
 * that equal group names yield one instance.
 */
namespace LorreNor.GenericPlatform
{
    public sealed class PublishedGenericUserTaskPolicy : GenericUserTaskPolicy, IPublishedGenericUserTaskFilterPolicy, IPublishedGenericUserTaskPolicy
    {
        private PublishedGenericUserTaskPolicy(string groupName) :
            base(groupName)
        {
            
        }
        public static PublishedGenericUserTaskPolicy Use(string groupName)
        {
            // The private constructor forces creation through this interning call.
            return GenericUserTaskStorage.Storage.GetOrAddPolicy(new PublishedGenericUserTaskPolicy(groupName));
        }
        /// <summary>
        /// The group name is the base PolicyName.
        /// </summary>
        public string GroupName => this.PolicyName;
    }

   
}
