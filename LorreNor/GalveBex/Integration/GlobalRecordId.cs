namespace GalveBex.Integration
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Глобальный 128-битный идентификатор записи.
    /// </summary>
    /// <remarks>
    /// Публичная обертка над <see cref="GlobalRecordData"/>: хранит те же два 64-битных числа
    /// и делегирует ему преобразования и сравнение.
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("{ToString()}")]
    public struct GlobalRecordId : IEquatable<GlobalRecordId>
    {
        /// <summary>
        /// Пустой идентификатор.
        /// </summary>
        public static readonly GlobalRecordId Empty = new GlobalRecordId(0L, 0L);

        private readonly long lp1;

        private readonly long lp2;

        /// <summary>
        /// Создает идентификатор из двух частей 128-битного числа.
        /// </summary>
        public GlobalRecordId(long lp1, long lp2)
        {
            this.lp1 = lp1;
            this.lp2 = lp2;
        }

        internal GlobalRecordId(GlobalRecordData data)
            : this(data.Lp1, data.Lp2)
        {
        }

        /// <summary>
        /// 1-я часть 128-битного числа.
        /// </summary>
        public long Lp1 => this.lp1;

        /// <summary>
        /// 2-я часть 128-битного числа.
        /// </summary>
        public long Lp2 => this.lp2;

        /// <summary>
        /// Признак пустого идентификатора.
        /// </summary>
        public bool IsEmpty => this.lp1 == 0L && this.lp2 == 0L;

        internal GlobalRecordData Data => new GlobalRecordData(this.lp1, this.lp2);

        /// <summary>
        /// Идентификатор из GUID.
        /// </summary>
        public static GlobalRecordId FromGuid(Guid guid) => new GlobalRecordId(GlobalRecordData.FromGuid(guid));

        /// <summary>
        /// Идентификатор из 16 байт (старший байт первым).
        /// </summary>
        public static GlobalRecordId FromBytes(byte[] buffer) => new GlobalRecordId(GlobalRecordData.FromBytes(buffer));

        /// <summary>
        /// Идентификатор из десятичной записи длиной до 38 цифр.
        /// </summary>
        public static GlobalRecordId FromNumber38(string value) => new GlobalRecordId(GlobalRecordData.FromNumber38(value));

        /// <summary>
        /// Представление в виде GUID.
        /// </summary>
        public Guid ToGuid() => GlobalRecordData.ToGuid(this.Data);

        /// <summary>
        /// 16 байт идентификатора (старший байт первым).
        /// </summary>
        public byte[] ToBytes()
        {
            var buffer = new byte[GlobalRecordData.Size];
            GlobalRecordData.ToBytes(this.Data, buffer);
            return buffer;
        }

        /// <summary>
        /// Десятичная запись.
        /// </summary>
        public string ToNumber38() => GlobalRecordData.ToNumber38(this.Data);

        /// <summary>
        /// Шестнадцатеричная запись байт идентификатора.
        /// </summary>
        public string ToHexString() => GlobalRecordData.ToHexString(this.Data);

        public override string ToString() => GlobalRecordData.ToGuidString(this.Data);

        /// <summary>
        /// Запись в формате GUID: D — с дефисами, N — без.
        /// </summary>
        public string ToString(string format) => GlobalRecordData.ToGuidString(this.Data, format);

        public bool Equals(GlobalRecordId other) => this.lp1 == other.lp1 && this.lp2 == other.lp2;

        public override bool Equals(object obj) => obj is GlobalRecordId && this.Equals((GlobalRecordId)obj);

        public override int GetHashCode() => this.Data.GetHashCode();

        public static bool operator ==(GlobalRecordId left, GlobalRecordId right) => left.Equals(right);

        public static bool operator !=(GlobalRecordId left, GlobalRecordId right) => !left.Equals(right);
    }

    /// <summary>
    /// Низкоуровневые процедуры форматирования и хэширования идентификаторов записей.
    /// </summary>
    internal static class GlobalRecordIdTools
    {
        private const string HexDigits = "0123456789abcdef";

        /// <summary>
        /// Таблица перестановки байт для хэширования по Пирсону.
        /// </summary>
        internal static readonly byte[] T = CreateTable();

        private static byte[] CreateTable()
        {
            // Перестановка 0..255, перемешанная линейным конгруэнтным генератором с постоянным
            // начальным значением: одинакова во всех процессах.
            var table = new byte[256];
            for (var i = 0; i < 256; i++)
                table[i] = (byte)i;
            uint state = 0x2545F491u;
            for (var i = 255; i > 0; i--)
            {
                state = unchecked(state * 1664525u + 1013904223u);
                var j = (int)((state >> 8) % (uint)(i + 1));
                var tmp = table[i];
                table[i] = table[j];
                table[j] = tmp;
            }
            return table;
        }

        /// <summary>
        /// Подмешивает 8 байт числа в четыре байта хэша.
        /// </summary>
        internal static void FillHashBytes(long value, ref byte hashByte1, ref byte hashByte2, ref byte hashByte3, ref byte hashByte4)
        {
            var table = T;
            for (var i = 0; i < 8; i++)
            {
                var b = (byte)(value >> (i * 8));
                hashByte1 = table[hashByte1 ^ b];
                hashByte2 = table[hashByte2 ^ (byte)(b + 1)];
                hashByte3 = table[hashByte3 ^ (byte)(b + 2)];
                hashByte4 = table[hashByte4 ^ (byte)(b + 3)];
            }
        }

        /// <summary>
        /// Пишет 32 шестнадцатеричные цифры (строчные) байт идентификатора в порядке
        /// <see cref="GlobalRecordData.ToBytes(GlobalRecordData, byte[])"/>.
        /// </summary>
        internal static unsafe int ToHexSringL(char* chars, int offset, byte* p)
        {
            for (var i = 7; i >= 0; i--)
                offset = WriteByte(chars, offset, p[i]);
            for (var i = 15; i >= 8; i--)
                offset = WriteByte(chars, offset, p[i]);
            return offset;
        }

        /// <summary>
        /// Пишет GUID с дефисами (36 символов), байты в порядке <see cref="Guid.ToByteArray"/>.
        /// </summary>
        internal static unsafe int ToGuidStringD(char* chars, int offset, byte* p)
        {
            return WriteGuid(chars, offset, p, true);
        }

        /// <summary>
        /// Пишет GUID без дефисов (32 символа).
        /// </summary>
        internal static unsafe int ToGuidStringN(char* chars, int offset, byte* p)
        {
            return WriteGuid(chars, offset, p, false);
        }

        private static unsafe int WriteGuid(char* chars, int offset, byte* p, bool hyphens)
        {
            offset = WriteByte(chars, offset, p[3]);
            offset = WriteByte(chars, offset, p[2]);
            offset = WriteByte(chars, offset, p[1]);
            offset = WriteByte(chars, offset, p[0]);
            if (hyphens)
                chars[offset++] = '-';
            offset = WriteByte(chars, offset, p[5]);
            offset = WriteByte(chars, offset, p[4]);
            if (hyphens)
                chars[offset++] = '-';
            offset = WriteByte(chars, offset, p[7]);
            offset = WriteByte(chars, offset, p[6]);
            if (hyphens)
                chars[offset++] = '-';
            offset = WriteByte(chars, offset, p[8]);
            offset = WriteByte(chars, offset, p[9]);
            if (hyphens)
                chars[offset++] = '-';
            for (var i = 10; i < 16; i++)
                offset = WriteByte(chars, offset, p[i]);
            return offset;
        }

        private static unsafe int WriteByte(char* chars, int offset, byte value)
        {
            chars[offset++] = HexDigits[value >> 4];
            chars[offset++] = HexDigits[value & 0xF];
            return offset;
        }
    }
}
