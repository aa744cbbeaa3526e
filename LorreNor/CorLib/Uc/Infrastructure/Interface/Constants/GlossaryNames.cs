/*
 * String constants shared by glossary and navigation tree code: a task identifier, a policy group
 * name, the node path delimiter, a root node display name and three tree names.
 */
namespace LorreNor.CorLib.Uc.Infrastructure.Interface.Constants
{
    class GlossaryNames
    {
        public const string WebGlossaryTaskID = "BEACB4191AB14E7FBFB7605B55F93B6A";
        public const string WebGlossaryPolicyGroup = "WebGlossaryPolicyGroup";

        public const string NodePathDelimiter = "/";

        public const string UserTaskRootName = "Пользовательские задания";

        public const string UserTaskTree = "UserTaskTree";
        public const string CustomUserTaskTree = "CustomUserTaskTree";
        public const string ReportTree = "ReportTree";

    }
}
