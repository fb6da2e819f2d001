namespace Elsalix.PowerView.Connections
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Elsalix.PowerView.Common;

    public class BinaryQueue
    {
        /// <summary>
        /// This is also the minimum capacity that SetCapacity starts from.
        /// </summary>
        private const int DefaultCapacity = 65536;
        private const double DefaultGrowthFactor = 1.5;
        private const double MinimumGrowthFactorAllowed = 1.1;
        private const double DefaultTrimThreshold = 0.5;
        private const double MinimumTrimThresholdAllowed = 0.2;

        /// <summary>
        /// This is the share of capacity that unread data must stay below for a trim to copy it.
        /// </summary>
        private const double MaximumTrimDataLength = 0.3;

        private RawSerializer rawSerializer;
        private int sizeOfSerializedObject;
        private Type typeOfSerializedObject;

        /// <summary>
        /// This returns up to the first four unread bytes as lowercase hex, followed by "..." if
        /// there are more. For example: "0a 1b 2c 3d ...".
        /// </summary>
        public string StartingBytes
        {
            get
            {
                if (Length > 0)
                {
                    int RetLength = 4;
                    if (Length < RetLength)
                        RetLength = Length;

                    byte[] RetData = this.Peek(RetLength);
                    StringBuilder Sb = new StringBuilder();

                    for (int Index = 0; Index < RetLength; Index++)
                    {
                        Sb.Append(RetData[Index].ToString("x2"));
                        Sb.Append(" ");
                    }

                    if (Length > RetLength)
                        Sb.Append("...");

                    return Sb.ToString();
                }
                

                return "(queue empty)";
            }
        }

        public enum ByteOrder
        {
            Normal,
            Swapped
        }

        private volatile int capacity;
        private double growthFactor;
        private double trimThreshold;
        private bool disposed;

        private ByteOrder commandByteOrder;

        private byte[] buffer;

        private volatile int firstItemPosition;
        private volatile int lastItemPosition;

        public bool Disposed
        {
            get
            {
                return disposed;
            }
        }


        public int Capacity
        {
            get { return capacity; }
            set { SetCapacity(value); }
        }

        public double TrimThreshold
        {
            get { return trimThreshold; }
            set
            {
                if (value < MinimumTrimThresholdAllowed)
                    trimThreshold = MinimumTrimThresholdAllowed;
                else
                    trimThreshold = value;
            }
        }

        public double GrowthFactor
        {
            get { return growthFactor; }
            set
            {
                if (value < MinimumGrowthFactorAllowed)
                    growthFactor = MinimumGrowthFactorAllowed;
                else
                    growthFactor = value;
            }
        }

        public ByteOrder CommandByteOrder
        {
            get { return commandByteOrder; }
            set { commandByteOrder = value; }
        }

        /// <summary>
        /// Create a Queue instance with default settings.
        /// </summary>
        public BinaryQueue()
            : this(DefaultCapacity, DefaultGrowthFactor, DefaultTrimThreshold, ByteOrder.Swapped)
        {
        }

        /// <summary>
        /// The whole array becomes queued, unread content, with first = 0 and last = data.Length.
        /// Capacity is set afterwards so that it grows by GrowthFactor over the existing data.
        /// </summary>
        public BinaryQueue(byte[] data)
        {
            this.buffer = data;
            this.GrowthFactor = DefaultGrowthFactor;
            this.TrimThreshold = DefaultTrimThreshold;
            this.CommandByteOrder = ByteOrder.Swapped;

            this.lastItemPosition = this.buffer.Length;
            this.Capacity = data.Length;

            rawSerializer = new RawSerializer();

            Log.InitSuccess(this);
        }

        /// <summary>
        /// Create a Queue instance.
        /// </summary>
        /// <param name="initialCapacity"></param>
        public BinaryQueue(int initialCapacity)
            : this(initialCapacity, DefaultGrowthFactor, DefaultTrimThreshold, ByteOrder.Swapped)
        {
        }

        /// <summary>
        /// Create a Queue instance.
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="growthFactor"></param>
        public BinaryQueue(int initialCapacity, double growthFactor)
            : this(initialCapacity, growthFactor, DefaultTrimThreshold, ByteOrder.Swapped)
        {
        }

        /// <summary>
        /// Create a Queue instance.
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="commandByteOrder"></param>
        public BinaryQueue(int initialCapacity, ByteOrder commandByteOrder)
            : this(initialCapacity, DefaultGrowthFactor, DefaultTrimThreshold, commandByteOrder)
        {
        }

        /// <summary>
        /// Create a Queue instance.
        /// </summary>
        /// <param name="commandByteOrder"></param>
        public BinaryQueue(ByteOrder commandByteOrder)
            : this(DefaultCapacity, DefaultGrowthFactor, DefaultTrimThreshold, commandByteOrder)
        {
        }

        /// <summary>
        /// Create a Queue instance.
        /// </summary>
        /// <param name="initialCapacity"></param>
        /// <param name="growthFactor"></param>
        /// <param name="trimThreshold"></param>
        public BinaryQueue(int initialCapacity, double growthFactor, double trimThreshold, ByteOrder commandByteOrder)
        {
            // Capacity is set before Clear, while lastItemPosition is still 0, so the requested
            // size is used as is.
            SetCapacity(initialCapacity);
            GrowthFactor = growthFactor;
            TrimThreshold = trimThreshold;
            CommandByteOrder = commandByteOrder;
            Clear();

            rawSerializer = new RawSerializer();

            Log.InitSuccess(this);
        }

        ~BinaryQueue()
        {
            Log.DestructorStarted(this);
            Dispose(false);
            Log.ObjectDisposed(this);
        }

        private void SetCapacity()
        {
            SetCapacity(DefaultCapacity);
        }

        private void SetCapacity(int newCapacity)
        {
            int newCap = newCapacity;
            if (newCap < DefaultCapacity)
                newCap = DefaultCapacity;


            // A requested capacity that would not hold the bytes already up to lastItemPosition is
            // replaced by lastItemPosition * GrowthFactor, so resizing never cuts off queued data.
            // For example, last = 70000 with a request of 65536 gives 105000.
            if (newCap <= lastItemPosition)
                newCap = (int)(lastItemPosition * GrowthFactor);
            else
                newCap = newCapacity;
            

            capacity = newCap;

            // The first call, from a constructor, only allocates. Later calls resize in place, and
            // Array.Resize keeps the existing contents.
            if (buffer == null)
            {
                buffer = new byte[newCap];
                return;
            }
            else
            {
                if (buffer.Length != newCap)
                    Array.Resize(ref buffer, newCap);
            }

            Log.PropertyChanged(this, "Capacity", newCap);
        }


        private string GetTraceInfo(string Prefix)
        {
            return Prefix + string.Format(", LENGTH={1:D4} (capacity={0:D4}, first={2:D4}, last={3:D4})", capacity.ToString(), Length.ToString(), firstItemPosition.ToString(), lastItemPosition.ToString());
        }

        private void DetailedTrace(params string[] messages)
        {
        }

        private void CheckTrimThreshold()
        {
            // Trimming runs only when more than TrimThreshold of the buffer has been consumed at
            // the front and the unread data is under 30% of capacity, so the copy stays small.
            // With the defaults and 65536 bytes, it needs first > 32768 and Length < 19660.
            if (firstItemPosition > TrimThreshold * capacity && Length < MaximumTrimDataLength * capacity)
            {
                DetailedTrace("Trim threshold exceeded, started trimming");

                // This moves the unread bytes to index 0 so that space freed by dequeues can be
                // reused by Enqueue. AvailableCapacity only counts space after lastItemPosition.
                Array.Copy(buffer, firstItemPosition, buffer, 0, lastItemPosition - firstItemPosition);

                // Both positions shift by the same amount, so Length is unchanged.
                lastItemPosition = lastItemPosition - firstItemPosition;
                firstItemPosition = 0;

                DetailedTrace("Trimming successful");
            }
        }

        public void Enqueue(char singleElement)
        {
            // This is ASCII encoding, so a character outside ASCII is queued as the encoder's
            // replacement byte.
            this.Enqueue(ASCIIEncoding.ASCII.GetBytes(singleElement.ToString())[0]);
        }

        public void Enqueue(byte singleElement)
        {
            // This locks on the instance. Monitors are reentrant, so the locked members called
            // inside other locked members, such as Length, do not deadlock.
            lock (this)
            {
                // A single byte grows the buffer by GrowthFactor only when no space is left after
                // lastItemPosition.
                if (AvailableCapacity < 1)
                    SetCapacity((int)(GrowthFactor * capacity));

                buffer[lastItemPosition++] = singleElement;

            }

            DetailedTrace("Enqueue single");
        }

        public void Enqueue(byte[] arrayOfElements)
        {
            this.Enqueue(arrayOfElements, arrayOfElements.Length);
            

        }

        public void Enqueue(UInt16 command)
        {
            // The high byte is queued first, which is the same order TryToDequeue(ref UInt16)
            // reads back.
            Enqueue((byte)(command >> 8));
            Enqueue((byte)(command));   
        }

        public void Enqueue(byte[] arrayOfElements, int numberOfElementsToEnqueue)
        {
            int tempCapacity;

            lock (this)
            {
                if (AvailableCapacity < numberOfElementsToEnqueue)
                {
                    // Growth is based on whichever is larger, the current capacity or the size
                    // actually needed. With capacity 65536 and last 60000, enqueuing 10000 needs
                    // 70000, which is under 98304, so the new capacity is 1.5 * 65536 = 98304.
                    // Enqueuing 50000 instead needs 110000, so the new capacity is 1.5 * 110000 =
                    // 165000.
                    if (numberOfElementsToEnqueue + lastItemPosition > GrowthFactor * capacity)
                        tempCapacity = numberOfElementsToEnqueue + lastItemPosition;
                    else
                        tempCapacity = capacity;

                    SetCapacity((int)(GrowthFactor * tempCapacity));
                }

                Array.Copy(arrayOfElements, 0, buffer, lastItemPosition, numberOfElementsToEnqueue);

                lastItemPosition += numberOfElementsToEnqueue;
            }

            DetailedTrace("Enqueue ", numberOfElementsToEnqueue.ToString(), " items");
        }

        public byte[] Dequeue(int length)
        {
            // TryToDequeue replaces this array with a new one of the same length. A short queue
            // raises an ArgumentOutOfRangeException and leaves the queue untouched.
            byte[] data = new byte[length];

            if (!TryToDequeue(ref data, length))
                throw new ArgumentOutOfRangeException("Queue length: " + Length + ", requested: " + length);

            return data;
        }

        public byte[] DequeueAll()
        {
            lock (this)
            {
                // Length is read inside the same lock as the dequeue, so a concurrent Enqueue
                // cannot change the size in between.
                byte[] data = new byte[Length];

                if (TryToDequeue(ref data, data.Length))
                    return data;
                else
                    return new byte[0];
            }
        }

        public string DequeueToString()
        {
            string result;

            lock (this)
            {
                result = Encoding.ASCII.GetString(DequeueAll());
            }

            return result;
        }

        public bool TryToDequeue(ref byte returnByte)
        {
            lock (this)
            {
                if (Length >= 1)
                {
                    // Single-value dequeues only advance firstItemPosition. Reclaiming the
                    // consumed space waits for a later Skip, array dequeue or Trim.
                    returnByte = buffer[firstItemPosition++];

                    DetailedTrace("Dequeue single byte");

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool TryToDequeue(ref UInt16 returnInt16)
        {
            lock (this)
            {
                if (Length >= 2)
                {
                    // C# evaluates operands left to right, so the first post-increment reads the
                    // earlier byte, which becomes the high byte. The bytes 12 34 give 0x1234.
                    returnInt16 = (UInt16)((buffer[firstItemPosition++] << 8) + buffer[firstItemPosition++]);

                    DetailedTrace("Dequeue single int16");

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool TryToDequeue(ref UInt32 returnInt32)
        {
            lock (this)
            {
                if (Length >= 4)
                {
                    // Each pass shifts the previous contents of returnInt32 left by 8. After four
                    // passes any value the caller passed in has been shifted out, so the result
                    // depends only on the four queued bytes, read most significant first.
                    for (int index = 0; index < 4; index++)
                    {
                        returnInt32 = (UInt32)((returnInt32 << 8) + buffer[firstItemPosition++]);
                    }

                    DetailedTrace("Dequeue single int32");

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool TryToDequeue(ref UInt64 returnInt64)
        {
            lock (this)
            {
                DetailedTrace("Dequeue single int64 BEGIN");

                if (Length >= 8)
                {
                    // Eight shifts of 8 bits clear any incoming value of returnInt64. The bytes
                    // are read most significant first, as in the 32-bit case.
                    for (int index = 0; index < 8; index++)
                    {
                        returnInt64 = (UInt64)((returnInt64 << 8) + buffer[firstItemPosition++]);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool TryToDequeue(ref byte[] byteArray, int numberOfItemsToReturn)
        {
            lock (this)
            {
                if (Length >= numberOfItemsToReturn)
                {
                        byteArray = new byte[numberOfItemsToReturn];

                        Array.Copy(buffer, firstItemPosition, byteArray, 0, numberOfItemsToReturn);

                        firstItemPosition += numberOfItemsToReturn;

                        CheckTrimThreshold();

                        DetailedTrace("Dequeued ", numberOfItemsToReturn.ToString(), " items as byte[]");

                        return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// This checks whether a full record of the struct's marshalled size is queued and lets the
        /// serializer parse it in place. It does not consume any bytes.
        /// </summary>
        public bool TryToDeserialize(Type AnyStruct)
        {
            // The size and type are stored so that GetDeserializedObject can skip exactly this
            // many bytes later. That means the stored values come from the most recent
            // TryToDeserialize or CanDeserialize call.
            sizeOfSerializedObject = Marshal.SizeOf(AnyStruct);
            typeOfSerializedObject = AnyStruct;


            DetailedTrace("TryToDeserialize struct size=", sizeOfSerializedObject.ToString());

            lock (this)
            {
                if (Length >= sizeOfSerializedObject)
                {
                    return rawSerializer.TryDeserialization(buffer, firstItemPosition, AnyStruct);
                }
                else
                {
                    return false;
                }
            }
        }

        public bool CanDeserialize(Type AnyStruct)
        {
            if (AnyStruct != null)
            {
                // This only records the size and type and compares it with Length. It neither
                // parses nor consumes anything.
                sizeOfSerializedObject = Marshal.SizeOf(AnyStruct);
                typeOfSerializedObject = AnyStruct;

                if (Length >= sizeOfSerializedObject)
                    return true;
                else
                    return false;
            }
            else
            {
                Log.DebugWriteLine(this, "AnyStruct is null !!");
                return false;
            }

        }

        /// <summary>
        /// This consumes sizeOfSerializedObject bytes and returns what rawSerializer last produced.
        /// Call it only after a successful TryToDeserialize for the same type.
        /// </summary>
        public object GetDeserializedObject()
        {
            lock (this)
            {
                Skip(sizeOfSerializedObject);

                if (Log.LogAllStructs)
                    Log.LogStruct(this, typeOfSerializedObject, rawSerializer.GetObject());

                return rawSerializer.GetObject();
            }
        }





        public bool Skip(int numberOfItemsToSkip)
        {
            lock (this)
            {
                if (Length >= numberOfItemsToSkip)
                {
                    firstItemPosition += numberOfItemsToSkip;

                    CheckTrimThreshold();

                    DetailedTrace("Skip ", numberOfItemsToSkip.ToString(), " items");

                    return true;
                }
                else
                {
                    DetailedTrace("Tried to skip ", numberOfItemsToSkip.ToString(), " items but buffer too small");

                    return false;
                }
            }
        }

        public void Trim()
        {
            lock (this)
            {
                CheckTrimThreshold();
            }
        }

        /// <summary>
        /// This removes the newest bytes from the end, for example a trailing checksum, without
        /// touching the front.
        /// </summary>
        public bool TrimEnd(int numberOfItemsToTrimFromEnd)
        {
            lock (this)
            {
                if (Length >= numberOfItemsToTrimFromEnd)
                {
                    lastItemPosition -= numberOfItemsToTrimFromEnd;

                    DetailedTrace("Trim ", numberOfItemsToTrimFromEnd.ToString(), " items");

                    return true;
                }
                else
                {
                    DetailedTrace("Tried to trim ", numberOfItemsToTrimFromEnd.ToString(), " items but buffer too small");

                    return false;
                }
            }
        }

        public byte Peek()
        {
            lock (this)
            {
                if (Length > 0)
                {
                    DetailedTrace("Peek single");

                    return buffer[firstItemPosition];
                }
                else
                {
                    throw new InvalidOperationException("The queue is empty");
                }
            }
        }

        public byte[] Peek(int numberOfItemsToReturn)
        {
            lock (this)
            {
                // A short queue throws here even when it is not empty. Nothing is consumed.
                if (Length >= numberOfItemsToReturn)
                {
                    byte[] byteArray = new byte[numberOfItemsToReturn];

                    Array.Copy(buffer, firstItemPosition, byteArray, 0, numberOfItemsToReturn);

                    return byteArray;
                }
                else
                {
                    throw new InvalidOperationException("The queue is empty");
                }
            }
        }

        public int Length
        {
            get
            {
                lock (this)
                {
                    return lastItemPosition - firstItemPosition;
                }
            }
        }

        /// <summary>
        /// This counts only the space after the last byte. Space before firstItemPosition is not
        /// counted until a trim moves the data down.
        /// </summary>
        public int AvailableCapacity
        {
            get
            {
                return capacity - lastItemPosition;
            }
        }

        public void Clear()
        {
            lock (this)
            {
                firstItemPosition = 0;
                lastItemPosition = 0;
            }

            Log.DebugWriteLine(this, "Buffer cleared");
        }

        public bool ContainsData
        {
            get
            {
                lock (this)
                {
                    return Length > 0;
                }
            }
        }


        /// <summary>
        /// Bytes are dropped one at a time until the queue starts with data. If no match is found,
        /// the queue is left empty. Trimming is not triggered here.
        /// </summary>
        public void SkipUntil(params byte[] data)
        {
            lock (this)
            {
                while (Length > 0)
                {
                    if (StartsWith(data))
                        return;
                    else
                        firstItemPosition++;
                }
            }
        }

        public void SkipUntil(UInt16 MainCommand)
        {
            lock (this)
            {
                while (Length > 0)
                {
                    if (StartsWith(MainCommand))
                        return;
                    else
                        firstItemPosition++;
                }
            }
        }

        public void SkipUntil(byte startingByte)
        {
            lock (this)
            {
                while (Length > 0)
                {
                    if (StartsWith(startingByte))
                        return;
                    else
                        firstItemPosition++;
                }
            }
        }

        public bool Contains(params byte[] data)
        {
            lock (this)
            {
                int dataLength = data.Length;

                if (dataLength > Length)
                    return false;

                // This is a brute-force search at every offset from the front where data still
                // fits. It runs in O(Length * data.Length) time and consumes nothing.
                for (int start = 0; start <= Length - data.Length; start++)
                {
                    int item = 0;
                    // The loop stops at the first mismatching byte. Reaching dataLength means
                    // every byte matched.
                    for (int index = firstItemPosition + start; item < dataLength && data[item] == buffer[index]; item++, index++);

                    if (item == dataLength)
                        return true;
                }

                return false;
            }
        }

        public bool StartsWith(params byte[] data)
        {
            lock (this)
            {
                int dataLength = data.Length;

                if (dataLength > Length)
                    return false;

                int item = 0;
                for (int index = firstItemPosition; item < dataLength && data[item] == buffer[index]; item++, index++);

                return item == dataLength;
            }
        }

        public bool StartsWith(byte singleByte)
        {
            lock (this)
            {
                if (Length < 1)
                    return false;

                return buffer[firstItemPosition] == singleByte;
            }
        }

        public bool StartsWith(UInt16 MainCommand)
        {
            lock (this)
            {
                if (Length < 2)
                    return false;

                // This overload expects the low byte first. 0x1234 matches the queued bytes 34 12.
                return buffer[firstItemPosition + 1] == (byte)(MainCommand >> 8) && buffer[firstItemPosition] == (byte)(MainCommand);
            }
        }

        public bool EndsWith(UInt16 Crc)
        {
            lock (this)
            {
                if (Length < 2)
                    return false;

                // The last two bytes must be the high byte followed by the low byte. 0x1234
                // matches a queue ending in 12 34.
                return buffer[lastItemPosition - 1] == (byte)(Crc) && buffer[lastItemPosition - 2] == (byte)(Crc >> 8);
            }
        }

        public bool EndsWith(byte[] ByteArray)
        {
            lock (this)
            {
                int dataLength = ByteArray.Length;

                if (dataLength > Length)
                    return false;

                int item = 0;
                // The comparison starts dataLength bytes before the end, so only the newest bytes
                // are checked.
                for (int index = lastItemPosition - dataLength; item < dataLength && ByteArray[item] == buffer[index]; item++, index++) ;

                return item == dataLength;
            }
        }

        public bool EndsWith(string Message)
        {
            lock (this)
            {
                // This compares the character count against Length, which matches the byte count
                // only because ASCII encodes one byte per character.
                if (Length < Message.Length)
                    return false;
            }

            ASCIIEncoding Ae = new ASCIIEncoding();
            byte[] MessageByteArray = Ae.GetBytes(Message);

            return EndsWith(MessageByteArray);
        }

        public bool StartsWith(UInt16 ExtCommand1, UInt16 ExtCommand2)
        {
            lock (this)
            {
                if (Length < 4)
                    return false;

                // Each word is checked with its low byte first, at offsets 0-1 and 2-3.
                return buffer[firstItemPosition + 1] == (byte)(ExtCommand1 >> 8) && buffer[firstItemPosition] == (byte)(ExtCommand1) && buffer[firstItemPosition + 3] == (byte)(ExtCommand2 >> 8) && buffer[firstItemPosition + 2] == (byte)(ExtCommand2);
            }
        }

        public bool StartsWithCommand(UInt16 MainCommand)
        {
            lock (this)
            {
                if (Length < 2)
                    return false;

                // With Swapped the high byte comes first, so 0x1234 matches 12 34. With Normal the
                // low byte comes first, so it matches 34 12.
                if (CommandByteOrder == ByteOrder.Swapped)
                {
                    return buffer[firstItemPosition] == (byte)(MainCommand >> 8) && buffer[firstItemPosition + 1] == (byte)(MainCommand);
                }
                else
                {
                    return buffer[firstItemPosition + 1] == (byte)(MainCommand >> 8) && buffer[firstItemPosition] == (byte)(MainCommand);
                }
            }
        }

        public bool StartsWithCommand(UInt16 ExtCommand1, UInt16 ExtCommand2)
        {
            lock (this)
            {
                if (Length < 4)
                    return false;

                if (CommandByteOrder == ByteOrder.Swapped)
                {
                    return buffer[firstItemPosition] == (byte)(ExtCommand1 >> 8) && buffer[firstItemPosition + 1] == (byte)(ExtCommand1) && buffer[firstItemPosition + 2] == (byte)(ExtCommand2 >> 8) && buffer[firstItemPosition + 3] == (byte)(ExtCommand2);
                }
                else
                {
                    return buffer[firstItemPosition + 1] == (byte)(ExtCommand1 >> 8) && buffer[firstItemPosition] == (byte)(ExtCommand1) && buffer[firstItemPosition + 3] == (byte)(ExtCommand2 >> 8) && buffer[firstItemPosition + 2] == (byte)(ExtCommand2);
                }
            }
        }

        public bool StartsWithCommand(UInt16 MainCommand, UInt16 ExtCommand1, UInt16 ExtCommand2)
        {
            lock (this)
            {
                if (Length < 6)
                    return false;

                if (CommandByteOrder == ByteOrder.Swapped)
                {
                    return buffer[firstItemPosition] == (byte)(MainCommand >> 8) && buffer[firstItemPosition + 1] == (byte)(MainCommand) && buffer[firstItemPosition + 2] == (byte)(ExtCommand1 >> 8) && buffer[firstItemPosition + 3] == (byte)(ExtCommand1) && buffer[firstItemPosition + 4] == (byte)(ExtCommand2 >> 8) && buffer[firstItemPosition + 5] == (byte)(ExtCommand2);
                }
                else
                {
                    return buffer[firstItemPosition + 1] == (byte)(MainCommand >> 8) && buffer[firstItemPosition] == (byte)(MainCommand) && buffer[firstItemPosition + 3] == (byte)(ExtCommand1 >> 8) && buffer[firstItemPosition + 2] == (byte)(ExtCommand1) && buffer[firstItemPosition + 5] == (byte)(ExtCommand2 >> 8) && buffer[firstItemPosition + 4] == (byte)(ExtCommand2);
                }
            }
        }

        public bool StartsWith(string Message)
        {
            lock (this)
            {
                // Like EndsWith(string), this relies on ASCII giving one byte per character.
                if (Length < Message.Length)
                    return false;
            }

            ASCIIEncoding Ae = new ASCIIEncoding();
            byte[] MessageByteArray = Ae.GetBytes(Message);

            return StartsWith(MessageByteArray);
        }

        public bool SkipIfStartsWith(byte[] ByteArray)
        {
            if (StartsWith(ByteArray))
            {
                Skip(ByteArray.Length);
                return true;
            }

            return false;
        }


        public bool SkipIfStartsWith(UInt16 MainCommand)
        {
            if (StartsWith(MainCommand))
            {
                Skip(2);
                return true;
            }

            return false;
        }

        public bool SkipIfStartsWith(UInt16 ExtCommand1, UInt16 ExtCommand2)
        {
            if (StartsWith(ExtCommand1, ExtCommand2))
            {
                Skip(2 + 2);
                return true;
            }

            return false;
        }

        public bool SkipIfStartsWithCommand(UInt16 MainCommand)
        {
            if (StartsWithCommand(MainCommand))
            {
                Skip(2);
                return true;
            }

            return false;
        }

        public bool SeekCommandAndSkipBefore(UInt16 MainCommand, UInt16 ExtCommand1, UInt16 ExtCommand2)
        {
            lock (this)
            {
                int SkipCounter = 0;

                // Peek(Length) copies the whole unread content for logging on every call.
                Log.FlushHexData(this, this.Peek(Length), Length, "Buffer before skipping (" + Length + " bytes)");

                // This stops once fewer than 6 bytes remain, because a main command plus two
                // extended commands takes 6 bytes. If nothing matches, up to 5 trailing bytes are
                // left in the queue.
                while (Length >= 6)
                {

                    if (StartsWithCommand(MainCommand, ExtCommand1, ExtCommand2))
                    {
                        Log.DebugWriteLine(this, "Skipped " + SkipCounter + " items before the main command");
                        return true;
                    }

                    Skip(1);
                    SkipCounter++;
                }

            }

            return false;
        }

        public bool SkipIfStartsWithCommand(UInt16 ExtCommand1, UInt16 ExtCommand2)
        {
            if (StartsWithCommand(ExtCommand1, ExtCommand2))
            {
                Skip(2 + 2);
                return true;
            }

            return false;
        }

        public bool SkipIfStartsWith(string Message)
        {
            if (StartsWith(Message))
            {
                // Message.Length bytes are skipped, which equals the matched ASCII byte count.
                Skip(Message.Length);
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This only marks the instance as disposed. The buffer is released by the garbage
        /// collector.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            disposed = true;
        }

        /// <summary>
        /// Index 0 is the oldest unread byte. The index is relative to firstItemPosition, not to
        /// the start of the array.
        /// </summary>
        public byte this[int i]
        {
            get
            {
                lock (this)
                {
                    return buffer[firstItemPosition + i];
                }
            }
            set
            {
                lock (this)
                {
                    buffer[firstItemPosition + i] = value;
                }
            }
        }
    }
}
