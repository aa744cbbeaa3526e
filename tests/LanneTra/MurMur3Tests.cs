/*
 * Checks MurMur3InstanceHashAlgorithm against reference values and checks its constructor guard.
 * Each case builds a fresh instance over a one-element uint array. For the seven-byte input, Hash0
 * gives the reference value and Hash does not, which shows the two differ in how they treat the
 * tail bytes. A zero-length array is refused with ArgumentException.
 */
using System;
using System.Text;
using LanneTra.Algorithms.MurMur;
using Xunit;

namespace Tests.LanneTra
{
    public class MurMur3Tests
    {
        /// <summary>
        /// ASCII encoding turns each character of these inputs into exactly one byte.
        /// </summary>
        private static ReadOnlySpan<byte> Bytes(string s) => new ReadOnlySpan<byte>(Encoding.ASCII.GetBytes(s));

        [Fact]
        public void Hash0MatchesStandardMurMur3AndHashMixesTheTail()
        {
            // Reference values: standard MurMur3 x86_32, seed 144 (the seed the configuration engine uses).
            Assert.Equal(-802711284, new MurMur3InstanceHashAlgorithm(new uint[1]).Hash(Bytes("abcd")));
            Assert.Equal(-49085395, new MurMur3InstanceHashAlgorithm(new uint[1]).Hash0(Bytes("abcdefg")));
            Assert.NotEqual(-49085395, new MurMur3InstanceHashAlgorithm(new uint[1]).Hash(Bytes("abcdefg")));
        }

        [Fact]
        public void AnEmptyTargetIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new MurMur3InstanceHashAlgorithm(new uint[0]));
        }
    }
}
