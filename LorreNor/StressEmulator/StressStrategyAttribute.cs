/*
 * Names a strategy class; configuration strategy elements select the class by this name.
 */
using System;

namespace LorreNor.StressEmulator {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StressStrategyAttribute : Attribute {
        public StressStrategyAttribute(string name) {
            Name = name;
        }

        public string Name { get; }
    }
}
