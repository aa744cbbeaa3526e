using System;
using System.Buffers;

namespace LanneTra.Security.Authentication
{
    /// <summary>
    /// Internal reference from: https://github.com/dotnet/runtime/blob/main/src/libraries/System.Security.Principal.Windows/src/System/Security/Principal/SID.cs
    /// Represents a security identifier (SID) and provides marshaling and comparison operations for SIDs.
    /// </summary>
    internal sealed class SID
    {
        private enum IdentifierAuthority : long
        {
            NullAuthority = 0,
            WorldAuthority = 1,
            LocalAuthority = 2,
            CreatorAuthority = 3,
            NonUniqueAuthority = 4,
            NTAuthority = 5,
            SiteServerAuthority = 6,
            InternetSiteAuthority = 7,
            ExchangeAuthority = 8,
            ResourceManagerAuthority = 9
        }

        private const int IdentifierAuthorityPartSize = 6;

        // Members forming the Binary Representation of a SID

        // The authority under which this SID was created
        private IdentifierAuthority _identifierAuthority;

        // Stores the actual sub authorities values
        private int[] _subAuthorities;

        // -----------------------------
        // Derived/helper-members
        // -----------------------------
        private byte[] _binaryForm;

        private SID _accountDomainSid;
        private bool _accountDomainSidInitialized;

        // For rapid creation of the string representation
        private string _sddlForm;

        /// <summary>
        /// The minimum size of any binary representation of a SID data structure
        /// </summary>
        public const int MinBinaryLength = 8;

        /// <summary>
        /// The version of SID structure used by this class
        /// </summary>
        internal const byte Revision = 1;

        /// <summary>
        /// Specifies the maximum number of sub-authorities that may appear in a SID
        /// </summary>
        internal const int MaxSubAuthorities = 15;

        /// <summary>
        /// The maximum valid account authority is 48 bits long, all 1s.
        /// </summary>
        internal const long MaxIdentifierAuthority = 0xFFFFFFFFFFFFL;

        /// <summary>
        /// Creates a SID object by marshaling data from a SID as a byte
        /// array. The array must be at least 8 bytes in length or an
        /// exception is thrown.
        /// </summary>
        /// <param name="binaryForm">The binary representation of the SID.</param>
        /// <param name="offset">The index into binaryForm where the SID starts.</param>
        /// <remarks>
        /// For documenation on the layout of SID objects, please see
        /// http://support.microsoft.com/?scid=kb%3Ben-us%3B166511&x=8&y=11
        /// </remarks>
        public SID(byte[] binaryForm, int offset)
        {
            // Checked here so a null array fails with an argument error naming the parameter
            // before any parsing starts.
            if (binaryForm == null)
            {
                throw new ArgumentNullException(nameof(binaryForm));
            }

            CreateFromBinaryForm(binaryForm, offset);
        }

        /// <summary>
        /// Initializes a SID instance from a binary form (a byte array).
        /// No need to normalize, since there is only a constructor internally exposed,
        /// the caller is always trusted
        /// </summary>
        private void CreateFromBinaryForm(byte[] binaryForm, int offset)
        {
            if (binaryForm == null)
            {
                throw new ArgumentNullException(nameof(binaryForm));
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "ArgumentOutOfRange_NeedNonNegNum");
            }

            // Guarantees the 8 header bytes (revision, count, 6-byte authority) can be read. An
            // offset past the end makes the difference negative, so it is rejected too.
            if (binaryForm.Length - offset < MinBinaryLength)
            {
                throw new ArgumentOutOfRangeException(nameof(binaryForm), "ArgumentOutOfRange_ArrayTooSmall");
            }

            byte byteRevision = binaryForm[offset];
            if (byteRevision != Revision)
            {
                throw new ArgumentException("InvalidSidRevision", nameof(binaryForm));
            }

            int subAuthorityCount = binaryForm[offset + 1];
            // The count comes from one byte (0-255) and is capped at 15, which also keeps the
            // 15-slot stack buffer below large enough.
            if (subAuthorityCount > MaxSubAuthorities)
            {
                throw new ArgumentException("InvalidNumberOfSubauthorities", nameof(binaryForm));
            }

            // Example: 2 sub-authorities need 8 + 4 * 2 = 16 bytes from offset.
            int size = MinBinaryLength + (4 * subAuthorityCount);
            if (binaryForm.Length - offset < size)
            {
                throw new ArgumentException("ArgumentOutOfRange_ArrayTooSmall", nameof(binaryForm));
            }

            Span<int> subAuthorities = stackalloc int[MaxSubAuthorities];
            // The authority is stored big-endian in bytes 2..7. Example: 00 00 00 00 00 05 gives
            // 5, NTAuthority. The cast accepts any 48-bit value, not only the named members.
            var identifierAuthority = (IdentifierAuthority)(
                                        (((long)binaryForm[offset + 2]) << 40) +
                                        (((long)binaryForm[offset + 3]) << 32) +
                                        (((long)binaryForm[offset + 4]) << 24) +
                                        (((long)binaryForm[offset + 5]) << 16) +
                                        (((long)binaryForm[offset + 6]) << 8) +
                                        ((long)binaryForm[offset + 7])
            );
            // Each sub-authority is little-endian. A top byte of 0x80 or more makes the int
            // negative. Example: FF FF FF FF is stored as -1, and ToString prints it as 4294967295
            // through the uint cast.
            for (int i = 0; i < subAuthorityCount; i++)
            {
                subAuthorities[i] =
                    (int)(binaryForm[offset + 8 + (4 * i) + 0]) +
                    (int)(binaryForm[offset + 8 + (4 * i) + 1] << 8) +
                    (int)(binaryForm[offset + 8 + (4 * i) + 2] << 16) +
                    (int)(binaryForm[offset + 8 + (4 * i) + 3] << 24);
            }

            // Only the first subAuthorityCount slots are filled. CreateFromParts copies them, so
            // nothing keeps a reference to stack memory.
            CreateFromParts(identifierAuthority, subAuthorities.Slice(0, subAuthorityCount));
        }

        /// <summary>
        /// Initializes a SID instance from its constituent parts.
        /// No need to normalize, since there is only a constructor internally exposed,
        /// the caller is always trusted
        /// </summary>
        private void CreateFromParts(IdentifierAuthority identifierAuthority, ReadOnlySpan<int> subAuthorities)
        {
            // The binary path already keeps both checks true. They only matter for other callers.
            if (subAuthorities.Length > MaxSubAuthorities)
            {
                throw new ArgumentOutOfRangeException("subAuthorities.Length", subAuthorities.Length, "InvalidNumberOfSubauthorities");
            }

            if (identifierAuthority < 0 || (long)identifierAuthority > MaxIdentifierAuthority)
            {
                throw new ArgumentOutOfRangeException(nameof(identifierAuthority), identifierAuthority, "IdentifierAuthorityTooLarge");
            }

            _identifierAuthority = identifierAuthority;

            // The span may point at the caller's stackalloc, so it must be copied into a heap
            // array.
            _subAuthorities = subAuthorities.ToArray();

            // Rebuilt from the parsed parts, so it holds only the SID bytes, not anything after
            // them in the input array.
            _binaryForm = new byte[MinBinaryLength + (4 * _subAuthorities.Length)];
            _binaryForm[0] = Revision;
            _binaryForm[1] = (byte)_subAuthorities.Length;

            for (int i = 0; i < IdentifierAuthorityPartSize; i++)
            {
                // Big-endian: i = 0 writes bits 40-47, i = 5 writes bits 0-7.
                _binaryForm[2 + i] = (byte)(((long)_identifierAuthority >> ((5 - i) * 8)) & 0xFF);
            }
            for (int i = 0; i < _subAuthorities.Length; i++)
            {
                for (byte j = 0; j < sizeof(int); j++)
                {
                    // Little-endian, mirroring the parse. The byte cast keeps only the low 8 bits
                    // of each shift.
                    _binaryForm[8 + (4 * i) + j] = (byte)((long)_subAuthorities[i] >> (j * 8));
                }
            }
        }

        /// <summary>
        /// Converts a SID to its equivalent string representation. The string
        /// representation is in the form specified in SDDL:
        /// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/security/security/security_descriptor_definition_language.asp
        /// </summary>
        public override string ToString()
        {
            // Built once and then reused. Concurrent first calls may each build it, but they
            // produce equal strings.
            if (_sddlForm == null)
            {
                // Worst case is "S-1-" (4) + a 15-digit 48-bit authority + 15 * ("-" + 10 digits)
                // = 184 chars.
                Span<char> sid = stackalloc char[189]; // 2 + (48 / 4 = 12)+1 + (10 * 15 = 150) < 189
                Span<char> cur = sid;

                cur[0] = 'S';
                cur[1] = '-';
                cur[2] = '1';
                cur[3] = '-';
                int written = 4;
                written += Format((ulong)_identifierAuthority, cur.Slice(written));

                foreach (int subAuthority in _subAuthorities)
                {
                    cur[written] = '-';
                    written++;
                    // The uint cast prints negative stored values as unsigned decimals.
                    written += Format((uint)subAuthority, cur.Slice(written));
                }

                _sddlForm = cur.Slice(0, written).ToString();
            }

            return _sddlForm;
        }

        #region formatting
        /// <summary>
        /// Writes value in decimal at the start of output and returns the number of chars written.
        /// Throws InvalidOperationException if output is too short.
        /// </summary>
        private static int Format(uint value, Span<char> output)
        {
            // Required for 0. The digit loop below would emit nothing for it and return 0 chars.
            if (value <= 9)
            {
                if (output.Length < 1) throw new InvalidOperationException("Insufficient buffer length");
                output[0] = (char)('0' + value);
                return 1;
            }

            Span<char> tmp = stackalloc char[10]; // max uint length is 10
            uint remaining = value;
            int length = 0;
            // Math.DivRem is used on int, so values above int.MaxValue lose one digit first.
            // Example: 4294967295 emits 5 and continues with 429496729.
            if (remaining > (uint)int.MaxValue)
            {
                // peel off the last digit so the rest fits into an int
                byte d = (byte)(remaining % 10u);
                tmp[length++] = (char)('0' + d);
                remaining /= 10u;
            }
            int intRemaining = (int)remaining;
            while (intRemaining > 0)
            {
                intRemaining = Math.DivRem(intRemaining, 10, out int result);
                tmp[length++] = (char)('0' + result);
            }

            // Converts the digit count into the index of the most significant digit.
            length--;

            if (output.Length <= length) throw new InvalidOperationException("Insufficient buffer length");
            int i = 0;
            // Digits were collected least significant first, so they are copied out in reverse.
            for (; length >= 0; i++, length--)
            {
                output[i] = tmp[length];
            }
            return i;
        }
        /// <summary>
        /// Same algorithm for ulong. Authorities are at most 48 bits, so ToString never reaches the
        /// peel-off branch.
        /// </summary>
        private static int Format(ulong value, Span<char> output)
        {
            if (value <= 9)
            {
                if (output.Length < 1) throw new InvalidOperationException("Insufficient buffer length");
                output[0] = (char)('0' + value);
                return 1;
            }

            Span<char> tmp = stackalloc char[20]; // max ulong length is 20
            ulong remaining = value;
            int length = 0;
            if (remaining > (ulong)long.MaxValue)
            {
                // peel off the last digit so the rest fits into a long
                byte d = (byte)(remaining % 10u);
                tmp[length++] = (char)('0' + d);
                remaining /= 10u;
            }
            long remLong = (long)remaining;
            while (remLong > 0)
            {
                remLong = Math.DivRem(remLong, 10, out long result);
                tmp[length++] = (char)('0' + result);
            }

            length--;

            if (output.Length <= length) throw new InvalidOperationException("Insufficient buffer length");
            int i = 0;
            for (; length >= 0; i++, length--)
            {
                output[i] = tmp[length];
            }
            return i;
        }
        #endregion
    }
}
