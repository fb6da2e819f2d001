/*
 * Converts between VoltScanner byte encodings and managed values: split-year date and time, the
 * four-bit basic settings value, event type codes, 24-bit big-endian numbers and an additive byte
 * checksum. Each encode method produces values its matching decode method reads back, except that
 * milliseconds are not encoded.
 */
using System;

namespace Elsalix.PowerView.Instrument
{
    internal class VoltScannerNativeMethods
    {
        /// <summary>
        /// The year arrives in two parts, so yearHi 20 and yearLo 5 combine as 20 * 100 + 5; fff is
        /// the millisecond part. Out-of-range parts make the DateTime constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime DecodeDateTime(int yearHi, int yearLo, int month, int day, int hh, int mm, int ss, int fff)
        {
            return new DateTime(yearHi * 100 + yearLo, month, day, hh, mm, ss, fff, DateTimeKind.Local);
        }

        /// <summary>
        /// Emits seven bytes in the order DecodeDateTime takes its first seven arguments.
        /// Milliseconds are dropped, so a round trip loses sub-second precision.
        /// </summary>
        public byte[] EncodeDateTime(DateTime time)
        {
            return new byte[] {
                                  (byte)(time.Year / 100),
                                  (byte)(time.Year % 100),
                                  (byte)time.Month,
                                  (byte)time.Day,
                                  (byte)time.Hour,
                                  (byte)time.Minute,
                                  (byte)time.Second
                              };
        }

        /// <summary>
        /// Bit 0 sets Periodics mode, bit 1 sets 60 Hz, bit 2 sets 120 V and bit 3 sets Circular
        /// memory. A cleared bit selects the other option, and higher bits are ignored. For
        /// example, value 5 gives Periodics, 50 Hz, 120 V and Linear.
        /// </summary>
        public VSBasicSettings DecodeBasicSettings(ushort value)
        {
            return new VSBasicSettings()
                {
                    Mode = ((value & 1) > 0) ? Elsalix.PowerView.PQ.VSMode.Periodics : Elsalix.PowerView.PQ.VSMode.Events,
                    Frequency = ((value & 2) > 0) ? Elsalix.PowerView.PQ.VSFrequency.Freq60 : Elsalix.PowerView.PQ.VSFrequency.Freq50,
                    Voltage =  ((value & 4) > 0) ? Elsalix.PowerView.PQ.VSVoltage.Volt120 : Elsalix.PowerView.PQ.VSVoltage.Volt230,
                    Memory = ((value & 8) > 0) ? Elsalix.PowerView.PQ.VSMemory.Circular : Elsalix.PowerView.PQ.VSMemory.Linear
                };
        }

        /// <summary>
        /// Sets only the low four bits, mirroring DecodeBasicSettings; for example, Periodics with
        /// Circular memory gives 1 | 8 = 9. Any other enum value leaves its bit clear and so
        /// decodes back as the alternative option.
        /// </summary>
        public byte EncodeBasicSettings(VSBasicSettings settings)
        {
            ushort retval = 0;
            if (settings.Mode == Elsalix.PowerView.PQ.VSMode.Periodics)
                retval |= 1;

            if (settings.Frequency == Elsalix.PowerView.PQ.VSFrequency.Freq60)
                retval |= 2;

            if (settings.Voltage == Elsalix.PowerView.PQ.VSVoltage.Volt120)
                retval |= 4;

            if (settings.Memory == Elsalix.PowerView.PQ.VSMemory.Circular)
                retval |= 8;

            return (byte) retval;
        }

        #region Event related

        /// <summary>
        /// Maps an event type code to a VSEventInfo. Its first argument is a compact index from 0
        /// to 8, except for the two special codes, which keep the raw code.
        /// </summary>
        public VSEventInfo DecodeEventType(ushort evType)
        {
            // This check runs before the bit tests because those tests would classify these codes
            // otherwise. Code 9 has bits 2–3 equal to 2 (the ZV branch); code 44 has them equal to
            // 3 with bit 1 clear (the OHD branch).
            if (evType == 9 || evType == 44)
                return new VSEventInfo(
                    evType,
                    Elsalix.PowerView.PQ.EventType.Swell,
                    1,
                    265,
                    500);

            // Bits 2 and 3 choose the group, and each group then tests its own bits. For example,
            // 13 has bits 2–3 equal to 3 and bit 1 clear, so it decodes as index 7.
            switch ((evType & 12) >> 2)
            {
                case 0: // Voltage in rms
                    // Bits 6 and 7 pick one of four outcomes; for example, 128 gives 2.
                    switch ((evType & 192) >> 6)
                    {
                        case 0: // New swell
                            return new VSEventInfo(
                                0,
                                Elsalix.PowerView.PQ.EventType.Swell,
                                1,
                                2597,
                                2599);
                        case 1: // New Interruption
                            return new VSEventInfo(
                                1,
                                Elsalix.PowerView.PQ.EventType.Interruption,
                                1,
                                2597,
                                2599);
                        case 2: // Completed swell
                            return new VSEventInfo(
                                2,
                                Elsalix.PowerView.PQ.EventType.Swell,
                                0,
                                2597,
                                2599);
                        case 3: // Completed Interruption
                            return new VSEventInfo(
                                3,
                                Elsalix.PowerView.PQ.EventType.Interruption,
                                0,
                                2597,
                                2599);
                    }
                    break;
                case 1: // Voltage in peak
                    // Only bit 0 matters in this group: 4 decodes as index 4 and 5 as index 5.
                    switch (evType & 1)
                    {
                        case 0: // OVP
                            return new VSEventInfo(
                                4,
                                Elsalix.PowerView.PQ.EventType.TransientPlus,
                                1,
                                265,
                                32768);
                        case 1: // OVT
                            return new VSEventInfo(
                                5,
                                Elsalix.PowerView.PQ.EventType.Swell,
                                1,
                                265,
                                500);
                    }
                    break;
                // No further bits are tested, so every code with bits 2–3 equal to 2 decodes to
                // the same event.
                case 2: // ZV
                    return new VSEventInfo(
                        6,
                        Elsalix.PowerView.PQ.EventType.Swell,
                        0,
                        155,
                        500);
                case 3: // V-THD
                    // Only bit 1 separates the two outcomes; other bits are ignored.
                    switch ((evType & 2) >> 1)
                    {
                        case 0:// OHD
                            return new VSEventInfo(
                                7,
                                Elsalix.PowerView.PQ.EventType.RapidVoltageChange,
                                0,
                                64,
                                100);
                        case 1: // OZV
                            return new VSEventInfo(
                                8,
                                Elsalix.PowerView.PQ.EventType.Interruption,
                                0,
                                64,
                                100);
                    }
                    break;
            }
            return null;
        }

        #endregion
        #region Other

        /// <summary>
        /// Combines three bytes, most significant first, so 1, 2, 3 give 65536 + 512 + 3 = 66051.
        /// The largest result, 16777215, fits in an int.
        /// </summary>
        public int BytesToDec(byte b1, byte b2, byte b3)
        {
            return (b1 << 16) + (b2 << 8) + b3;
        }

        /// <summary>
        /// Sums the whole array; null data throws NullReferenceException when Length is read.
        /// </summary>
        public byte GetChecksum(byte[] data)
        {
            return GetChecksum(data, data.Length);
        }

        /// <summary>
        /// Adds the first length bytes into a byte, which wraps modulo 256 in the default unchecked
        /// context, so 200 and 100 give 44. A length of 0 gives 0, and a length beyond the array
        /// throws IndexOutOfRangeException.
        /// </summary>
        public byte GetChecksum(byte[] data, int length)
        {
            byte chk = 0;
            for (int i = 0; i < length; ++i)
                chk += data[i];

            return chk;
        }
        #endregion
    }

    /// <summary>
    /// Mode, Frequency and Memory start at their enum defaults, while Voltage starts at Volt120.
    /// </summary>
    public class VSBasicSettings
    {
        /// <summary>
        /// Each property wraps its field with no validation; these are the values
        /// EncodeBasicSettings reads and DecodeBasicSettings fills.
        /// </summary>
        private Elsalix.PowerView.PQ.VSMode _mode;
        public Elsalix.PowerView.PQ.VSMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        private Elsalix.PowerView.PQ.VSFrequency _freq;
        public Elsalix.PowerView.PQ.VSFrequency Frequency
        {
            get { return _freq; }
            set { _freq = value; }
        }

        private Elsalix.PowerView.PQ.VSVoltage _volt = PQ.VSVoltage.Volt120;
        public Elsalix.PowerView.PQ.VSVoltage Voltage
        {
            get { return _volt; }
            set { _volt = value; }
        }

        private Elsalix.PowerView.PQ.VSMemory _mem;
        public Elsalix.PowerView.PQ.VSMemory Memory
        {
            get { return _mem; }
            set { _mem = value; }
        }
    }
}
