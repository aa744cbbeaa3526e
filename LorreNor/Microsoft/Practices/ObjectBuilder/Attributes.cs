using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>
    /// Marks the constructor the builder uses when a type has several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a method the builder calls after creation, with its parameters resolved like those of
    /// a constructor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class InjectionMethodAttribute : Attribute
    {
    }

    /// <summary>
    /// Base of the attributes that tell the builder how to fill a parameter or property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
    public abstract class ParameterAttribute : Attribute
    {
        public abstract object GetValue(IBuilderContext context, Type memberType, string memberName);
    }

    /// <summary>
    /// The parameter or property gets a newly built object of its type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class CreateNewAttribute : ParameterAttribute
    {
        public override object GetValue(IBuilderContext context, Type memberType, string memberName)
        {
            return context.HeadOfChain.BuildUp(context, memberType, null, Guid.NewGuid().ToString());
        }
    }

    /// <summary>
    /// A dependency the builder could not resolve.
    /// </summary>
    [Serializable]
    public class DependencyMissingException : Exception
    {
        public DependencyMissingException()
        {
        }

        public DependencyMissingException(string message)
            : base(message)
        {
        }

        public DependencyMissingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DependencyMissingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
