/*
 * Computes a 64-bit hash over a byte range. It reads little-endian 32-bit words into two state
 * halves taken from the low and high parts of the seed, then mixes in a padded tail and runs two
 * final rounds.
 */
using System;

namespace GalveBex.BlobInfrastructure
{
	/// <summary>
	/// Хэш Marvin (32-битные блоки, 64-битное состояние). Результат - полное 64-битное состояние,
	/// поэтому его можно передать зерном следующему вызову и хэшировать поток по частям.
	/// </summary>
	internal static class MarvinHash
	{
		public static ulong ComputeHash64(byte[] data, int offset, int count, ulong seed)
		{
			if (data == null) throw new ArgumentNullException(nameof(data));
			if (offset < 0 || count < 0 || offset + count > data.Length) throw new ArgumentOutOfRangeException(nameof(count));

			uint p0 = (uint)seed;
			uint p1 = (uint)(seed >> 32);

			var i = offset;
			var end = offset + count;
			// The loop runs while at least four bytes remain; for example, count 6 takes one word
			// and leaves two bytes for the switch.
			for (; end - i >= 4; i += 4)
			{
				p0 += (uint)(data[i] | data[i + 1] << 8 | data[i + 2] << 16 | data[i + 3] << 24);
				Block(ref p0, ref p1);
			}

			// The remaining 0 to 3 bytes go into p0 with 0x80 set in the byte just after them; the
			// default case covers three bytes.
			switch (end - i)
			{
				case 0:
					p0 += 0x80u;
					break;
				case 1:
					p0 += 0x8000u | data[i];
					break;
				case 2:
					p0 += 0x800000u | (uint)(data[i] | data[i + 1] << 8);
					break;
				default:
					p0 += 0x80000000u | (uint)(data[i] | data[i + 1] << 8 | data[i + 2] << 16);
					break;
			}

			Block(ref p0, ref p1);
			Block(ref p0, ref p1);

			return (ulong)p1 << 32 | p0;
		}

		private static void Block(ref uint p0, ref uint p1)
		{
			p1 ^= p0;
			p0 = RotateLeft(p0, 20);
			p0 += p1;
			p1 = RotateLeft(p1, 9);
			p1 ^= p0;
			p0 = RotateLeft(p0, 27);
			p0 += p1;
			p1 = RotateLeft(p1, 19);
		}

		private static uint RotateLeft(uint value, int shift) => value << shift | value >> (32 - shift);
	}
}
