using System;
using System.Text;

namespace LorreNor.Shared
{
    /// <summary>
    /// Хэш Пирсона произвольной длины (каждый байт результата - отдельная цепочка по таблице перестановки).
    /// Строки хэшируются в кодировке UTF-8.
    /// </summary>
    public sealed class PearsonHash
    {
        private static readonly byte[] Table = CreateTable();

        private readonly byte[] state;

        private PearsonHash(int hashSize)
        {
            if (hashSize <= 0) throw new ArgumentOutOfRangeException(nameof(hashSize));
            this.state = new byte[hashSize];
            for (var i = 0; i < hashSize; i++)
                this.state[i] = Table[i & 0xFF];
        }

        private static byte[] CreateTable()
        {
            // Фиксированная перестановка 0..255 (Фишер-Йейтс на линейном конгруэнтном генераторе с постоянным зерном).
            var table = new byte[256];
            for (var i = 0; i < 256; i++)
                table[i] = (byte)i;
            uint seed = 0x2545F491;
            for (var i = 255; i > 0; i--)
            {
                seed = unchecked(seed * 1664525u + 1013904223u);
                var j = (int)((seed >> 8) % (uint)(i + 1));
                var tmp = table[i];
                table[i] = table[j];
                table[j] = tmp;
            }

            return table;
        }

        /// <summary>
        /// Создает вычислитель хэша размером <paramref name="hashSize"/> байт.
        /// </summary>
        public static PearsonHash Create(int hashSize) => new PearsonHash(hashSize);

        public void AddToHash(ReadOnlySpan<byte> data)
        {
            for (var k = 0; k < data.Length; k++)
            {
                var b = data[k];
                for (var i = 0; i < this.state.Length; i++)
                    this.state[i] = Table[this.state[i] ^ b];
            }
        }

        public void AddToHash(byte[] data, int offset, int count)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            this.AddToHash(new ReadOnlySpan<byte>(data, offset, count));
        }

        public void AddToHash(string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            this.AddToHash(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Текущее значение хэша (копия).
        /// </summary>
        public byte[] GetHashResult() => (byte[])this.state.Clone();

        public static byte[] Calculate(int hashSize, byte[] data)
        {
            var hash = Create(hashSize);
            hash.AddToHash(data ?? throw new ArgumentNullException(nameof(data)));
            return hash.GetHashResult();
        }

        public static byte[] Calculate(int hashSize, string value)
        {
            var hash = Create(hashSize);
            hash.AddToHash(value);
            return hash.GetHashResult();
        }

        /// <summary>
        /// Пишет хэш данных размером <c>hash.Length</c> в <paramref name="hash"/>.
        /// </summary>
        public static void Calculate(ReadOnlySpan<byte> data, Span<byte> hash)
        {
            var calculator = Create(hash.Length);
            calculator.AddToHash(data);
            calculator.state.CopyTo(hash);
        }

        public static int CalculateInt(string value) => BitConverter.ToInt32(Calculate(sizeof(int), value), 0);

        public static long CalculateLong(string value) => BitConverter.ToInt64(Calculate(sizeof(long), value), 0);
    }
}
