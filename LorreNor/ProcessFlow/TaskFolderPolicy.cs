/*
 * Policy for models (filter type=Model) whose only setting, TaskFolderAddress, is a free-form
 * folder address with no validation or clone override, so the inherited shallow copy applies.
 */
using System;
using System.ComponentModel;
namespace LorreNor.ProcessFlow
{
    [Serializable]
    [ProcessFlowPolicy(Filter = "type=Model")]
    [Description("Политика указывает расположение узла модели в дереве задач ЕКП.")]
    public sealed class TaskFolderPolicy: Policy
    {
        public TaskFolderPolicy()
            :base("TaskFolderPolicy")
        {
        }

        /// <summary>
        /// Адрес папки дерева задач.
        /// </summary>
        [Description("Адрес папки дерева задач.")]
        public string TaskFolderAddress { get; set; }
    }
}
