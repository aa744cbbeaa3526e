/*
 * Carries a single ObjectOverview, which is never null because the constructor throws
 * ArgumentNullException on null.
 */
using System;

namespace LorreNor.GenericPlatform.Automation
{
    public sealed class ObjectDecomposeContext
    {
        public ObjectDecomposeContext(ObjectOverview objectOverview)
        {
            this.ObjectOverview = objectOverview ?? throw new ArgumentNullException(nameof(objectOverview));
        }
        public ObjectOverview ObjectOverview { get; }
    }
}
