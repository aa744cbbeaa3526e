using System;

namespace LorreNor.Shared
{
    /// <summary>
    /// Хэш Пирсона произвольной длины для кода платформы; считается общим вычислителем <see cref="LanneTra.PearsonHash"/>
    /// (тот же алгоритм и таблица, что у аудита безопасности). Строки хэшируются в кодировке UTF-8.
    /// </summary>
    public sealed class PearsonHash
    {
        private readonly LanneTra.PearsonHash hash;

        private PearsonHash(int hashSize)
        {
            this.hash = LanneTra.PearsonHash.Create(hashSize);
        }

        /// <summary>
        /// Создает вычислитель хэша размером <paramref name="hashSize"/> байт.
        /// </summary>
        public static PearsonHash Create(int hashSize) => new PearsonHash(hashSize);

        public void AddToHash(ReadOnlySpan<byte> data) => this.hash.AddToHash(data);

        public void AddToHash(byte[] data, int offset, int count)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            this.hash.AddToHash(new ReadOnlySpan<byte>(data, offset, count));
        }

        public void AddToHash(string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            this.hash.AddToHash(value);
        }

        /// <summary>
        /// Текущее значение хэша (копия).
        /// </summary>
        public byte[] GetHashResult() => this.hash.GetHashResult();

        public static byte[] Calculate(int hashSize, byte[] data) => LanneTra.PearsonHash.Calculate(hashSize, data ?? throw new ArgumentNullException(nameof(data)));

        public static byte[] Calculate(int hashSize, string value) => LanneTra.PearsonHash.Calculate(hashSize, value ?? throw new ArgumentNullException(nameof(value)));

        /// <summary>
        /// Пишет хэш данных размером <c>hash.Length</c> в <paramref name="hash"/>.
        /// </summary>
        public static void Calculate(ReadOnlySpan<byte> data, Span<byte> hash) => LanneTra.PearsonHash.Calculate(data, hash);

        public static int CalculateInt(string value) => BitConverter.ToInt32(Calculate(sizeof(int), value), 0);

        public static long CalculateLong(string value) => BitConverter.ToInt64(Calculate(sizeof(long), value), 0);
    }
}
