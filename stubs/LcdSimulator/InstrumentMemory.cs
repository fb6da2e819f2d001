// Stands in for the LCD simulator (the maker's separate program simulating one instrument): the
// simulated instrument's record memory. The records are built when the instrument starts, from its
// clock and computed signals, laid out in the instrument's native record structures.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;

namespace LcdSimulator
{
    /// <summary>
    /// The record list (REC_ENTRY and REC_SPEC per record) and the record data in flash memory.
    /// The first seven entries are the instrument's system slots, which stay free here.
    /// </summary>
    public class InstrumentMemory
    {
        public const int SystemEntries = 7;

        /// <summary>
        /// Bytes of flash memory, as many as PowerView asks for in a memory dump.
        /// </summary>
        public const int FlashSize = 8650752;

        private const ushort RecTypeFree = 0x7FFF;
        private const ushort RecTypeStandardIp = 0x0113;
        private const ushort RecTypeWaveHarm = 0x0230;
        private const ushort MeasTypeFourWire = 0x2000;
        private const ushort StopManual = 2;

        /// <summary>
        /// Phase words 0 of each phase: bit 0 the phase voltage, bit 3 the phase current.
        /// </summary>
        private const ushort PhaseUI = 0x0009;

        /// <summary>
        /// Clamp code and ratio of the phase clamps (the clamp setup's native code and CT): primary
        /// multiplier 1 (bits 12-15), clamp 1, which with CT 1 gives 0.1 A per count.
        /// </summary>
        private const ushort ClampCode = 0x1001;
        private const ushort ClampCt = 1;

        private const int IntervalSeconds = 600;
        private const int IntervalsPerDay = 24 * 3600 / IntervalSeconds;
        private const int WaveSamples = 1024;
        private const ushort WaveGain = 1024;

        private class Record
        {
            public PQ100Native.REC_ENTRY Entry;
            public PQ100Native.REC_SPEC Spec;
            public byte[] Data;
        }

        private readonly List<Record> _records = new List<Record>();
        private uint _nextAddress;
        private byte[] _flashImage;

        public InstrumentMemory(DateTime now)
        {
            uint clock = UnixSeconds(now);
            // The last whole day of 10-minute intervals before the instrument started, then a
            // snapshot of the waveforms taken at start.
            uint end = clock - clock % IntervalSeconds;
            AddIntervalRecord(end - IntervalsPerDay * IntervalSeconds, IntervalsPerDay);
            AddWaveformSnapshot(clock);
        }

        /// <summary>
        /// Seconds since 1970 of the instrument's wall clock, as the records store time.
        /// </summary>
        public static uint UnixSeconds(DateTime time)
        {
            return (uint)(time - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public int RecordCount
        {
            get { return _records.Count; }
        }

        /// <summary>
        /// Entries of the whole list: the system slots, then one per record.
        /// </summary>
        public int EntryCount
        {
            get { return SystemEntries + _records.Count; }
        }

        public void Clear()
        {
            _records.Clear();
            _nextAddress = 0;
            _flashImage = null;
        }

        /// <summary>
        /// One list entry as the instrument sends it: REC_ENTRY followed by REC_SPEC.
        /// </summary>
        public byte[] GetEntry(int entryNumber)
        {
            if (entryNumber < SystemEntries)
            {
                var free = NewEntry((ushort)entryNumber, RecTypeFree, 0, 0);
                return Join(Bytes(free), Bytes(new PQ100Native.REC_SPEC()));
            }
            Record record = _records[entryNumber - SystemEntries];
            return Join(Bytes(record.Entry), Bytes(record.Spec));
        }

        /// <summary>
        /// The data of the record at an entry, null for a free slot or an entry not in the list.
        /// </summary>
        public byte[] GetRecordData(int entryNumber)
        {
            int index = entryNumber - SystemEntries;
            return index >= 0 && index < _records.Count ? _records[index].Data : null;
        }

        /// <summary>
        /// The whole flash memory: the records at their addresses, the rest erased. It is built
        /// once for the blocks of a dump, and again after the records change.
        /// </summary>
        public byte[] GetFlashImage()
        {
            if (_flashImage == null)
            {
                _flashImage = new byte[FlashSize];
                for (int i = 0; i < FlashSize; i++)
                {
                    _flashImage[i] = 0xFF;
                }
                foreach (Record record in _records)
                {
                    Buffer.BlockCopy(record.Data, 0, _flashImage, (int)record.Entry.dptrStart, record.Data.Length);
                }
            }
            return _flashImage;
        }

        /// <summary>
        /// A standard interval record of U and I in each phase: per interval IP_START, then the
        /// average, minimum and maximum of U1, I1, U2, I2, U3, I3 in tenths of V and A.
        /// </summary>
        private void AddIntervalRecord(uint start, int intervals)
        {
            ushort recNo = (ushort)(_records.Count + 1);
            var parts = new List<byte[]>();
            parts.Add(Bytes(new PQ100Native.REC_START { cookie = ParserConstants.COOKIE_STARTREC, rec_no = recNo, time = start, rec_type = RecTypeStandardIp }));
            for (int i = 0; i < intervals; i++)
            {
                uint time = (uint)(start + i * IntervalSeconds);
                parts.Add(Bytes(new PQ100Native.IP_START { cookie = ParserConstants.COOKIE_IPSTART, time = time }));
                for (int phase = 0; phase < 3; phase++)
                {
                    parts.Add(Bytes(Rms(Voltage(time, phase), Voltage(time, phase) * 0.01)));
                    parts.Add(Bytes(Rms(Current(time, phase), Current(time, phase) * 0.2)));
                }
            }
            parts.Add(Bytes(new PQ100Native.REC_END { cookie = ParserConstants.COOKIE_ENDREC, rec_no = recNo, rec_type = RecTypeStandardIp }));

            var spec = new PQ100Native.REC_SPEC();
            spec.ipRec.ipsel.ph_00 = PhaseUI;
            spec.ipRec.ipsel.ph_10 = PhaseUI;
            spec.ipRec.ipsel.ph_20 = PhaseUI;
            spec.ipRec.ipnumber = (uint)intervals;
            spec.ipRec.iplen = IntervalSeconds * 1000;
            // Nominal voltage in 0.1 V, thresholds in 0.1 % of it, as the event settings give them.
            spec.ipRec.unom = 2300;
            spec.ipRec.swellPerc = 100;
            spec.ipRec.dipPerc = 100;
            spec.ipRec.interPerc = 50;
            Store(recNo, RecTypeStandardIp, start, (uint)(start + intervals * IntervalSeconds), spec, Join(parts.ToArray()));
        }

        /// <summary>
        /// A snapshot of 1024 samples (ten 50 Hz periods) of U1, U2, U3, I1, I2, I3: WF_START, then
        /// the samples of each channel, 0.1 V or A per count at the gain given in REC_SPEC.
        /// </summary>
        private void AddWaveformSnapshot(uint time)
        {
            ushort recNo = (ushort)(_records.Count + 1);
            var wfStart = new PQ100Native.WF_START
            {
                cookie = ParserConstants.COOKIE_WAVESTART, wavNo = 1, len = WaveSamples, chNo = 6, time = time,
                // 200 ms of samples at the 20 MHz processor clock; 50 Hz in 1/500 Hz.
                tRel = (ushort)(ushort.MaxValue - 200.0 * 20000 / WaveSamples), freq = 50 * 500
            };
            var samples = new List<byte[]>
            {
                Bytes(new PQ100Native.REC_START { cookie = ParserConstants.COOKIE_STARTREC, rec_no = recNo, time = time, rec_type = RecTypeWaveHarm }),
                Bytes(wfStart)
            };
            for (int channel = 0; channel < 6; channel++)
            {
                int phase = channel % 3;
                double rms = channel < 3 ? Voltage(time, phase) : Current(time, phase);
                // Voltages carry a 5 % fifth harmonic, currents 20 % third and 10 % fifth.
                double h3 = channel < 3 ? 0 : 0.2, h5 = channel < 3 ? 0.05 : 0.1;
                double lag = channel < 3 ? 0 : Math.PI / 6;
                var wave = new short[WaveSamples];
                for (int n = 0; n < WaveSamples; n++)
                {
                    double angle = 2 * Math.PI * 10 * n / WaveSamples - phase * 2 * Math.PI / 3 - lag;
                    double value = Math.Sqrt(2) * rms * (Math.Sin(angle) + h3 * Math.Sin(3 * angle) + h5 * Math.Sin(5 * angle));
                    wave[n] = (short)Math.Round(value * 10);
                }
                var bytes = new byte[WaveSamples * 2];
                Buffer.BlockCopy(wave, 0, bytes, 0, bytes.Length);
                samples.Add(bytes);
            }
            samples.Add(Bytes(new PQ100Native.REC_END { cookie = ParserConstants.COOKIE_ENDREC, rec_no = recNo, rec_type = RecTypeWaveHarm }));

            var spec = new PQ100Native.REC_SPEC();
            spec.wfRec.wavnumber = 1;
            spec.wfRec.chNum = 6;
            spec.wfRec.len = WaveSamples;
            spec.wfRec.sel = 0x77;
            spec.wfRec.time = time;
            spec.wfRec.gainU_L1 = spec.wfRec.gainU_L2 = spec.wfRec.gainU_L3 = WaveGain;
            spec.wfRec.gainI_L1 = spec.wfRec.gainI_L2 = spec.wfRec.gainI_L3 = WaveGain;
            Store(recNo, RecTypeWaveHarm, time, time, spec, Join(samples.ToArray()));
        }

        private void Store(ushort recNo, ushort recType, uint start, uint stop, PQ100Native.REC_SPEC spec, byte[] data)
        {
            PQ100Native.REC_ENTRY entry = NewEntry(recNo, recType, start, stop);
            entry.dptrStart = _nextAddress;
            entry.dptrEnd = _nextAddress + (uint)data.Length;
            entry.rec_crc = Conversion.GetCRC16(data);
            _nextAddress = entry.dptrEnd;
            _records.Add(new Record { Entry = entry, Spec = spec, Data = data });
        }

        private static PQ100Native.REC_ENTRY NewEntry(ushort recNo, ushort recType, uint start, uint stop)
        {
            return new PQ100Native.REC_ENTRY
            {
                rec_no = recNo, rec_type = recType, prgStartTime = start, prgStopTime = stop, stopType = StopManual,
                vt = 1, ct = ClampCt, v10_ctN = 1, meastype = MeasTypeFourWire, actStartTime = start, actStopTime = stop,
                firm_data = SimulatedInstrument.Company, serial_no = SimulatedInstrument.SerialNumber,
                instrument = SimulatedInstrument.Model, user_data = "", Iclamp = ClampCode, v10_Iclamp_N = ClampCode,
                hw_version = SimulatedInstrument.HardwareVersion, fw_version = SimulatedInstrument.FirmwareVersion,
                v10_build_no = SimulatedInstrument.BuildNumber
            };
        }

        /// <summary>
        /// Phase voltage in V: 230 V with a daily swing of 2 % and a small offset per phase.
        /// </summary>
        private static double Voltage(uint time, int phase)
        {
            return 230 * (1 + 0.02 * Math.Sin(2 * Math.PI * (time % 86400) / 86400.0) + 0.004 * (phase - 1));
        }

        /// <summary>
        /// Phase current in A: a load of 40 A rising to 65 A in the day, phases unequally loaded.
        /// </summary>
        private static double Current(uint time, int phase)
        {
            double day = Math.Max(0, Math.Sin(Math.PI * ((time % 86400) / 86400.0 - 0.25) * 2));
            return (40 + 25 * day) * (1 - 0.1 * phase);
        }

        private static PQ100Native.IP_REC Rms(double value, double spread)
        {
            var rec = new PQ100Native.IP_REC();
            rec.rms.avg = (ushort)Math.Round(value * 10);
            rec.rms.min = (ushort)Math.Round((value - spread) * 10);
            rec.rms.max = (ushort)Math.Round((value + spread) * 10);
            return rec;
        }

        public static byte[] Bytes(object s)
        {
            var bytes = new byte[Marshal.SizeOf(s)];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(s, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            return bytes;
        }

        public static byte[] Join(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] part in parts)
            {
                all.AddRange(part);
            }
            return all.ToArray();
        }
    }
}
