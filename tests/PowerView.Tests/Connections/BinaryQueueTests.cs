/*
 * Tests the byte queue used on instrument links. It matches command echoes in either byte order
 * and reads lengths and CRCs most significant byte first. It also deserializes packed structs in
 * their marshalled layout, where the low byte comes first, and consumes only the bytes they take.
 */
using System.Runtime.InteropServices;
using Elsalix.PowerView.Connections;
using Xunit;

namespace PowerView.Tests.Connections
{
    public class BinaryQueueTests
    {
        /// <summary>
        /// Pack = 1 removes padding, so Record is exactly seven bytes: one, two and four.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct Record
        {
            public byte Kind;
            public ushort Count;
            public uint Size;
        }

        /// <summary>
        /// Swapped puts the high byte first and Normal the low byte first; both rows encode command
        /// 0x1234, then words 0x0001 and 0x0002, then a spare byte.
        /// </summary>
        [Theory]
        [InlineData(BinaryQueue.ByteOrder.Swapped, new byte[] { 0x12, 0x34, 0x00, 0x01, 0x00, 0x02, 0xAA })]
        [InlineData(BinaryQueue.ByteOrder.Normal, new byte[] { 0x34, 0x12, 0x01, 0x00, 0x02, 0x00, 0xAA })]
        public void CommandEchoIsMatchedInTheQueuesByteOrder(BinaryQueue.ByteOrder order, byte[] echo)
        {
            var queue = new BinaryQueue(1024, order);
            queue.Enqueue(new byte[] { 0x55 });
            queue.Enqueue(echo);

            // The leading 0x55 hides the command until SkipUntil drops the bytes before the echo's
            // first byte.
            Assert.False(queue.StartsWithCommand(0x1234));
            queue.SkipUntil(echo[0]);
            Assert.True(queue.SkipIfStartsWithCommand(0x1234));
            // With two words, both must match in the given order; the failed check leaves the
            // queue as it was, so the next check still starts at 0x0001.
            Assert.False(queue.SkipIfStartsWithCommand(0x0002, 0x0001));
            Assert.True(queue.SkipIfStartsWithCommand(0x0001, 0x0002));
            Assert.Equal(new byte[] { 0xAA }, queue.DequeueAll());
        }

        [Fact]
        public void LengthsAndCrcAreReadMostSignificantByteFirst()
        {
            var queue = new BinaryQueue();
            queue.Enqueue(new byte[] { 0x12, 0x34, 0xDE, 0xAD, 0xBE, 0xEF, 0x01 });

            ushort length = 0;
            uint size = 0;
            Assert.True(queue.TryToDequeue(ref length));
            Assert.True(queue.TryToDequeue(ref size));
            Assert.Equal(0x1234, length);
            Assert.Equal(0xDEADBEEFu, size);
            // Only one byte is left, too few for a ushort, so the read fails.
            Assert.False(queue.TryToDequeue(ref length));

            // Enqueuing a ushort writes it high byte first, the same order EndsWith checks.
            queue.Enqueue((ushort)0xC1CE);
            Assert.True(queue.EndsWith((ushort)0xC1CE));
        }

        [Fact]
        public void RecordIsDeserializedInItsMarshalledLayoutAndThenConsumed()
        {
            var queue = new BinaryQueue();
            queue.Enqueue(new byte[] { 0x07, 0x34, 0x12, 0x78, 0x56, 0x34 });
            // Six bytes are one short of Record's seven.
            Assert.False(queue.CanDeserialize(typeof(Record)));

            queue.Enqueue(new byte[] { 0x12, 0xFF });
            Assert.True(queue.TryToDeserialize(typeof(Record)));
            var record = (Record)queue.GetDeserializedObject();

            Assert.Equal(7, record.Kind);
            Assert.Equal(0x1234, record.Count);
            Assert.Equal(0x12345678u, record.Size);
            // Only the struct's seven bytes are consumed; the trailing byte stays in the queue.
            Assert.Equal(new byte[] { 0xFF }, queue.DequeueAll());
        }

        [Fact]
        public void RawSerializerReadsAtAnOffsetAndRefusesShortData()
        {
            var bytes = new byte[] { 0xEE, 0x01, 0x02, 0x00, 0x04, 0x00, 0x00, 0x00 };
            var serializer = new RawSerializer();

            Assert.True(serializer.TryDeserialization(bytes, 1, typeof(Record)));
            var record = (Record)serializer.GetObject();
            Assert.Equal(1, record.Kind);
            Assert.Equal(2, record.Count);
            Assert.Equal(4u, record.Size);

            // From offset 2 only six bytes remain, so deserialization fails and GetObject no
            // longer returns the earlier record.
            Assert.False(serializer.TryDeserialization(bytes, 2, typeof(Record)));
            Assert.Null(serializer.GetObject());
        }
    }
}
