/*
 * Pairs an IServiceProvider with one object of any type so both travel as a single value. The
 * non-generic base keeps only the provider, and the generic subclass adds the contained object.
 * The three CreateToken entry points build the same GenericContextToken<TObject>: the static one
 * on the base, the static one on the generic type, and the extension on IServiceProvider. Both
 * accessors are internal, so only code in this assembly can read the values back.
 */
using System;

namespace LorreNor.Shared
{
    public class GenericContextToken
    {
        private readonly IServiceProvider serviceProvider;

        internal GenericContextToken(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        internal static GenericContextToken<TObject> CreateToken<TObject>(IServiceProvider serviceProvider, TObject containedObject)
        {
            return new GenericContextToken<TObject>(serviceProvider, containedObject);
        }

        internal IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }
    }

    public class GenericContextToken<TObject> : GenericContextToken
    {
        /// <summary>
        /// Shared per TObject, with a null provider and default(TObject) as its contents.
        /// </summary>
        public static GenericContextToken<TObject> Unknown = new GenericContextToken<TObject>(null, default(TObject));

        private readonly TObject containedObject;

        internal GenericContextToken(IServiceProvider serviceProvider, TObject containedObject)
            : base(serviceProvider)
        {
            this.containedObject = containedObject;
        }

        internal static new GenericContextToken<TObject> CreateToken(IServiceProvider serviceProvider, TObject containedObject)
        {
            return new GenericContextToken<TObject>(serviceProvider, containedObject);
        }

        internal TObject ContainedObject
        {
            get { return containedObject; }
        }
    }

    public static class GenericContextTokenExtensions
    {
        internal static GenericContextToken<TObject> CreateToken<TObject>(this IServiceProvider serviceProvider, TObject containedObject)
        {
            return GenericContextToken.CreateToken(serviceProvider, containedObject);
        }
    }
}
