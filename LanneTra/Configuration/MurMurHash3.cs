/*
 * Computes MurmurHash3-style 32-bit hashes over bytes or 32-bit words, either as one value or
 * spread over several lanes in a caller-supplied uint array. Input is cut into 4-byte blocks plus
 * a 1 to 3 byte tail. Each piece is scrambled with C1, a rotate and C2, mixed into the running
 * hash, and FMix finalizes the result together with the total length. The static CalcHash helpers
 * return 0 for empty input and otherwise use a shared instance seeded with 144. In the lane
 * variants each piece also goes into one target slot in turn, so the array carries a multi-word
 * hash while the return value is the single overall hash.
 */
using System;
using System.Text;

namespace LanneTra.Configuration
{
    // https://en.wikipedia.org/wiki/MurmurHash#Algorithm

    [Obsolete]
    internal sealed class MurMurHash3
    {
        private const uint C1 = 0xcc9e2d51;
        private const uint C2 = 0x1b873593;
        private const uint C3 = 0xe6546b64;
        
        /// <summary>
        /// Starting value for the overall hash and for any target slot that currently holds 0.
        /// </summary>
        private readonly uint seed;

        public MurMurHash3(uint seed = 144)
        {
            this.seed = seed;
        }

        /// <summary>
        /// Empty input returns 0 and leaves target unchanged; the instance Hash would still
        /// finalize every slot even with nothing to hash.
        /// </summary>
        public static int CalcHash(ReadOnlySpan<byte> span, uint[] target)
        {
            if (span.Length == 0)
            {
                return 0;
            }

            return DefaultInstance.Hash(span, target);
        }

        /// <summary>
        /// Text is encoded as UTF-8 before hashing, so a character such as "é" contributes two
        /// bytes.
        /// </summary>
        public static int CalcHash(string text, uint[] target)
        {
            if (System.String.IsNullOrEmpty(text))
            {
                return 0;
            }

            Encoding encoding = new UTF8Encoding();

            byte[] bytes = encoding.GetBytes(text);
            ReadOnlySpan<byte> span = new ReadOnlySpan<byte>(bytes);

            return DefaultInstance.Hash(span, target);
        }

        public static int CalcHash(uint[] inUints, uint[] target)
        {
            if (inUints == null || inUints.Length == 0)
            {
                return 0;
            }

            return DefaultInstance.Hash(inUints, target);
        }

        /// <summary>
        /// Rotates left by r bits; callers pass 13 or 15, which keeps both shift counts between 1
        /// and 31.
        /// </summary>
        private static uint RotL32(uint x, byte r)
        {
            return (x << r) | (x >> (32 - r));
        }

        /// <summary>
        /// Final mixing step of alternating xor-shifts and multiplications that spreads small input
        /// differences across the whole 32-bit word.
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
        /// Each 4-byte block or the final tail goes into target slot 0, 1, 2 and so on, wrapping
        /// back to 0, and also into h1. A slot starts from its current content, or from seed when
        /// that is 0, so a target reused across calls continues from its finalized values. Example
        /// with 10 bytes and 4 slots: bytes 0-3 go to slot 0, bytes 4-7 to slot 1, the 2-byte tail
        /// to slot 2, slot 3 stays untouched, and length32 ends at 10.
        /// </summary>
        public int Hash(ReadOnlySpan<byte> span, uint[] target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (target.Length == 0)
                throw new ArgumentException(nameof(target));

            int position = 0;
            int targetPosition = 0;
            int length = span.Length;
            uint length32 = 0;

            uint h1 = seed;

            while (length > 0)
            {
                // Wraps the lane index once every slot has taken a piece.
                if (targetPosition >= target.Length)
                    targetPosition = 0;
                uint h0 = target[targetPosition];
                if (h0 == 0)
                    h0 = seed;

                // Full blocks are read little-endian, so byte 0 becomes the lowest 8 bits. This
                // branch runs while 4 or more bytes remain, so the 3, 2 and 1 byte branches run at
                // most once, for the tail.
                if (length >= 4)
                {
                    length32 += 4;
                    length -= 4;

                    uint k1 = span[position++] | (uint)span[position++] << 8 | (uint)span[position++] << 16 | (uint)span[position++] << 24;

                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h0 = h0 ^ k1;
                    h0 = RotL32(h0, 13);
                    h0 = h0 * 5 + C3;

                    h1 = h1 ^ k1;
                    h1 = RotL32(h1, 13);
                    h1 = h1 * 5 + C3;
                }
                else if (length == 3)
                {
                    // Tail bytes are only xored in, without the rotate and multiply that full
                    // blocks get.
                    length32 += 3;
                    length -= 3;

                    uint k1 = (uint)span[position++] | (uint)span[position++] << 8 | (uint)span[position++] << 16;
                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h0 ^= k1;
                    h1 ^= k1;
                }
                else if (length == 2)
                {
                    length32 += 2;
                    length -= 2;

                    uint k1 = (uint)span[position++] | (uint)span[position++] << 8;
                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h0 ^= k1;
                    h1 ^= k1;
                }
                else
                {
                    length32 += 1;
                    length -= 1;

                    uint k1 = (uint)span[position++];
                    k1 *= C1;
                    k1 = RotL32(k1, 15);
                    k1 *= C2;

                    h0 ^= k1;
                    h1 ^= k1;
                }

                // The tail also takes its own slot, so the next slot is the one after the previous
                // piece.
                target[targetPosition++] = h0;
            }

            // finalization

            for (int i = 0; i < target.Length; i++)
            {
                // Every slot is finalized, including slots that got no piece in this call, each
                // mixed with the same total byte count.
                uint h = target[i];
                h ^= length32;
                h = FMix(h);
                target[i] = h;
            }

            h1 ^= length32;
            h1 = FMix(h1);

            return (int)h1;
        }

        /// <summary>
        /// Same lane scheme, but every element is a full block and length32 counts elements rather
        /// than bytes: three uints give 3.
        /// </summary>
        public int Hash(ReadOnlySpan<uint> span, uint[] target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (target.Length == 0)
                throw new ArgumentException(nameof(target));

            int position = 0;
            int targetPosition = 0;
            int length = span.Length;
            uint length32 = 0;

            uint h1 = seed;

            while (length > 0)
            {
                if (targetPosition >= target.Length)
                    targetPosition = 0;
                uint h0 = target[targetPosition];
                if (h0 == 0)
                    h0 = seed;

                length32 += 1;
                length -= 1;

                uint k1 = span[position++];

                k1 *= C1;
                k1 = RotL32(k1, 15);
                k1 *= C2;

                h0 = h0 ^ k1;
                h0 = RotL32(h0, 13);
                h0 = h0 * 5 + C3;

                h1 = h1 ^ k1;
                h1 = RotL32(h1, 13);
                h1 = h1 * 5 + C3;

                target[targetPosition++] = h0;
            }

            // finalization

            for (int i = 0; i < target.Length; i++)
            {
                uint h = target[i];
                h ^= length32;

                h = FMix(h);
                target[i] = h;
            }

            h1 ^= length32;
            h1 = FMix(h1);

            return (int)h1;
        }

        /// <summary>
        /// Single-lane form with no target array: full blocks update h1 with a rotate and multiply,
        /// the tail is only xored in, and the byte count is mixed in before FMix.
        /// </summary>
        public int Hash(ReadOnlySpan<byte> span)
        {
            int position = 0;
            int length = span.Length;
            uint h1 = seed;
            uint length32 = 0;

            ReadOnlySpan<byte> inSpan = span;

            {
                while (length > 0)
                {
                    if (length >= 4)
                    {
                        length32 += 4;
                        length -= 4;

                        uint k1 = inSpan[position++] | (uint)inSpan[position++] << 8 | (uint)inSpan[position++] << 16 | (uint)inSpan[position++] << 24;

                        k1 *= C1;
                        k1 = RotL32(k1, 15);
                        k1 *= C2;

                        h1 = h1 ^ k1;
                        h1 = RotL32(h1, 13);
                        h1 = h1 * 5 + C3;
                    }
                    else if (length >= 3)
                    {
                        // Reaching this branch means exactly 3 bytes remain, since 4 or more took
                        // the branch above.
                        length32 += 3;
                        length -= 3;

                        uint k1 = (uint)inSpan[position++] | (uint)inSpan[position++] << 8 | (uint)inSpan[position++] << 16;
                        k1 *= C1;
                        k1 = RotL32(k1, 15);
                        k1 *= C2;

                        h1 = h1 ^ k1;
                    }
                    else if (length >= 2)
                    {
                        length32 += 2;
                        length -= 2;

                        uint k1 = inSpan[position++] | (uint)inSpan[position++] << 8;
                        k1 *= C1;
                        k1 = RotL32(k1, 15);
                        k1 *= C2;

                        h1 = h1 ^ k1;
                    }
                    else
                    {
                        length32 += 1;
                        length -= 1;

                        uint k1 = inSpan[position++];
                        k1 *= C1;
                        k1 = RotL32(k1, 15);
                        k1 *= C2;

                        h1 = h1 ^ k1;
                    }
                }
            }

            h1 ^= length32;

            h1 = FMix(h1);

            return (int)h1;
        }

        /// <summary>
        /// Shared instance with seed 144 used by the static CalcHash helpers; its only field is the
        /// seed, so calls share no other state.
        /// </summary>
        private static readonly MurMurHash3 DefaultInstance = new MurMurHash3();
    }
}
