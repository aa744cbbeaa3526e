/*
 * Checks that document-flow values survive their wire forms. Policies are turned into strings and
 * parsed back. An upload token is written as length-prefixed bytes and read from a stream. A
 * document token and a signature go through a BinaryFormatter round trip and must keep their
 * fields afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using GalveBex.Integration;
using LorreNor.DocumentFlow;
using Xunit;

namespace Tests.DocumentFlow
{
    public class DocumentFlowTokenTests
    {
        [Fact]
        public void PoliciesTravelAsTypeBarJsonAndUnknownTypesAreRefused()
        {
            // A status policy turned into a string and parsed back keeps its name, display name
            // and description.
            var status = (DocumentStatusPolicy)DocumentPolicy.Parse(
                new DocumentStatusPolicy("signed", "Подписан", "Документ подписан").ConvertToString());
            Assert.Equal("signed", status.Name);
            Assert.Equal("Подписан", status.DisplayName);
            Assert.Equal("Документ подписан", status.Description);

            Assert.True(((DocumentDestroyPolicy)DocumentPolicy.Parse(new DocumentDestroyPolicy(true).ConvertToString())).CanDestroy);
            Assert.IsType<RestrictedReadDocumentPolicy>(DocumentPolicy.Parse(new RestrictedReadDocumentPolicy().ConvertToString()));

            // Strings in the name|json form with an unknown name, or with no name before the bar,
            // are refused.
            Assert.Throws<ArgumentException>(() => DocumentPolicy.Parse("audit|{}"));
            Assert.Throws<ArgumentException>(() => DocumentPolicy.Parse("|{}"));
        }

        [Fact]
        public void AnUploadTokenReadsBackFromItsLengthPrefixedBytes()
        {
            // A random record number, so a match on read-back cannot come from a default value.
            var recordNumber = Guid.NewGuid();
            var token = new AttachesUploadToken
            {
                DocumentRecordNumber = new DocumentRecordNumber(recordNumber, 4711),
                Data = new byte[] { 1, 2, 3, 4, 5 },
                IsMetadataSaved = true,
                SavedDataLength = 1L << 40,
                ObjectToken = "not stored",
            };

            var bytes = token.ToBytes();
            // The first four bytes hold the length of the remainder; a 60-byte token would carry
            // 56 there.
            Assert.Equal(bytes.Length - 4, BitConverter.ToInt32(bytes, 0));

            var stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            // The extra byte checks that reading stops at the token's own length.
            stream.WriteByte(0xFF); // whatever follows the token is not read
            stream.Position = 0;
            var read = AttachesUploadToken.FromStream(stream);

            Assert.Equal(recordNumber, read.DocumentRecordNumber.RecordNumber);
            Assert.Equal(4711, read.DocumentRecordNumber.DocumentKey);
            Assert.Equal(token.Data, read.Data);
            Assert.True(read.IsMetadataSaved);
            // 1L << 40 is beyond the Int32 range, so the length must travel as a 64-bit value.
            Assert.Equal(1L << 40, read.SavedDataLength);
            Assert.Null(read.ObjectToken);
            // The stream position must equal the token's byte count, leaving the trailing 0xFF
            // unread.
            Assert.Equal(bytes.Length, stream.Position);
        }

        [Fact]
        public void ATokenReadBackFromItsSerializedFormTakesNewPolicies()
        {
            var token = new DocumentToken(new DocumentRecordNumber(Guid.NewGuid(), 7), DocumentKind.Create(1, 2, "ScanDocumentProvider", "scan"), GlobalRecordId.Empty);
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, token);
            stream.Position = 0;
            var read = (DocumentToken)formatter.Deserialize(stream);

            // The deserialized token must still accept a new policy through a writer; the next
            // assertion finds it there.
            new DocumentTokenWriter(read).SetPolicy(new DocumentDestroyPolicy(true));

            Assert.True(read.GetPolicies<DocumentDestroyPolicy>().Single().CanDestroy);
        }

        [Fact]
        public void ASignatureReadBackFromItsSerializedFormKeepsItsRecordNumberKindAndFileName()
        {
            // The signature refers to this record number, which must come back equal after
            // deserialization.
            var recordNumber = DocumentRecordNumber.Parse(Guid.NewGuid());
            var signature = new SignatureData(new byte[] { 1, 2, 3 }, SignatureRecordNumber.Parse(Guid.NewGuid()), "hash", recordNumber,
                "declaration.sig", "sig", "application/pkcs7-signature", DateTime.UtcNow, "valid",
                "Иван", "Иванов", "Иванович", "инспектор", GlobalRecordId.Empty, "согласование");
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, signature);
            stream.Position = 0;
            var read = (SignatureData)formatter.Deserialize(stream);

            Assert.Equal(recordNumber, read.DocumentRecordNumber);
            Assert.Equal("согласование", read.SignatureKind);
            Assert.Equal("declaration.sig", read.FileName);
        }
    }
}
