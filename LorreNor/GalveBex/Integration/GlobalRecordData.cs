namespace GalveBex.Integration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.InteropServices;

    /// <summary>Представляет собой 128-битный идентификатор записи.</summary>
    [StructLayout(LayoutKind.Explicit, Size = Size, Pack = 1)]
    [Serializable]
    [DebuggerDisplay("{ToGuidString(\"N\")} ({this.lp1}, {this.lp2}) (HEX: {ToHexString()}) (GUID: {ToGuidString(\"B\")})")]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Структуры не могут наследоваться.")]
    internal struct GlobalRecordData : IEquatable<GlobalRecordData>
    {
        /// <summary>Количество байтов в структуре.</summary>
        public const int Size = 16;

        /// <summary>Объявляет компараторы.</summary>
        private static readonly IEqualityComparer<GlobalRecordData> EqualityComparerInstance = new GrdEqualityComparer();

        /// <summary>
        /// Объявляет структуру для блока фиксированной памяти.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = Size)]
        [System.Runtime.CompilerServices.UnsafeValueType]
        public struct FixedBuffer
        {
            public byte FixedElementField;
        }

        /// <summary>
        /// Бинарный блок.
        /// </summary>
        [FieldOffset(0)]
        private FixedBuffer array;

        /// <summary>
        /// 1-я часть 128 битного числа.
        /// </summary>
        [FieldOffset(0)]
        private readonly long lp1;

        /// <summary>
        /// 2-я часть 128 битного числа.
        /// </summary>
        [FieldOffset(8)]
        private readonly long lp2;

        /// <summary>
        /// Объявляет компаратор <see cref="GlobalRecordData"/>.
        /// </summary>
        private sealed class GrdEqualityComparer : IEqualityComparer<GlobalRecordData>
        {
            /// <summary>
            /// Выдает хэш-код.
            /// </summary>
            /// <param name="obj"> Значение. </param>
            /// <returns> Хэш-код. </returns>
            public int GetHashCode(GlobalRecordData obj)
                => obj.GetHashCode();

            /// <summary>
            /// Выдает результат сравнения.
            /// </summary>
            /// <param name="x"> Левый операнд. </param>
            /// <param name="y"> Правый операнд. </param>
            /// <returns> Результат сравнения. </returns>
            bool IEqualityComparer<GlobalRecordData>.Equals(GlobalRecordData x, GlobalRecordData y)
                => x.lp1 == y.lp1 && x.lp2 == y.lp2;
        }

        /// <summary>
        /// Инициализирует экземпляр.
        /// </summary>
        /// <param name="lp1"> 1-я часть 128 битного числа. </param>
        /// <param name="lp2"> 2-я часть 128 битного числа. </param>
        public GlobalRecordData(long lp1, long lp2)
        {
            // The byte view shares memory with lp1 and lp2, so it must be assigned before them;
            // assigning it afterwards would zero both halves.
            this.array = default(FixedBuffer);
            this.lp1 = lp1;
            this.lp2 = lp2;
        }

        /// <summary>
        /// Инициализирует экземпляр.
        /// </summary>
        /// <param name="ip1"> 1-я часть 32 битного числа. </param>
        /// <param name="ip2"> 2-я часть 32 битного числа. </param>
        /// <param name="ip3"> 3-я часть 32 битного числа. </param>
        /// <param name="ip4"> 4-я часть 32 битного числа. </param>
        public GlobalRecordData(int ip1, int ip2, int ip3, int ip4)
        {
            this.array = default(FixedBuffer);
            // The low half is cast to uint so its sign bit is not extended over the high 32 bits.
            // For example, ip1 = -1 and ip2 = 0 give lp1 = 0x00000000FFFFFFFF, not -1.
            this.lp1 = ((long)ip2 << 32) | ((uint)ip1);
            this.lp2 = ((long)ip4 << 32) | ((uint)ip3);
        }

        /// <summary>
        /// Создает новый идентификатор записи из числа 38.
        /// </summary>
        /// <param name="value"> Значение числа. </param>
        /// <returns> Идентификатор записи. </returns>
        public static GlobalRecordData FromDecimal(decimal value)
        {
            // decimal.GetBits returns lo, mid, hi and flags in that order. Here flags and hi go
            // into lp1, and lo and mid go into lp2. ToDecimal rebuilds the array as { ip3, ip4,
            // ip2, ip1 }, so a decimal survives the round trip unchanged.
            var bits = decimal.GetBits(value);
            var ul_hi = (uint)bits[3];
            var ul_md = (uint)bits[2];
            var ul_lo = (uint)bits[0];
            var ul_lo32 = (uint)bits[1];

            // Widening a uint to long never sign-extends, so neither half leaks into the other.
            var lp1 = (long)ul_hi | ((long)ul_md << 32);
            var lp2 = (long)ul_lo | ((long)ul_lo32 << 32);

            return new GlobalRecordData(lp1, lp2);
        }

        /// <summary>
        /// Создает идентификатор записи из одного 32-х битного числа.
        /// </summary>
        /// <param name="value"> Значение числа. </param>
        /// <returns> Идентификатор записи. </returns>
        public static GlobalRecordData FromInt32(int value)
            => new GlobalRecordData(value, default(long));

        /// <summary>
        /// Создает идентификатор записи из четырех 32-х битных чисел.
        /// </summary>
        /// <param name="i1"> 1-я часть 128 битного числа. </param>
        /// <param name="i2"> 2-я часть 128 битного числа. </param>
        /// <param name="i3"> 3-я часть 128 битного числа. </param>
        /// <param name="i4"> 4-я часть 128 битного числа. </param>
        /// <returns> Идентификатор записи. </returns>
        public static GlobalRecordData FromInt4X32(int i1, int i2, int i3, int i4)
            => new GlobalRecordData(i1, i2, i3, i4);

        /// <summary>
        /// Создает идентификатор записи из одного 64-х битного числа.
        /// </summary>
        /// <param name="value"> Значение числа. </param>
        /// <returns> Идентификатор записи. </returns>
        public static GlobalRecordData FromInt64(long value)
            => new GlobalRecordData(value, default(long));

        /// <summary>
        /// Создает идентификатор записи из двух 64-х битных чисел.
        /// </summary>
        /// <param name="l1"> 1-я часть 128 битного числа. </param>
        /// <param name="l2"> 2-я часть 128 битного числа. </param>
        /// <returns> Идентификатор записи. </returns>
        public static GlobalRecordData FromInt2X64(long l1, long l2)
            => new GlobalRecordData(l1, l2);

        /// <summary>
        /// Создает идентификатор записи из строки числа 38.
        /// </summary>
        /// <param name="value"> Значение числа. </param>
        /// <returns> Идентификатор записи. </returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1122:UseStringEmptyForEmptyStrings", Justification = "Используется версионная ссылка.")]
        public static GlobalRecordData FromNumber38(string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            var len = value.Length;
            if (len < 1 || len > 38)
                throw new ArgumentException("Длина строки значения должна быть больше нуля и меньше 39 символов.", nameof(value));

            // Up to 19 digits go entirely into lp2. long.Parse throws on text that is not a number
            // and on values above long.MaxValue.
            if (len <= 19)
                return new GlobalRecordData(0, long.Parse(value));

            // ReSharper disable once PossibleNullReferenceException
            var lp1 = long.Parse(value.Substring(0, len - 19));
            var lp2 = long.Parse(value.Substring(len - 19));

            return new GlobalRecordData(lp1, lp2);
        }

        /// <summary>
        /// Создает идентификатор записи из буфера размером 16 байт.
        /// </summary>
        /// <param name="buf"> Буфер данных. </param>
        /// <returns> Идентификатор записи. </returns>
        public static GlobalRecordData FromBytes(byte[] buf)
        {
            if (buf == null)
                throw new ArgumentNullException(nameof(buf));

            if (Size > buf.Length)
                throw new ArgumentException("Длина массива данных должна быть больше или равна: " + Size, nameof(buf));

            // Big-endian: buf[0] is the most significant byte of lp1. The bytes are read in the
            // reverse of the in-memory order, which is why ToBytes writes ptr[7] first.
            var lp1 = ((long)buf[0] << 56) | ((long)buf[1] << 48) | ((long)buf[2] << 40) | ((long)buf[3] << 32) | ((long)buf[4] << 24) | ((long)buf[5] << 16) | ((long)buf[6] << 8) | buf[7];
            var lp2 = ((long)buf[8] << 56) | ((long)buf[9] << 48) | ((long)buf[10] << 40) | ((long)buf[11] << 32) | ((long)buf[12] << 24) | ((long)buf[13] << 16) | ((long)buf[14] << 8) | buf[15];

            return new GlobalRecordData(lp1, lp2);
        }

        /// <summary>
        /// Создает идентификатор записи из буфера размером 16 байт.
        /// </summary>
        /// <param name="buf"> Буфер данных. </param>
        /// <param name="offset"> Начало данных в буфере (номер байта). </param>
        /// <returns> Идентификатор записи. </returns>
        public static unsafe GlobalRecordData FromBytes(byte[] buf, int offset)
        {
            if (buf == null)
                throw new ArgumentNullException(nameof(buf));

            if (offset < 0)
                throw new ArgumentException("Смещение должно быть не отрицательным числом.", nameof(offset));

            // The sum is checked as int, so an offset close to int.MaxValue overflows in this
            // comparison.
            if (offset + Size > buf.Length)
                throw new ArgumentException("Длина массива данных должна быть больше или равна: " + (Size + offset), nameof(buf));

            var o = offset;

            // The o++ operands are evaluated left to right, so each shift takes the next byte in
            // sequence.
            var lp1 = ((long)((ulong)buf[o++] << 56 | (ulong)buf[o++] << 48 | (ulong)buf[o++] << 40 | (ulong)buf[o++] << 32 | (ulong)buf[o++] << 24 | (ulong)buf[o++] << 16 | (ulong)buf[o++] << 8)) | buf[o++];
            var lp2 = ((long)((ulong)buf[o++] << 56 | (ulong)buf[o++] << 48 | (ulong)buf[o++] << 40 | (ulong)buf[o++] << 32 | (ulong)buf[o++] << 24 | (ulong)buf[o++] << 16)) | ((long)buf[o++] << 8) | buf[o];

            return new GlobalRecordData(lp1, lp2);
        }

        /// <summary>
        /// Создает идентификатор записи из Guid-байтов.
        /// </summary>
        /// <param name="buf"> Буфер данных. </param>
        /// <returns> Идентификатор записи. </returns>
        public static unsafe GlobalRecordData FromGuidBytes(byte[] buf)
        {
            if (buf == null)
                throw new ArgumentNullException(nameof(buf));

            if (buf.Length < Size)
                throw new ArgumentException("Длина буффера должа быть не меньше 16.", nameof(buf));

            // Little-endian, matching the in-memory layout and Guid.ToByteArray. ToGuidBytes
            // copies the memory bytes straight through, so the two methods mirror each other.
            var lp1 = buf[0] | (long)buf[1] << 8 | (long)buf[2] << 16 | (long)buf[3] << 24 | (long)buf[4] << 32 | (long)buf[5] << 40 | (long)buf[6] << 48 | (long)buf[7] << 56;
            var lp2 = buf[8] | (long)buf[9] << 8 | (long)buf[10] << 16 | (long)buf[11] << 24 | (long)buf[12] << 32 | (long)buf[13] << 40 | (long)buf[14] << 48 | (long)buf[15] << 56;

            return new GlobalRecordData(lp1, lp2);
        }

        /// <summary>
        /// Создает идентификатор записи из Guid-байтов.
        /// </summary>
        /// <param name="buf"> Буфер данных. </param>
        /// <param name="offset"> Начало данных в буфере (номер байта). </param>
        /// <returns> Идентификатор записи. </returns>
        public static unsafe GlobalRecordData FromGuidBytes(byte[] buf, int offset)
        {
            if (buf == null)
                throw new ArgumentNullException(nameof(buf));

            if (offset < 0)
                throw new ArgumentException("Смещение должно быть не отрицательным числом.", nameof(offset));

            if (offset + Size > buf.Length)
                throw new ArgumentException("Длина массива данных должна быть больше или равна: " + (Size + offset), nameof(buf));

            var o = offset;

            var lp1 = (long)(buf[o++] | (ulong)buf[o++] << 8 | (ulong)buf[o++] << 16 | (ulong)buf[o++] << 24 | (ulong)buf[o++] << 32 | (ulong)buf[o++] << 40 | (ulong)buf[o++] << 48) | (long)buf[o++] << 56;
            var lp2 = (long)(buf[o++] | (ulong)buf[o++] << 8 | (ulong)buf[o++] << 16 | (ulong)buf[o++] << 24 | (ulong)buf[o++] << 32 | (ulong)buf[o++] << 40) | (long)buf[o++] << 48 | ((long)buf[o] << 56);

            return new GlobalRecordData(lp1, lp2);
        }

        /// <summary>
        /// Создает идентификатор записи из Guid-байтов.
        /// </summary>
        /// <param name="guid"> Guid-значение. </param>
        /// <returns> Идентификатор записи. </returns>
        public static GlobalRecordData FromGuid(Guid guid)
        {
            // Guid.ToByteArray puts the first three GUID fields in little-endian order. ToGuid
            // undoes this by passing those fields back as int and short.
            var buf = guid.ToByteArray();

            var lp1 = buf[0] | (long)buf[1] << 8 | (long)buf[2] << 16 | (long)buf[3] << 24 | (long)buf[4] << 32 | (long)buf[5] << 40 | (long)buf[6] << 48 | (long)buf[7] << 56;
            var lp2 = buf[8] | (long)buf[9] << 8 | (long)buf[10] << 16 | (long)buf[11] << 24 | (long)buf[12] << 32 | (long)buf[13] << 40 | (long)buf[14] << 48 | (long)buf[15] << 56;

            return new GlobalRecordData(lp1, lp2);
        }

        /// <summary>
        /// Возвращает текстовое представление числа 38.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <returns> Текстовое представление. </returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1122:UseStringEmptyForEmptyStrings", Justification = "Используется версионная ссылка.")]
        public static string ToNumber38(GlobalRecordData data)
        {
            var lp1 = data.lp1;
            var lp2 = data.lp2;

            // When lp1 is zero the digits come from lp2 alone, without padding. A negative lp2
            // prints with a minus sign.
            if (lp1 == default(long))
                return lp2.ToString(CultureInfo.InvariantCulture);

            var str1 = lp1.ToString(CultureInfo.InvariantCulture);
            // lp2 is padded to 19 digits so that FromNumber38 splits the string back at the same
            // place. For example, lp1 = 1 and lp2 = 5 give "1" followed by eighteen zeros and "5".
            var str2 = lp2.ToString("0000000000000000000", CultureInfo.InvariantCulture);

            return str1 + str2;
        }

        /// <summary>
        /// Возвращает элемент буфера по индексу.
        /// </summary>
        /// <param name="index"> Индекс. </param>
        /// <returns> Элемент буфера. </returns>
        public unsafe byte this[int index]
        {
            get
            {
                // The range 0 to 15 covers the 16 bytes of the explicit layout. Indexes follow
                // memory order, not the big-endian order used by ToBytes.
                if (index < 0 || index > 15)
                    throw new ArgumentOutOfRangeException(nameof(index));

                fixed (byte* bytes = &this.array.FixedElementField)
                {
                    return bytes[index];
                }
            }
        }

        /// <summary>
        /// Возвращает 38-е число.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <returns> Значение числа. </returns>
        public static System.Decimal ToDecimal(GlobalRecordData data)
        {
            var lp1 = data.lp1;
            var lp2 = data.lp2;

            var ip1 = (int)lp1;
            var ip2 = (int)(lp1 >> 32);
            var ip3 = (int)(lp2);
            var ip4 = (int)(lp2 >> 32);

            // The elements are lo = ip3, mid = ip4, hi = ip2 and flags = ip1. The decimal
            // constructor throws ArgumentException if ip1 is not a valid flags word, so only
            // values that came from FromDecimal are guaranteed to convert back.
            return new decimal(new[] { ip3, ip4, ip2, ip1 });
        }

        /// <summary>
        /// Возвращает Guid.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <returns> Guid. </returns>
        public static Guid ToGuid(GlobalRecordData data)
        {
            var lp1 = data.lp1;
            var lp2 = data.lp2;
            // The field order matches FromGuid, so FromGuid(g) followed by ToGuid gives back g.
            return new Guid((int)lp1, (short)(lp1 >> 32), (short)(lp1 >> 48), (byte)lp2, (byte)(lp2 >> 8), (byte)(lp2 >> 16), (byte)(lp2 >> 24), (byte)(lp2 >> 32), (byte)(lp2 >> 40), (byte)(lp2 >> 48), (byte)(lp2 >> 56));
        }

        /// <summary>
        /// Выгружает Id записи в буфер.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <param name="buffer"> Буфер. </param>
        public static unsafe void ToBytes(GlobalRecordData data, byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));

            if (buffer.Length < Size)
                throw new ArgumentException("Длина буффера должа быть не меньше " + Size + ".", nameof(buffer));

            // data is a by-value parameter that lives on the stack, so taking its address needs no
            // fixed block.
            byte* ptr = &data.array.FixedElementField;
            buffer[0] = ptr[7];
            buffer[1] = ptr[6];
            buffer[2] = ptr[5];
            buffer[3] = ptr[4];
            buffer[4] = ptr[3];
            buffer[5] = ptr[2];
            buffer[6] = ptr[1];
            buffer[7] = ptr[0];
            buffer[8] = ptr[15];
            buffer[9] = ptr[14];
            buffer[10] = ptr[13];
            buffer[11] = ptr[12];
            buffer[12] = ptr[11];
            buffer[13] = ptr[10];
            buffer[14] = ptr[9];
            buffer[15] = ptr[8];
        }

        /// <summary>
        /// Выгружает Id записи в буфер.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <param name="buffer"> Буфер. </param>
        /// <param name="offset"> Смещение. </param>
        public static unsafe void ToBytes(GlobalRecordData data, byte[] buffer, long offset)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));

            if (offset < 0L)
                throw new ArgumentException("Смещение должно быть не отрицательным числом.", nameof(offset));

            // The offset is a long and the indexes below are long as well; C# accepts long array
            // indexes.
            if (((long)buffer.Length) - offset < Size)
                throw new ArgumentException("Длина массива с учетом смещения должна быть не менее: " + Size, nameof(buffer));

            byte* ptr = &data.array.FixedElementField;
            buffer[offset] = ptr[7];
            buffer[1L + offset] = ptr[6];
            buffer[2L + offset] = ptr[5];
            buffer[3L + offset] = ptr[4];
            buffer[4L + offset] = ptr[3];
            buffer[5L + offset] = ptr[2];
            buffer[6L + offset] = ptr[1];
            buffer[7L + offset] = ptr[0];
            buffer[8L + offset] = ptr[15];
            buffer[9L + offset] = ptr[14];
            buffer[10L + offset] = ptr[13];
            buffer[11L + offset] = ptr[12];
            buffer[12L + offset] = ptr[11];
            buffer[13L + offset] = ptr[10];
            buffer[14L + offset] = ptr[9];
            buffer[15L + offset] = ptr[8];
        }

        /// <summary>
        /// Выгружает Id записи в буфер в виде Guid.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <param name="buffer"> Буфер. </param>
        public static unsafe void ToGuidBytes(GlobalRecordData data, byte[] buffer)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));

            if (buffer.Length < Size)
                throw new ArgumentException("Длина буффера должа быть не меньше 16.", nameof(buffer));

            byte* ptr = &data.array.FixedElementField;
            buffer[0] = ptr[0];
            buffer[1] = ptr[1];
            buffer[2] = ptr[2];
            buffer[3] = ptr[3];
            buffer[4] = ptr[4];
            buffer[5] = ptr[5];
            buffer[6] = ptr[6];
            buffer[7] = ptr[7];
            buffer[8] = ptr[8];
            buffer[9] = ptr[9];
            buffer[10] = ptr[10];
            buffer[11] = ptr[11];
            buffer[12] = ptr[12];
            buffer[13] = ptr[13];
            buffer[14] = ptr[14];
            buffer[15] = ptr[15];
        }

        /// <summary>
        /// Выгружает Id записи в буфер в виде Guid.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <param name="buffer"> Буфер. </param>
        /// <param name="offset"> Смещение. </param>
        public static unsafe void ToGuidBytes(GlobalRecordData data, byte[] buffer, int offset)
        {
            if (buffer == null)
                throw new ArgumentNullException(nameof(buffer));

            if (offset < 0)
                throw new ArgumentException("Смещение должно быть не отрицательным числом.", nameof(offset));

            if (buffer.Length < Size + offset)
                throw new ArgumentException("Длина буффера должа быть не меньше 16 с учетом смещения.", nameof(buffer));

            byte* ptr = &data.array.FixedElementField;
            buffer[offset] = ptr[0];
            buffer[1 + offset] = ptr[1];
            buffer[2 + offset] = ptr[2];
            buffer[3 + offset] = ptr[3];
            buffer[4 + offset] = ptr[4];
            buffer[5 + offset] = ptr[5];
            buffer[6 + offset] = ptr[6];
            buffer[7 + offset] = ptr[7];
            buffer[8 + offset] = ptr[8];
            buffer[9 + offset] = ptr[9];
            buffer[10 + offset] = ptr[10];
            buffer[11 + offset] = ptr[11];
            buffer[12 + offset] = ptr[12];
            buffer[13 + offset] = ptr[13];
            buffer[14 + offset] = ptr[14];
            buffer[15 + offset] = ptr[15];
        }

        /// <summary>
        /// Возвращает текстовое представление Id записи в формате GUID (12345678-ABCD-EFAA-B0BA-C7C7C7C7C7C7).
        /// </summary>
        /// <param name="recordData"> Идентификатор записи. </param>
        /// <returns> Текстовое представление. </returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1122:UseStringEmptyForEmptyStrings", Justification = "Требуется конкретный фомат.")]
        public static unsafe string ToGuidString(GlobalRecordData recordData)
        {
            // The string is allocated and then filled in place through a pinned pointer. Its
            // length must match what the helper writes: 36 characters for the hyphenated form.
            var str = new string('\0', 36);
            fixed (char* chPtr = str)
                ToGuidStringInternalD(chPtr, 0, recordData);
            return str;
        }


        /// <summary>
        /// Возвращает текстовое представление Id записи в формате GUID (12345678ABCDEFAAB0BAC7C7C7C7C7C7).
        /// </summary>
        /// <param name="recordData"> Идентификатор записи. </param>
        /// <param name="format"> Формат: D - with hyphens, N - bare. </param>
        /// <returns> Текстовое представление. </returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1122:UseStringEmptyForEmptyStrings", Justification = "Требуется конкретный фомат.")]
        public static unsafe string ToGuidString(GlobalRecordData recordData, string format)
        {
            // A null or empty format behaves like "D".
            if (string.IsNullOrEmpty(format))
            {
                var str = new string('\0', 36);
                fixed (char* chPtr = str)
                    ToGuidStringInternalD(chPtr, 0, recordData);
                return str;
            }

            // all other cases
            switch (format)
            {
                case "n":
                case "N":
                {
                    var str = new string('\0', 32);
                    fixed (char* chPtr = str)
                        ToGuidStringInternalN(chPtr, 0, recordData);
                    return str;
                }

                case "d":
                case "D":
                    {
                        var str = new string('\0', 36);
                        fixed (char* chPtr = str)
                            ToGuidStringInternalD(chPtr, 0, recordData);
                        return str;
                    }
                case "b":
                case "B":
                {
                    // 38 is the 36-character D form plus the two brackets. The D helper returns
                    // the position right after its last character, and the closing bracket is
                    // written there.
                    var str = new string('\0', 38);
                    int length = 0;
                    fixed (char* chPtr = str)
                    {
                        chPtr[length++] = '{';
                        length = ToGuidStringInternalD(chPtr, length, recordData);
                        chPtr[length] = '}';
                    }
                    return str;
                }
                case "p":
                case "P":
                {
                    var str = new string('\0', 38);
                    int length = 0;
                    fixed (char* chPtr = str)
                    {
                        chPtr[length++] = '(';
                        length = ToGuidStringInternalD(chPtr, length, recordData);
                        chPtr[length] = ')';
                    }
                    return str;
                }
                default:
                    throw new FormatException("Неизвестный формат");
            }
        }

        /// <summary>
        /// Возвращает текстовое представление Id записи в формате GUID (12345678-ABCD-EFAA-B0BA-C7C7C7C7C7C7).
        /// </summary>
        /// <returns> Текстовое представление. </returns>
        public string ToGuidString()
            => ToGuidString(this);

        /// <summary>
        /// Возвращает текстовое представление Id записи в формате GUID (12345678ABCDEFAAB0BAC7C7C7C7C7C7).
        /// </summary>
        /// <param name="format"> Формат: D - with hyphens, N - bare. </param>
        /// <returns> Текстовое представление. </returns>
        public string ToGuidString(string format)
            => ToGuidString(this, format);

        /// <summary>
        /// Возвращает текстовое представление Id записи в половинчатом формате. 
        /// В строку с переданным смещением копирует подстроку, внутренняя структура которой является текстовым отображением массива байт данных.
        /// </summary>
        /// <param name="hexString"> Строка, в которую будут записаны данные. </param>
        /// <param name="offset"> Смещение записаных данных относительно начала строки. </param>
        /// <param name="data"> Идентификатор записи. </param>
        /// <returns> Текстовое представление. </returns>
        public static unsafe int ToHexString(string hexString, int offset, GlobalRecordData data)
        {
            if (hexString == null)
                throw new ArgumentNullException(nameof(hexString));

            if (offset < 0)
                throw new ArgumentException("Смещение должно быть не отрицательным числом.", nameof(offset));

            // At least 32 characters are needed from the offset. The string is written in place,
            // even though .NET strings are meant to be immutable.
            if (hexString.Length - offset < 32)
                throw new ArgumentOutOfRangeException(nameof(hexString));

            fixed (char* chPtr = hexString)
                offset = ToHexStringInternal(chPtr, offset, data);

            // Returns the position just past the written hex text.
            return offset;
        }

        /// <summary>
        /// Возвращает текстовое представление Id записи в половинчатом формате. 
        /// Внутренняя структура строки является текстовым отображением массива байт данных.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <returns> Текстовое представление. </returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1122:UseStringEmptyForEmptyStrings", Justification = "Требуется конкретный фомат.")]
        public static unsafe string ToHexString(GlobalRecordData data)
        {
            var str = new string('\0', 32);
            fixed (char* chPtr = str)
                ToHexStringInternal(chPtr, 0, data);
            return str;
        }

        /// <summary>
        /// Заливает байты для хэширования.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <param name="hashByte1"> Первый байт хэшкода. </param>
        /// <param name="hashByte2"> Второй байт хэшкода. </param>
        /// <param name="hashByte3"> Третий байт хэшкода. </param>
        /// <param name="hashByte4"> Четвертый байт хэшкода. </param>
        public static void FillHashBytes(GlobalRecordData data, ref byte hashByte1, ref byte hashByte2, ref byte hashByte3, ref byte hashByte4)
        {
            // Both halves are folded into the same four bytes, so lp1 and lp2 both affect the
            // hash.
            GlobalRecordIdTools.FillHashBytes(data.lp1, ref hashByte1, ref hashByte2, ref hashByte3, ref hashByte4);
            GlobalRecordIdTools.FillHashBytes(data.lp2, ref hashByte1, ref hashByte2, ref hashByte3, ref hashByte4);
        }

        /// <summary>
        /// Возвращает значение хэширования ID записи.
        /// </summary>
        /// <returns> Значение хэширования. </returns>
        public override int GetHashCode()
        {
            var table = GlobalRecordIdTools.T;
            // The four bytes all start from the same table entry before the halves are mixed in.
            var hashByte1 = table[1];
            var hashByte2 = hashByte1;
            var hashByte3 = hashByte2;
            var hashByte4 = hashByte3;
            FillHashBytes(this, ref hashByte1, ref hashByte2, ref hashByte3, ref hashByte4);
            return ((hashByte4 << 24) | (hashByte3 << 16) | (hashByte2 << 8) | hashByte1);
        }

        /// <summary>
        /// Возвращает текстовое представление ID записи.
        /// </summary>
        /// <returns> Текстовое представление ID записи. </returns>
        public override string ToString()
            => this.ToGuidString();

        /// <summary>
        /// Возвращает текстовое представление ID записи в указанном формате.
        /// </summary>
        /// <param name="format"> Формат: null - 12345678-ABCD-EFAA-B0BA-C7C7C7C7C7C7, D - with hyphens, N - bare. </param>
        /// <returns> Текстовое представление ID записи. </returns>
        public string ToString(string format)
            => this.ToGuidString(format);

        /// <summary>
        /// Возвращает результат сравнения операндов.
        /// </summary>
        /// <param name="left"> Левый операнд. </param>
        /// <param name="right"> Правый операнд. </param>
        /// <returns> Результат сравнения. </returns>
        public static bool Equals(GlobalRecordData left, GlobalRecordData right)
            => left.lp1 == right.lp1 && left.lp2 == right.lp2;

        /// <summary>
        /// Возвращает результат сравнения текущего значения с другим значением.
        /// </summary>
        /// <param name="other"> Значение для сравнения. </param>
        /// <returns> Результат сравнения. </returns>
        public bool Equals(GlobalRecordData other)
            => this.lp1 == other.lp1 && this.lp2 == other.lp2;

        /// <summary>
        /// Возвращает результат сравнения значения с другим объектом.
        /// </summary>
        /// <param name="obj"> Значение для сравнения. </param>
        /// <returns> Результат сравнения. </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return obj is GlobalRecordData && this.Equals((GlobalRecordData)obj);
        }

        /// <summary>
        /// Возвращает результат сравнения двух значений.
        /// </summary>
        /// <param name="left"> Левый операнд. </param>
        /// <param name="right"> Правый операнд. </param>
        /// <returns> Результат сравнения. </returns>
        public static bool operator ==(GlobalRecordData left, GlobalRecordData right) => left.Equals(right);

        /// <summary>
        /// Возвращает результат сравнения двух значений.
        /// </summary>
        /// <param name="left"> Левый операнд. </param>
        /// <param name="right"> Правый операнд. </param>
        /// <returns> Результат сравнения. </returns>
        public static bool operator !=(GlobalRecordData left, GlobalRecordData right) => !left.Equals(right);

        /// <summary>
        /// Возвращает компаратор экземпляра.
        /// </summary>
        /// <returns> Компаратор. </returns>
        public static IEqualityComparer<GlobalRecordData> EqualityComparer => EqualityComparerInstance;

        /// <summary>
        /// Возвращает 1-ю часть 128 битного числа.
        /// </summary>
        public long Lp1 => this.lp1;

        /// <summary>
        /// Возвращает 2-ю часть 128 битного числа.
        /// </summary>
        public long Lp2 => this.lp2;

        /// <summary>
        /// Возвращает 1-ю часть 32 битного числа.
        /// </summary>
        public int Ip1 => (int)this.lp1;

        /// <summary>
        /// Возвращает 2-ю часть 32 битного числа.
        /// </summary>
        public int Ip2 => (int)(this.lp1 >> 32);

        /// <summary>
        /// Возвращает 3-ю часть 32 битного числа.
        /// </summary>
        public int Ip3 => (int)this.lp2;

        /// <summary>
        /// Возвращает 4-ю часть 32 битного числа.
        /// </summary>
        public int Ip4 => (int)(this.lp2 >> 32);

        /// <summary>
        /// Возвращает 1-ю и 2-ю часть 128 битного числа.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <param name="l1"> 1-я часть 128 битного числа. </param>
        /// <param name="l2"> 2-я часть 128 битного числа. </param>
        public static void ToLongs(GlobalRecordData data, out long l1, out long l2)
        {
            l1 = data.lp1;
            l2 = data.lp2;
        }

        /// <summary>
        /// Возвращает 32-х битное число.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <returns> Значение числа. </returns>
        public static int ToInt32(GlobalRecordData data)
            => (int)data.lp1;

        /// <summary>
        /// Возвращает 64-х битное число.
        /// </summary>
        /// <param name="data"> Идентификатор записи. </param>
        /// <returns> Значение числа. </returns>
        public static long ToInt64(GlobalRecordData data)
            => data.lp1;

        /// <summary>
        /// Записывает шестнадцатеричное представление Id записи в массив символов.
        /// </summary>
        /// <param name="chars"> В массиве данных. </param>
        /// <param name="offset"> Смещение. </param>
        /// <param name="recordData"> Идентификатор записи. </param>
        /// <returns> Смещение после записанных данных. </returns>
        internal static unsafe int ToHexStringInternal(char* chars, int offset, GlobalRecordData recordData)
        {
            var p = &recordData.array.FixedElementField;
            return GlobalRecordIdTools.ToHexSringL(chars, offset, p);
        }

        /// <summary>
        /// Записывает представление Id записи в формате GUID с дефисами в массив символов.
        /// </summary>
        /// <param name="chars"> В массиве данных. </param>
        /// <param name="offset"> Смещение. </param>
        /// <param name="recordData"> Идентификатор записи. </param>
        /// <returns> Смещение после записанных данных. </returns>
        internal static unsafe int ToGuidStringInternalD(char* chars, int offset, GlobalRecordData recordData)
        {
            var p = &recordData.array.FixedElementField;
            return GlobalRecordIdTools.ToGuidStringD(chars, offset, p);
        }

        /// <summary>
        /// Записывает представление Id записи в формате GUID без дефисов в массив символов.
        /// </summary>
        /// <param name="chars"> В массиве данных. </param>
        /// <param name="offset"> Смещение. </param>
        /// <param name="recordData"> Идентификатор записи. </param>
        /// <returns> Смещение после записанных данных. </returns>
        internal static unsafe int ToGuidStringInternalN(char* chars, int offset, GlobalRecordData recordData)
        {
            var p = &recordData.array.FixedElementField;
            return GlobalRecordIdTools.ToGuidStringN(chars, offset, p);
        }
    }
}
