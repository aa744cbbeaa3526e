/*
 * Attribute that carries one settable Filter string and nothing else.
 */
namespace LorreNor.Regulations
{
    using System;
  
    public sealed class RegulationPolicyAttribute : Attribute
    {
        public string Filter { get; set; }
    }
}
