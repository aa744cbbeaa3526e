/*
 * Holds two event topic strings, each equal to its field name.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class EventTopicNames
    {
        public const string StatusUpdate = "StatusUpdate";
        public const string ShellLayoutViewLoad = "ShellLayoutViewLoad";
     
        public EventTopicNames()
        {
        }
    }
}
