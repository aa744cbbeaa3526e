/*
 * Checks process-flow identifiers and exceptions. A HostSessionKey is packed into a Guid in Puid
 * layout and parsed back, and Puid fields round-trip within the sequence-number limit. Operation
 * ids are built from step and operation keys, and exceptions and a messages container go through
 * BinaryFormatter round trips.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LorreNor.ProcessFlow;
using Xunit;

namespace Tests.ProcessFlow
{
    public class ProcessFlowIdentifierTests
    {
        [Fact]
        public void ASessionKeyTravelsAsAPuidGuidAndOnlyPureSessionIdsParseBack()
        {
            // Host 5, session 3: the Guid must read back as the same key and expose host id 5
            // through Puid.
            var key = new HostSessionKey(5, 3);
            Guid sessionId = HostSessionKey.ToSessionIdGuid(key);

            Assert.Equal(key, HostSessionKey.FromSessionId(sessionId));
            Assert.Equal(5u, new Puid(sessionId).HostId);

            var puid = new Puid(7, 300, 5, 3, 2, 42);
            var back = new Puid((Guid)puid);
            Assert.Equal(puid, back);
            Assert.Equal(2, back.PfInstance);
            Assert.Equal(42UL, back.SequenceNumber);
            // This Puid also carries flow instance 2 and sequence 42, so it is not a pure session
            // id and FromSessionId throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => HostSessionKey.FromSessionId(puid));
            // MaxSequenceNumber + 1 does not fit the sequence part, so the constructor throws
            // OverflowException.
            Assert.Throws<OverflowException>(() => new Puid(0, 0, 0, 0, 0, Puid.MaxSequenceNumber + 1));
        }

        [Fact]
        public void OperationIdsCarryTheStepKeyAndRefuseKeysOfAnotherType()
        {
            const long stepKey = 77, operationKey = 0x1402; // low byte 2: an operation key

            Guid operationId = IdentifierHelpers.MakeOperationId(stepKey, operationKey);

            Assert.True(IdentifierHelpers.TryParseOperationId(operationId, out var parsedStep, out var parsedOperation));
            Assert.Equal(stepKey, parsedStep);
            Assert.Equal(operationKey, parsedOperation);
            Assert.Equal(operationKey, IdentifierHelpers.ExtractOperationKeyFromId(operationId, stepKey));
            // The step key is checked on extraction: passing 78 instead of 77 throws
            // InvalidIdentifierTypeException.
            Assert.Throws<InvalidIdentifierTypeException>(() => IdentifierHelpers.ExtractOperationKeyFromId(operationId, stepKey + 1));
            Assert.False(IdentifierHelpers.TryParseWorkProcessId(operationId, out _, out _));
            // Guid.Empty parses as a work process id with both keys 0, while the operation id
            // above does not parse as one.
            Assert.True(IdentifierHelpers.TryParseWorkProcessId(Guid.Empty, out var model, out var workProcess));
            Assert.Equal(0L, model + workProcess);
            // 0x1405 has low byte 5 rather than 2, so it is refused as an operation key.
            Assert.Throws<InvalidKeyTypeException>(() => IdentifierHelpers.MakeOperationId(stepKey, 0x1405));
        }

        /// <summary>
        /// Serializes into memory and deserializes the same bytes, rewinding to position 0 in
        /// between.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            var formatter = new BinaryFormatter();
            var stream = new MemoryStream();
            formatter.Serialize(stream, value);
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }

        [Fact]
        public void ProcessFlowErrorsKeepTheirInstanceIdsThroughSerialization()
        {
            var id = Guid.NewGuid();

            Assert.Contains(id.ToString(), RoundTrip(new InvalidIdentifierTypeException("Неверный тип", id, 1, 2)).Message);
            Assert.Equal(id, RoundTrip(new NotOperableException("Недоступен", id, "Шаг", "Step")).InstanceId);
            Assert.Equal(id, RoundTrip(new OutOfServiceException("Не обслуживается", id)).InstanceId);
        }

        [Fact]
        public void AMessagesContainerWithoutAResultTravelsThroughSerialization()
        {
            var container = RoundTrip(MessagesEnqueueContainer.Create(new MessageEnvelope()));

            Assert.Single(container.Envelopes);
            Assert.False(container.IsEnqueued);
        }
    }
}
