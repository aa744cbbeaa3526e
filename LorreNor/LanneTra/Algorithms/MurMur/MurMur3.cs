/*
 * Computes MurmurHash3-style 32-bit hashes by scrambling each 32-bit block with C1, a 15-bit
 * rotation and C2, mixing it into a running state, and finishing with the length XOR and the FMix
 * avalanche. MurMur3InstanceHashAlgorithm is incremental: its fields persist between calls, and
 * each call returns the hash of everything fed so far. MurMur3StaticHashAlgorithm hashes one input
 * per call from fresh local state. Both classes also spread the blocks round-robin over a
 * caller-owned uint array of lanes and write the lane values back into that array.
 */
using System;
using System.Text;

namespace LanneTra.Algorithms.MurMur
{
    /// <summary>
    /// Each Hash overload turns one value into one or more blocks and advances the shared fields,
    /// so the order of calls changes the result. Hash(byte)/Hash(ushort)/Hash(uint) followed by
    /// GetHash() describes one stream; a fresh instance is needed to start over.
    /// </summary>
    internal class MurMur3InstanceHashAlgorithm
    {
        private const uint C1 = 0xcc9e2d51;
        private const uint C2 = 0x1b873593;
        private const uint C3 = 0xe6546b64;

        /// <summary>
        /// The caller's array is kept by reference and overwritten in place, one lane per block. A
        /// lane reading 0 is treated as the seed.
        /// </summary>
        private readonly uint[] target; // target hash
        private readonly uint seed; // seed
        /// <summary>
        /// Counts bytes by the width of each value fed: 1 for byte, 2 for char, 4 for uint, 8 for
        /// ulong. It does not count calls.
        /// </summary>
        private uint streamLength; // length of stream
        /// <summary>
        /// Points at the next lane to write. It wraps to 0 at the start of a block once it reaches
        /// target.Length.
        /// </summary>
        private int targetIndex;

        /// <summary>
        /// Receives every block whatever its lane, so the returned hash depends only on the seed
        /// and the block sequence. The size and contents of target do not affect it.
        /// </summary>
        private uint h0; // intermediate result

        /// <summary>
        /// Every block writes target[targetIndex], so a null or empty array is rejected here rather
        /// than failing on the first Hash call.
        /// </summary>
        public MurMur3InstanceHashAlgorithm(uint[] target, uint seed = 144)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (target.Length == 0)
                throw new ArgumentException(nameof(target));

            this.target = target;
            this.seed = seed;
            this.h0 = this.seed;
        }

        /// <summary>
        /// Rotates x left by r bits. Callers in this class only pass 13 or 15, so both shifts stay
        /// within 1..31. Example: RotL32(0x80000001, 1) = 0x00000003.
        /// </summary>
        private static uint RotL32(uint x, byte r)
        {
            return (x << r) | (x >> (32 - r));
        }

        /// <summary>
        /// Alternating xor-shifts and multiplies spread every input bit over the whole word.
        /// FMix(0) is 0, since each step keeps zero at zero.
        /// </summary>
        private static uint FMix(uint h)
        {
            h ^= h >> 16;
            h *= 0x85ebca6b;
            h ^= h >> 13;
            h *= 0xc2b2ae35;
            h ^= h >> 16;
            return h;
        }

        /// <summary>
        /// Finalizes a copy of the state with the byte count. The uint is reinterpreted as int, so
        /// values above 0x7FFFFFFF come back negative. No field changes, so repeated calls give the
        /// same value.
        /// </summary>
        private static int GetHash(uint h0, uint streamLength)
        {
            uint h = h0;
            h ^= streamLength;
            h = FMix(h);
            return (int)h;
        }

        /// <summary>
        /// All scalar overloads follow this round: choose a lane (wrapping), load it or the seed,
        /// add the value's width to the length, and scramble k1. The same 13-bit rotation and *5 +
        /// C3 step is then applied to both the lane and h0. Finally the lane is stored, the index
        /// advances, and the finalized h0 is returned.
        /// </summary>
        public int Hash(byte value)
        {
            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            // A lane whose mixed value happens to be 0 is also reseeded when its turn comes round
            // again.
            if (h == 0)
                h = seed;

            // One byte is counted even though the value is widened to a 32-bit block, so the
            // length follows the value's size.
            streamLength += 1;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            // Nothing is reset, so the next call continues this stream.
            return GetHash(h0, streamLength);
        }

        public int Hash(sbyte sbyteValue)
        {
            // The cast keeps the bit pattern: -1 becomes 255. From the same state, Hash((sbyte)-1)
            // and Hash((byte)255) give the same result.
            byte value = unchecked((byte)sbyteValue);

            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 1;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        public int Hash(bool boolValue)
        {
            // true and false are fed as bytes 1 and 0, so Hash(true) equals Hash((byte)1) from the
            // same state.
            byte value = boolValue ? (byte)1 : (byte)0;

            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 1;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        public int Hash(ushort value)
        {
            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 2;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        public int Hash(short shortValue)
        {
            // The bit pattern is kept: -1 becomes 0xFFFF, the same block as ushort 65535.
            ushort value = unchecked((ushort)shortValue);

            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 2;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        public int Hash(char charValue)
        {
            // The UTF-16 code unit is hashed as a ushort, e.g. 'A' becomes block 65 with 2 bytes
            // counted.
            ushort value = charValue;

            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 2;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        public int Hash(uint value)
        {
            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 4;

            uint k1 = value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        public int Hash(int intValue)
        {
            // Reinterpreted like the other signed overloads, so Hash(-1) matches
            // Hash(uint.MaxValue).
            uint value = unchecked((uint)intValue);

            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 4;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        public int Hash(float floatValue)
        {
            // bytes[0] is taken as the lowest byte. On a little-endian machine this rebuilds the
            // float's IEEE bit pattern, e.g. 1.0f gives 0x3F800000.
            var bytes = BitConverter.GetBytes(floatValue);
            uint value = (uint)(bytes[0] | (bytes[1] << 8) | (bytes[2] << 16) | (bytes[3] << 24));

            if (targetIndex >= target.Length)
                targetIndex = 0;

            uint h = target[targetIndex];
            if (h == 0)
                h = seed;

            streamLength += 4;

            uint k1 = (uint)value;

            k1 *= C1;
            k1 = RotL32(k1, 15);
            k1 *= C2;

            h ^= k1;
            h = RotL32(h, 13);
            h = (h * 5) + C3;

            h0 ^= k1;
            h0 = RotL32(h0, 13);
            h0 = (h0 * 5) + C3;

            target[targetIndex++] = h;

            return GetHash(h0, streamLength);
        }

        /// <summary>
        /// The value is fed as two Hash(uint) blocks, low half first. This uses two lanes, adds 8
        /// to the length, and discards the first return. Example: 0x0000000100000002 feeds block 2,
        /// then block 1.
        /// </summary>
        public int Hash(ulong value)
        {
            uint l = (uint)(value & 0xffffffff);
            uint u = (uint)((value >> 32) & 0xffffffff);

            Hash(l);
            return Hash(u);
        }

        public int Hash(long longValue)
        {
            // The bit pattern is kept, so a long and a ulong with the same bits hash alike.
            ulong value = unchecked((ulong)longValue);

            uint l = (uint)(value & 0xffffffff);
            uint u = (uint)((value >> 32) & 0xffffffff);

            Hash(l);
            return Hash(u);
        }

        public int Hash(double doubleValue)
        {
            // The raw IEEE bits are hashed, so 0.0 and -0.0 (sign bit set) give different results.
            ulong value = unchecked((ulong)BitConverter.DoubleToInt64Bits(doubleValue));

            uint l = (uint)(value & 0xffffffff);
            uint u = (uint)((value >> 32) & 0xffffffff);

            Hash(l);
            return Hash(u);
        }

        public int Hash(DateTime dateTimeValue)
        {
            // ToBinary includes the Kind bits alongside the ticks, so equal ticks with different
            // Kind hash differently.
            ulong value = unchecked((ulong)dateTimeValue.ToBinary());

            uint l = (uint)(value & 0xffffffff);
            uint u = (uint)((value >> 32) & 0xffffffff);

            Hash(l);
            return Hash(u);
        }

        public int Hash(TimeSpan timeSpanValue)
        {
            // Only the tick count is hashed, split low half first like a long.
            ulong value = unchecked((ulong)timeSpanValue.Ticks);

            uint l = (uint)(value & 0xffffffff);
            uint u = (uint)((value >> 32) & 0xffffffff);

            Hash(l);
            return Hash(u);
        }

        public int Hash(Guid guidValue)
        {
            // The 16 bytes from ToByteArray go through the byte-span overload as four 4-byte
            // blocks.
            byte[] bytes = guidValue.ToByteArray();
            return Hash((ReadOnlySpan<byte>)bytes);
        }

        public int Hash(decimal decimalValue)
        {
            // GetBits returns the three mantissa words and a flags word holding scale and sign,
            // fed in that order. Numerically equal values with different scale, such as 1.0m and
            // 1.00m, hash differently.
            var arr = Decimal.GetBits(decimalValue);
            Hash((uint)arr[0]);
            Hash((uint)arr[1]);
            Hash((uint)arr[2]);
            return Hash((uint)arr[3]);
        }

        /// <summary>
        /// The span is cut into 4-byte blocks. A final remainder of 1–3 bytes becomes one short
        /// block that gets the same full round. Example: 6 bytes give one 4-byte block and one
        /// 2-byte block, use two lanes and add 6 to the length. An empty span only returns the
        /// current hash.
        /// </summary>
        public int Hash(ReadOnlySpan<byte> span)
        {
            int index = 0;
            int length = span.Length;

            while (length > 0)
            {
                if (targetIndex >= target.Length)
                    targetIndex = 0;

                uint h = target[targetIndex];
                if (h == 0)
                    h = seed;

                uint p;
                if (length >= 4)
                {
                    streamLength += 4;
                    length -= 4;
                    // C# evaluates operands left to right, so the first byte lands in the low
                    // bits: {1,2,3,4} becomes 0x04030201.
                    p = (uint)(span[index++] | span[index++] << 8 | span[index++] << 16) | (uint)span[index++] << 24;
                }
                else if (length == 3)
                {
                    streamLength += 3;
                    length -= 3;
                    p = (uint)(span[index++] | span[index++] << 8) | (uint)span[index++] << 16;
                }
                else if (length == 2)
                {
                    streamLength += 2;
                    length -= 2;
                    p = (uint)span[index++] | (uint)span[index++] << 8;
                }
                else
                {
                    streamLength++;
                    length--;
                    p = (uint)span[index++];
                }

                uint k1 = p;

                k1 *= C1;
                k1 = RotL32(k1, 15);
                k1 *= C2;

                h ^= k1;
                h = RotL32(h, 13);
                h = (h * 5) + C3;

                h0 ^= k1;
                h0 = RotL32(h0, 13);
                h0 = (h0 * 5) + C3;

                target[targetIndex++] = h;
            }

            return GetHash(h0, streamLength);
        }

        /// <summary>
        /// Splits the span like Hash(ReadOnlySpan&lt;byte&gt;), but a 1–3-byte remainder is only
        /// XORed into the lane and h0, with no rotation or *5 + C3 step. From the same state, the
        /// two methods agree when the length is a multiple of 4 and differ otherwise.
        /// </summary>
        public int Hash0(ReadOnlySpan<byte> span)
        {
            int index = 0;
            int length = span.Length;

            while (length > 0)
            {
                if (targetIndex >= target.Length)
                    targetIndex = 0;

                uint h = target[targetIndex];
                if (h == 0)
                    h = seed;

                if (length >= 4)
                {
                    streamLength += 4;
                    length -= 4;

                    uint value = (uint)(span[index++] | span[index++] << 8 | span[index++] << 16) | (uint)span[index++] << 24;

                    value *= C1;
                    value = RotL32(value, 15);
                    value *= C2;

                    h ^= value;
                    h = RotL32(h, 13);
                    h = (h * 5) + C3;

                    h0 ^= value;
                    h0 = RotL32(h0, 13);
                    h0 = (h0 * 5) + C3;
                }
                else if (length == 3)
                {
                    streamLength += 3;
                    length -= 3;

                    uint value = (uint)(span[index++] | span[index++] << 8) | (uint)span[index++] << 16;

                    value *= C1;
                    value = RotL32(value, 15);
                    value *= C2;

                    h ^= value;
                    h0 ^= value;
                }
                else if (length == 2)
                {
                    streamLength += 2;
                    length -= 2;

                    uint value = (uint)span[index++] | (uint)span[index++] << 8;

                    value *= C1;
                    value = RotL32(value, 15);
                    value *= C2;

                    h ^= value;
                    h0 ^= value;
                }
                else
                {
                    streamLength++;
                    length--;

                    uint value = (uint)span[index++];

                    value *= C1;
                    value = RotL32(value, 15);
                    value *= C2;

                    h ^= value;
                    h0 ^= value;
                }

                target[targetIndex++] = h;
            }

            return GetHash(h0, streamLength);
        }

        /// <summary>
        /// Each element is one full 4-byte block. This is the same as calling Hash(uint) on each
        /// element in order.
        /// </summary>
        public int Hash(ReadOnlySpan<uint> span)
        {
            int index = 0;
            int length = span.Length;

            while (length > 0)
            {
                if (targetIndex >= target.Length)
                    targetIndex = 0;

                uint h = target[targetIndex];
                if (h == 0)
                    h = seed;

                streamLength += 4;
                length--;
                var value = span[index++];

                uint k1 = value;

                k1 *= C1;
                k1 = RotL32(k1, 15);
                k1 *= C2;

                h ^= k1;
                h = RotL32(h, 13);
                h = (h * 5) + C3;

                h0 ^= k1;
                h0 = RotL32(h0, 13);
                h0 = (h0 * 5) + C3;

                target[targetIndex++] = h;
            }

            return GetHash(h0, streamLength);
        }

        /// <summary>
        /// Two UTF-16 code units are packed per block, the first in the low 16 bits: "AB" becomes
        /// 0x00420041 with 4 bytes counted. An odd last char becomes a 2-byte block, exactly as
        /// Hash(char) would.
        /// </summary>
        public int Hash(ReadOnlySpan<char> span)
        {
            int index = 0;
            int length = span.Length;

            while (length > 0)
            {
                if (targetIndex >= target.Length)
                    targetIndex = 0;

                uint h = target[targetIndex];
                if (h == 0)
                    h = seed;

                uint p;
                if (length >= 2)
                {
                    streamLength += 4;
                    length -= 2;
                    p = (uint)span[index++] | (uint)span[index++] << 16;
                }
                else
                {
                    streamLength += 2;
                    length--;
                    p = (uint)span[index++];
                }

                uint k1 = p;

                k1 *= C1;
                k1 = RotL32(k1, 15);
                k1 *= C2;

                h ^= k1;
                h = RotL32(h, 13);
                h = (h * 5) + C3;

                h0 ^= k1;
                h0 = RotL32(h0, 13);
                h0 = (h0 * 5) + C3;

                target[targetIndex++] = h;
            }

            return GetHash(h0, streamLength);
        }

        /// <summary>
        /// Each lane in a new array is finalized as lane XOR length, then FMix; target and the
        /// fields are left unchanged. A lane never written keeps its stored value, not the seed.
        /// The return value equals GetHash().
        /// </summary>
        public int GetHash(out uint[] result)
        {
            result = new uint[target.Length];
            for (int i = 0; i < target.Length; i++)
            {
                uint h1 = target[i];
                h1 = h1 ^ streamLength;
                h1 = FMix(h1);

                result[i] = h1;
            }

            return GetHash(h0, streamLength);
        }

        /// <summary>
        /// Finalizes the state without feeding anything. A fresh instance returns FMix(seed)
        /// reinterpreted as int.
        /// </summary>
        public int GetHash()
        {
            return GetHash(h0, streamLength);
        }
    }

    /// <summary>
    /// Each call starts from the seed with length 0, so results do not depend on earlier calls.
    /// Only the target array passed in carries lane values between calls.
    /// </summary>
    internal class MurMur3StaticHashAlgorithm
    {
        /// <summary>
        /// The CalcHash helpers share this seed-144 instance. It holds only a readonly seed, so the
        /// mutable state is the caller's target array.
        /// </summary>
        private static readonly MurMur3StaticHashAlgorithm defaultInstance = new MurMur3StaticHashAlgorithm();

        private const uint C1 = 0xcc9e2d51;
        private const uint C2 = 0x1b873593;
        private const uint C3 = 0xe6546b64;

        private readonly uint seed;

        public MurMur3StaticHashAlgorithm(uint seed = 144)
        {
            this.seed = seed;
        }

        /// <summary>
        /// An empty span returns 0 and leaves target untouched. Hash() itself would still finalize
        /// the lanes and return FMix(seed).
        /// </summary>
        public static int CalcHash(ReadOnlySpan<byte> span, uint[] target)
        {
            if (span.Length <= 0)
                return 0;

            return defaultInstance.Hash(span, target);
        }

        public static int CalcHash(string text, uint[] target)
        {
            if (String.IsNullOrEmpty(text))
                return 0;

            // The text is encoded as UTF-8, so a non-ASCII letter such as 'é' contributes 2 bytes.
            Encoding encoding = new UTF8Encoding();
            var bytes = encoding.GetBytes(text);

            ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(bytes);

            return defaultInstance.Hash(span, target);
        }

        /// <summary>
        /// A null or empty array returns 0 before reaching Hash, which would otherwise throw on a
        /// null target only.
        /// </summary>
        public static int CalcHash(uint[] inUints, uint[] target)
        {
            if (inUints == null || inUints.Length <= 0)
                return 0;

            return defaultInstance.Hash((ReadOnlySpan<uint>)inUints, target);
        }

        /// <summary>
        /// Callers in this class also pass only 13 or 15.
        /// </summary>
        private static uint RotL32(uint x, byte r)
        {
            return (x << r) | (x >> (32 - r));
        }

        private static uint FMix(uint h)
        {
            h ^= h >> 16;
            h *= 0x85ebca6b;
            h ^= h >> 13;
            h *= 0xc2b2ae35;
            h ^= h >> 16;
            return h;
        }

        /// <summary>
        /// Blocks are split as in the instance class, and 4-byte blocks get the full round. A
        /// 1–3-byte tail is only XORed into the lane and h0. Afterwards every lane, including any
        /// never written in this call, is finalized in place with the total length.
        /// </summary>
        public int Hash(ReadOnlySpan<byte> span, uint[] target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (target.Length <= 0)
                throw new ArgumentException(nameof(target));

            int index = 0;
            int targetIndex = 0;
            int length = span.Length;
            uint streamLength = 0;
            uint h0 = seed;

            while (length > 0)
            {
                // With 3 lanes and 20 bytes (5 blocks), lanes 0,1,2,0,1 receive the blocks, so
                // lane 0 carries blocks 1 and 4.
                if (targetIndex >= target.Length)
                    targetIndex = 0;

                uint targetHash = target[targetIndex];
                // Nonzero values already in target act as each lane's starting state, so a
                // caller's earlier contents change the lane results. Zero lanes start from the
                // seed.
                if (targetHash == 0)
                    targetHash = seed;

                uint k1;
                if (length >= 4)
                {
                    streamLength += 4;
                    length -= 4;
                    k1 = (uint)(span[index++] | span[index++] << 8 | span[index++] << 16) | (uint)span[index++] << 24;

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    targetHash ^= k1;
                    targetHash = RotL32(targetHash, 13);
                    targetHash = (targetHash * 5) + C3;

                    h0 ^= k1;
                    h0 = RotL32(h0, 13);
                    h0 = (h0 * 5) + C3;
                }
                else if (length == 3)
                {
                    streamLength += 3;
                    length -= 3;
                    k1 = (uint)(span[index++] | span[index++] << 8) | (uint)span[index++] << 16;

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    targetHash ^= k1;
                    h0 ^= k1;
                }
                else if (length == 2)
                {
                    streamLength += 2;
                    length -= 2;
                    k1 = (uint)span[index++] | (uint)span[index++] << 8;

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    targetHash ^= k1;
                    h0 ^= k1;
                }
                else
                {
                    streamLength++;
                    length--;
                    k1 = (uint)span[index++];

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    targetHash ^= k1;
                    h0 ^= k1;
                }

                target[targetIndex++] = targetHash;
            }

            // This overwrites target with the finalized hashes; the intermediate lane state is not
            // kept.
            for (int i = 0; i < target.Length; i++)
            {
                uint targetHash = target[i];
                targetHash = targetHash ^ streamLength;
                targetHash = FMix(targetHash);

                target[i] = targetHash;
            }

            // h0 never reads the lanes, so the return value depends only on the seed and the input
            // bytes.
            h0 ^= streamLength;
            h0 = FMix(h0);

            return (int)h0;
        }

        /// <summary>
        /// Each element gets one full round into its lane and into h0. The lanes are then finalized
        /// in place as in the byte overload.
        /// </summary>
        public int Hash(ReadOnlySpan<uint> span, uint[] target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (target.Length <= 0)
                throw new ArgumentException(nameof(target));

            int index = 0;
            int targetIndex = 0;
            int length = span.Length;
            uint streamLength = 0;
            uint h0 = seed;

            StringBuilder sb;

            while (length > 0)
            {
                if (targetIndex >= target.Length)
                    targetIndex = 0;

                uint targetHash = target[targetIndex];
                if (targetHash == 0)
                    targetHash = seed;

                streamLength++;
                length--;
                var value = span[index++];

                uint k1 = value;

                k1 *= C1;
                k1 = RotL32(k1, 15);
                k1 *= C2;

                targetHash ^= k1;
                targetHash = RotL32(targetHash, 13);
                targetHash = (targetHash * 5) + C3;

                h0 ^= k1;
                h0 = RotL32(h0, 13);
                h0 = (h0 * 5) + C3;

                target[targetIndex++] = targetHash;
            }

            sb = new StringBuilder();
            for (int i = 0; i < target.Length; i++)
            {
                uint targetHash = target[i];
                targetHash = targetHash ^ streamLength;
                targetHash = FMix(targetHash);

                target[i] = targetHash;

                sb.Append(targetHash);
                sb.Append('-');
            }

            h0 ^= streamLength;
            h0 = FMix(h0);

            return (int)h0;
        }

        /// <summary>
        /// A single hash with no lanes: 4-byte blocks get the full round and a 1–3-byte tail is
        /// only XORed in. Example: 5 bytes give one full block, then a 1-byte XOR, with length 5.
        /// For the same bytes it returns the same value as Hash(span, target), whose h0 follows
        /// identical steps.
        /// </summary>
        public int Hash(ReadOnlySpan<byte> span)
        {
            int index = 0;
            int length = span.Length;
            uint h = seed;
            uint streamLength = 0;
            ReadOnlySpan<byte> tempSpan = span;

            while (length > 0)
            {
                uint k1;
                if (length >= 4)
                {
                    streamLength += 4;
                    length -= 4;
                    k1 = (uint)(tempSpan[index++] | tempSpan[index++] << 8 | tempSpan[index++] << 16) | (uint)tempSpan[index++] << 24;

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h ^= k1;
                    h = RotL32(h, 13);
                    h = (h * 5) + C3;
                }
                else if (length >= 3)
                {
                    streamLength += 3;
                    length -= 3;
                    k1 = (uint)(tempSpan[index++] | tempSpan[index++] << 8) | (uint)tempSpan[index++] << 16;

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h ^= k1;
                }
                else if (length >= 2)
                {
                    streamLength += 2;
                    length -= 2;
                    k1 = (uint)tempSpan[index++] | (uint)tempSpan[index++] << 8;

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h ^= k1;
                }
                else
                {
                    streamLength++;
                    length--;
                    k1 = (uint)tempSpan[index++];

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h ^= k1;
                }
            }

            // The total byte count goes in before the avalanche, so inputs that differ only in
            // trailing bytes still separate.
            h ^= streamLength;
            h = FMix(h);

            return (int)h;
        }
    }
}
