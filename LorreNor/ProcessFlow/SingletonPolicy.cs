/*
 * Policy with no settings of its own, offered for steps through its type=Step filter; its only
 * state is the fixed name.
 */
using System;
using System.ComponentModel;

namespace LorreNor.ProcessFlow
{
    [Serializable]
    [ProcessFlowPolicy(Filter = "type=Step")]
    [Description("Политика, задающая режим синглетона для операции.")]
    public class SingletonPolicy : Policy
    {
        public SingletonPolicy()
            :base("SingletonPolicy")
        {
        }
    }
}
