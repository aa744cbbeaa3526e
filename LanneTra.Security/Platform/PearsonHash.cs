/*
 * Computes a Pearson-style hash of a chosen byte length over a fixed permutation table of 0..255.
 * Each output byte is an independent lane: the first input byte sets lane j to Table[(byte + j) &
 * 0xFF], and every later byte replaces it with Table[lane ^ byte]. State persists between
 * AddToHash calls, so feeding data in parts gives the same result as one call, and GetHashResult
 * can be read at any point. The static Calculate overloads wrap Create, one AddToHash and
 * GetHashResult.
 */
using System;
using System.Text;

namespace LanneTra
{
    /// <summary>
    /// Хэш Пирсона заданной длины: байт j результата считается по таблице перестановки, начиная с (первый байт + j).
    /// Данные можно добавлять частями.
    /// </summary>
    internal sealed class PearsonHash
    {
        /// <summary>
        /// Built once per process; the fixed start value of the shuffle makes the table identical
        /// on every run.
        /// </summary>
        private static readonly byte[] Table = CreateTable();

        private readonly byte[] state;
        /// <summary>
        /// Separates "no bytes yet" from any input, because the first byte initializes the lanes
        /// instead of mixing into them.
        /// </summary>
        private bool started;

        private PearsonHash(int length)
        {
            // Zero or negative lengths throw; there is no upper bound.
            if (length <= 0) throw new ArgumentOutOfRangeException(nameof(length));
            state = new byte[length];
        }

        public static PearsonHash Create(int length) => new PearsonHash(length);

        /// <summary>
        /// Null is hashed like an empty string, so both give the no-input result.
        /// </summary>
        public void AddToHash(string value) => AddToHash((ReadOnlySpan<byte>)Encoding.UTF8.GetBytes(value ?? string.Empty));

        public void AddToHash(ReadOnlySpan<byte> data)
        {
            foreach (byte b in data)
            {
                if (!started)
                {
                    // The lane offset keeps lanes different; with b = 255, lane 1 reads Table[(255
                    // + 1) & 0xFF] = Table[0].
                    for (int j = 0; j < state.Length; j++)
                        state[j] = Table[(b + j) & 0xFF];
                    started = true;
                }
                else
                {
                    // Lanes j and j + 256 start equal and update identically, so for lengths over
                    // 256 the output repeats every 256 bytes.
                    for (int j = 0; j < state.Length; j++)
                        state[j] = Table[state[j] ^ b];
                }
            }
        }

        public byte[] GetHashResult()
        {
            // A fresh array is returned, so callers may change it without touching the running
            // state.
            var result = new byte[state.Length];
            if (started)
                Array.Copy(state, result, state.Length);
            else
                for (int j = 0; j < result.Length; j++)
                    result[j] = Table[j & 0xFF];
            return result;
        }

        public static byte[] Calculate(int length, string value)
        {
            var hash = Create(length);
            hash.AddToHash(value);
            return hash.GetHashResult();
        }

        public static byte[] Calculate(int length, byte[] data)
        {
            var hash = Create(length);
            hash.AddToHash((ReadOnlySpan<byte>)data);
            return hash.GetHashResult();
        }

        /// <summary>
        /// Хэш длиной output.Length в output.
        /// </summary>
        public static void Calculate(ReadOnlySpan<byte> data, Span<byte> output)
        {
            // An empty output span means length 0, which Create rejects.
            var hash = Create(output.Length);
            hash.AddToHash(data);
            hash.GetHashResult().AsSpan().CopyTo(output);
        }

        /// <summary>
        /// Постоянная перестановка 0..255 (перемешивание линейным конгруэнтным генератором с фиксированным началом).
        /// </summary>
        private static byte[] CreateTable()
        {
            var table = new byte[256];
            for (int i = 0; i < 256; i++)
                table[i] = (byte)i;
            uint seed = 0x9E3779B9;
            // A Fisher–Yates shuffle: each step swaps entry i with an index k in 0..i chosen from
            // the generator, so the table stays a permutation of 0..255.
            for (int i = 255; i > 0; i--)
            {
                seed = seed * 1664525 + 1013904223;
                int k = (int)(seed % (uint)(i + 1));
                byte t = table[i];
                table[i] = table[k];
                table[k] = t;
            }
            return table;
        }
    }
}
