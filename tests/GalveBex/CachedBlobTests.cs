/*
 * Checks that blob info refuses a name containing a path separator with an ArgumentException.
 */
using System;
using GalveBex.BlobInfrastructure;
using Xunit;

namespace Tests.GalveBex
{
    public class CachedBlobTests
    {
        [Fact]
        public void ABlobNameWithAPathSeparatorIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new CachedBlobInfo("dir/attach", "txt", DateTime.UtcNow, DateTime.UtcNow));
        }
    }
}
