/*
 * Checks that a global record id keeps the same value through its Guid, string, byte and hash
 * forms, and that record data converts to and from 38-digit decimal and hex.
 */
using System;
using GalveBex.Integration;
using Xunit;

namespace Tests.GalveBex
{
    public class GlobalRecordTests
    {
        [Fact]
        public void ARecordIdKeepsItsGuidBytesAndDecimalForms()
        {
            var guid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
            var id = GlobalRecordId.FromGuid(guid);

            Assert.Equal(guid, id.ToGuid());
            Assert.Equal(guid.ToString(), id.ToString());
            Assert.Equal(guid.ToString("N"), id.ToString("N"));
            Assert.Equal(id, GlobalRecordId.FromBytes(id.ToBytes()));
            Assert.Equal(id.GetHashCode(), GlobalRecordId.FromGuid(guid).GetHashCode());

            var big = GlobalRecordData.FromNumber38("12345678901234567890123");
            Assert.Equal("12345678901234567890123", GlobalRecordData.ToNumber38(big));
            // The two 64-bit halves 0 and 7 give 32 hex digits, zero-padded, with the high half
            // first: 31 zeros and then "7".
            Assert.Equal(new string('0', 31) + "7", GlobalRecordData.ToHexString(GlobalRecordData.FromInt2X64(0, 7)));
        }

        [Fact]
        public void ANumberLongerThan38DigitsIsRefused()
        {
            // 39 digits is one more than the 38 allowed, so the call throws ArgumentException.
            Assert.Throws<ArgumentException>(() => GlobalRecordId.FromNumber38(new string('1', 39)));
        }
    }
}
