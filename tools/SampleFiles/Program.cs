/*
 * Generates the Analyzer's sample files from synthetic signals. Main takes the output folder from
 * its first argument, or the current folder. It first rewrites the clamp data of an existing
 * Sample.pwv in place, then builds six records and hands each to Save. The Signals region supplies
 * closed-form load, voltage, current and harmonic curves as functions of the hour or the load.
 * Instrument, Settings and NewRecord build a record's frame. VoltageQuality, Inrush and Waveform
 * fill its time axis and channels. Save post-processes the record, wraps it in its own PQData with
 * a site, and writes it. Each record builder creates its own instrument and settings, which Save
 * then adds to that file's lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using InstrumentProperties = Elsalix.PowerView.Instrument.InstrumentProperties;

namespace PowerView.SampleFiles
{
    /// <summary>
    /// Writes the Analyzer's sample files (006_ElsalixPowerViewAnalyzer/Samples/SampleData*.pwv):
    /// one record of each kind the Analyzer shows, built from plain signals the way a download
    /// leaves it (instrument, settings with nominal values and clamp data, the instrument's own
    /// post-processing), then saved by the program's own file manager; Sample.pwv gets the clamp
    /// data of its current channels.
    /// Build and run:  dotnet build tools/SampleFiles &amp;&amp;
    ///   mono tools/SampleFiles/bin/Debug/SampleFiles.exe 006_ElsalixPowerViewAnalyzer/Samples
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The nominal voltage also serves as the baseline of PhaseVoltage, so the signals stay
        /// near the value written into the settings.
        /// </summary>
        private const double Nominal = 230;
        private const double Frequency = 50;
        /// <summary>
        /// Day has no time part, so it is midnight, and every timestamp below is an offset from it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2);

        private static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : ".";
            // Sample.pwv is read and rewritten, not created, so it must already exist in the
            // folder.
            AddClampData(Path.Combine(folder, "Sample.pwv"));
            Save(folder, "SampleData.pwv", VoltageQuality(RecordMainType.PowerQualityEN50160, "Voltage quality EN 50160"));
            Save(folder, "SampleData2.pwv", VoltageQuality(RecordMainType.PowerQualityGOST, "Voltage quality GOST"));
            // 1024 samples at 5120 samples per second span 200 ms, which is ten 50 Hz cycles.
            Save(folder, "SampleData3.pwv", Waveform(RecordSubType.None, "Waveform snapshot", 1024, Day.AddHours(12)));
            Save(folder, "SampleData4.pwv", Inrush());
            // The fast waveform starts in the same second as the voltage quality record's dip on
            // L2.
            Save(folder, "SampleData5.pwv", Waveform(RecordSubType.Triggered, "Fast waveform", 8192, Day.AddHours(7).AddMinutes(32).AddSeconds(10)));
            Save(folder, "SampleData6.pwv", Waveform(RecordSubType.Transient, "Transient", 4096, Day.AddHours(9).AddMinutes(41)));
        }

        #region Signals

        /// <summary>
        /// Daily load in 0..1: night base, a morning and an evening peak.
        /// </summary>
        private static double Load(double hour)
        {
            // Gaussian peaks at 10.5 h and 19 h on a 0.25 base. Load(3) ≈ 0.25, Load(10.5) ≈ 0.70,
            // Load(19) ≈ 0.85, and the curve never reaches 1.
            return 0.25 + 0.45 * Math.Exp(-Math.Pow((hour - 10.5) / 2.5, 2)) + 0.6 * Math.Exp(-Math.Pow((hour - 19) / 2, 2));
        }

        private static double PhaseVoltage(int phase, double load)
        {
            // 233 V minus 9 V per unit of load, and 1.2 V less for each phase after L1. For
            // example, L1 at load 0.25 gives 230.75 V and L3 at load 0.85 gives about 222.95 V.
            return Nominal + 3 - 9 * load - (phase - 1) * 1.2;
        }

        private static double PhaseCurrent(int phase, double load)
        {
            // L2 carries 160 A per unit of load, L1 8 % less and L3 8 % more. For example, L1 at
            // Load(19) ≈ 0.85 gives about 125 A.
            return 160 * load * (1 + 0.08 * (phase - 2));
        }

        /// <summary>
        /// Harmonic n of a phase voltage in percent of its fundamental: the 5th follows the load
        /// above the EN 50160 limit of 6 % in the evening, the 15th stays above its 0.5 % limit,
        /// the others stay within theirs.
        /// </summary>
        private static double VoltageHarmonicPercent(int n, double load)
        {
            switch (n)
            {
                case 3: return 0.8 + 0.6 * load;
                // The 5th harmonic passes 6 % once load exceeds about 0.67. At Load(19) ≈ 0.85 it
                // reaches about 7.1 %.
                case 5: return 2 + 6 * load;
                case 7: return 1 + 1.5 * load;
                case 11: return 0.6 + 0.8 * load;
                case 13: return 0.4 + 0.6 * load;
                case 15: return 0.7;
                // Every order without its own case gets 0.1 % if even and 0.2 % if odd.
                default: return n % 2 == 0 ? 0.1 : 0.2;
            }
        }

        private static double CurrentHarmonicPercent(int n)
        {
            switch (n)
            {
                case 3: return 18;
                case 5: return 12;
                case 7: return 7;
                case 9: return 3;
                case 11: return 4;
                case 13: return 2.5;
                // The current harmonics are fixed and do not follow the load. Unlisted even orders
                // get 0.3 % and unlisted odd orders 0.8 %.
                default: return n % 2 == 0 ? 0.3 : 0.8;
            }
        }

        #endregion

        #region Download frame

        private static PQInstrument Instrument()
        {
            var instrument = new PQInstrument
            {
                Model = "PQ-110", Company = "Sample", SerialNumber = "10012345", UserData = "",
                HardwareVersionSimple = 10, FirmwareVersionSimple = 115, BuildVersionSimple = 700, BuildVersionSimpleSpecified = true,
                HardwareVersionExtended = "1.0", FirmwareVersionExtended = "11.5", BuildVersionExtended = "700",
                DateManufactured = new DateTime(2025, 6, 1), Description = "", LastConnected = Day.AddDays(1).AddHours(9),
                LastConnectionType = "Usb"
            };
            // Family and Name are derived from the fields set in the initializer, so they are
            // assigned after it.
            instrument.Family = InstrumentProperties.GetInstrumentFamily(instrument);
            instrument.Name = InstrumentProperties.GetDefaultInstrumentName(instrument);
            return instrument;
        }

        /// <summary>
        /// Settings of a four-wire 230 V / 50 Hz record with 100 A probes (clamp code 0x110B, ct
        /// 100), decoded by the instrument's own clamp calculator.
        /// </summary>
        private static PQRecordSetting Settings(PQInstrument instrument, double intervalSeconds)
        {
            var settings = new PQRecordSetting
            {
                NominalVoltage = Nominal, NominalFrequency = Frequency, NominalCurrent = 100,
                SwellPercentage = 10, DipPercentage = 10, InterruptPercentage = 5,
                WiringConfiguration = WiringConfiguration.FourWire, PhaseWiring = PhaseWiring.FourWire,
                IntervalDuration = intervalSeconds
            };
            // One calculator serves all three phases. Each clamp gets its PhaseNumber after the
            // call so that it matches its ratio entries.
            var clamps = new PQ100ClampDataCalculator();
            for (int phase = 1; phase <= 3; phase++)
            {
                // One voltage ratio and one current ratio per phase, numbered 1 to 3 like the
                // channels.
                settings.VoltageRatios.Add(new PQChannelRatio(phase, 500, 1));
                settings.CurrentRatios.Add(new PQChannelRatio(phase, 100, 1));
                PQClampData clamp = clamps.GetSingleClampData(0x110B, 100, (ushort)instrument.HardwareVersionSimple, 100);
                clamp.PhaseNumber = phase;
                settings.ClampData.Add(clamp);
            }
            return settings;
        }

        /// <summary>
        /// Gives the current channels of an existing sample their current ranges and clamp data, as
        /// a download leaves them.
        /// </summary>
        private static void AddClampData(string fileName)
        {
            // The file is read with the XML serializer and written back with PQFileManager to the
            // same path.
            PQData data = new PQDataFileSerializer().XmlDeserialize(fileName).PQData;
            var clamps = new PQ100ClampDataCalculator();
            foreach (PQDataSingleRecord record in data.PQDataRecords)
            {
                PQRecordSetting settings = record.PQRecordProperties.ActualSettingsUsed;
                // The lists are cleared first, so running the tool again replaces the entries
                // instead of appending a second set.
                settings.CurrentRatios.Clear();
                settings.ClampData.Clear();
                // Only the phases that have current channels get a ratio and clamp data. The phase
                // number comes from each channel's QuantityInfo.
                foreach (PQChannel channel in record.PQRecord.GetChannels(QuantityType.Current))
                {
                    int phase = channel.QuantityInfo.PhaseNumber;
                    settings.CurrentRatios.Add(new PQChannelRatio(phase, 100, 1));
                    // The hardware version comes from the instrument stored with that particular
                    // record.
                    PQClampData clamp = clamps.GetSingleClampData(0x110B, 100, (ushort)record.PQRecordProperties.ActualInstrumentUsed.HardwareVersionSimple, 100);
                    clamp.PhaseNumber = phase;
                    settings.ClampData.Add(clamp);
                }
            }
            // The names are localized before saving, as Save does for the new records.
            PQDataManager.LocalizePQData(data);
            new PQFileManager(data).SaveToFile(fileName);
        }

        private static PQDataSingleRecord NewRecord(string name, RecordMainType mainType, RecordSubType subType, PQInstrument instrument, PQRecordSetting settings)
        {
            // Returns a record whose PQRecord is empty. The callers then add the time axis,
            // channels, events and counts.
            var record = new PQDataSingleRecord();
            PQRecordProperties properties = record.PQRecordProperties;
            properties.Name = name;
            properties.MainType = mainType;
            properties.SubType = subType;
            properties.RecordComplexity = RecordComplexity.Full;
            properties.ActualInstrumentUsed = instrument;
            properties.ActualSettingsUsed = settings;
            properties.RecordedBy = "Sample";
            properties.DownloadedBy = "Sample";
            properties.DownloadedWith = "PowerView";
            // The download time is one day and nine hours after Day, which is after every recorded
            // interval.
            properties.DateDownloaded = Day.AddDays(1).AddHours(9);
            properties.DateCreated = Day;
            properties.EntryNumber = 1;
            record.PQRecord = new PQRecord();
            return record;
        }

        private static PQChannel Channel(QuantityType quantity, int phase, params PQMeasurement[] measurements)
        {
            // Phase 0 gives a totals channel, as used for frequency and negative-sequence
            // unbalance. Any other number gives a per-phase channel.
            var channel = new PQChannel(new QuantityInfo(quantity, phase == 0 ? PhaseType.Totals : PhaseType.Phase, phase));
            foreach (PQMeasurement measurement in measurements)
            {
                channel.AddMeasurement(measurement);
            }
            return channel;
        }

        private static float[] Series(int count, Func<int, double> value)
        {
            // Evaluates the function at 0 through count − 1 and narrows each value to float.
            return Enumerable.Range(0, count).Select(i => (float)value(i)).ToArray();
        }

        /// <summary>
        /// Runs the instrument's own post-processing on the record, puts it in a file of its own
        /// with its site, and saves it as the program saves a download.
        /// </summary>
        private static void Save(string folder, string fileName, PQDataSingleRecord record)
        {
            PQRecordProperties properties = record.PQRecordProperties;
            // The post-processing is chosen by the record's instrument and runs before the record
            // joins a PQData.
            DataProcessing.CreateFrom(properties.ActualInstrumentUsed).PostProcessing.ExecuteAll(record);

            // The file's PQData holds exactly this record, together with its instrument, settings
            // and site.
            var data = new PQData();
            data.PQDataProperties.Author = "Sample";
            data.PQInstruments.Add(properties.ActualInstrumentUsed);
            data.PQRecordSettings.Add(properties.ActualSettingsUsed);
            var site = new PQSite { Name = "Sample site" };
            data.PQSites.Add(site);
            // The record refers to the same site object that is added to the file's site list.
            properties.ActualSiteUsed = site;
            data.PQDataRecords.Add(record);
            // This runs after the record is attached, so it sees the complete file contents.
            PQDataManager.PostProcess(data);
            // The names and versions that opening the file gives it are written with it, so it
            // opens unchanged.
            PQDataManager.LocalizePQData(data);
            new PQFileManager(data).SaveToFile(Path.Combine(folder, fileName));
        }

        #endregion

        #region Records

        /// <summary>
        /// A day of 10-minute intervals of a voltage quality record: voltages, currents,
        /// frequency, THD, harmonics and interharmonics, flicker, unbalance, current demand, with a
        /// dip, a swell and a short interruption, a user alarm on the current and the standard's
        /// criteria.
        /// </summary>
        private static PQDataSingleRecord VoltageQuality(RecordMainType mainType, string name)
        {
            // 144 ten-minute intervals make 24 hours.
            const int count = 144;
            PQInstrument instrument = Instrument();
            PQRecordSetting settings = Settings(instrument, 600);
            bool gost = mainType == RecordMainType.PowerQualityGOST;
            var record = NewRecord(name, mainType, gost ? RecordSubType.GOST : RecordSubType.EN50160, instrument, settings);
            PQRecordProperties properties = record.PQRecordProperties;
            // Each timestamp marks the end of its interval, from Day + 10 min to Day + 24 h. The
            // start time is therefore Day and the stop time times[143].
            DateTime[] times = Enumerable.Range(1, count).Select(i => Day.AddMinutes(10 * i)).ToArray();
            properties.ActualStartTime = properties.ProgramStartTime = properties.DownloadedStartTime = Day;
            properties.ActualStopTime = properties.ProgramStopTime = properties.DownloadedStopTime = times[count - 1];
            properties.NumberOfIntervals = count;
            record.PQTimeAxis = new PQTimeAxis(times) { Representation = Representation.ActualValues };

            // The load of an interval is taken at its midpoint in hours. For example, i = 0 gives
            // 5 minutes and i = 143 gives about 23.92 h.
            Func<int, double> load = i => Load((i + 0.5) / 6);
            DateTime dip = Day.AddHours(7).AddMinutes(32).AddSeconds(10.25);
            DateTime swell = Day.AddHours(15).AddMinutes(10).AddSeconds(3);
            DateTime interruption = Day.AddHours(3).AddMinutes(15).AddSeconds(40);
            // Truncates minutes since Day to an interval index. The dip at 7:32:10 falls in 45,
            // the swell at 15:10:03 in 91, and the interruption at 3:15:40 in 19.
            Func<DateTime, int> intervalOf = t => (int)((t - Day).TotalMinutes / 10);

            PQRecord pq = record.PQRecord;
            for (int phase = 1; phase <= 3; phase++)
            {
                // A copy of the loop variable for the lambdas below.
                int ph = phase;
                float[] u = Series(count, i => PhaseVoltage(ph, load(i)));
                // The minimum sits 2 V plus 3 V per unit of load below the average, and the
                // maximum 2 V above it.
                float[] uMin = Series(count, i => u[i] - 2 - 3 * load(i));
                float[] uMax = Series(count, i => u[i] + 2);
                // Interruption and dip only lower the minimum, and the swell only raises the
                // maximum. The averages keep the smooth curve. These values repeat the event
                // values listed below.
                uMin[intervalOf(interruption)] = 3;
                if (ph == 2) uMin[intervalOf(dip)] = 161;
                if (ph == 1) uMax[intervalOf(swell)] = 262;
                pq.AddChannel(Channel(QuantityType.Voltage, ph, new PQMeasurement(IntervalType.RmsAvg, Unit.Volts, u),
                    new PQMeasurement(IntervalType.RmsMin, Unit.Volts, uMin), new PQMeasurement(IntervalType.RmsMax, Unit.Volts, uMax)));

                // The current minimum is 0.8 and the maximum 1.25 times the average.
                float[] current = Series(count, i => PhaseCurrent(ph, load(i)));
                pq.AddChannel(Channel(QuantityType.Current, ph, new PQMeasurement(IntervalType.RmsAvg, Unit.Amps, current),
                    new PQMeasurement(IntervalType.RmsMin, Unit.Amps, Series(count, i => current[i] * 0.8)),
                    new PQMeasurement(IntervalType.RmsMax, Unit.Amps, Series(count, i => current[i] * 1.25))));

                double[] harmonics = Enumerable.Range(2, 39).Select(n => VoltageHarmonicPercent(n, 0)).ToArray();
                // THD is the root-sum-square of orders 2 to 40 (Range(2, 39)). At load 0 this
                // comes to about 2.7 %.
                pq.AddChannel(Channel(QuantityType.VoltageTHD, ph, new PQMeasurement(IntervalType.THDpercAvg, Unit.Percent,
                    Series(count, i => Math.Sqrt(Enumerable.Range(2, 39).Sum(n => Math.Pow(VoltageHarmonicPercent(n, load(i)), 2)))))));
                // The current THD is constant because its harmonics do not depend on load. The
                // root-sum-square of orders 2 to 40 is about 23.6 %.
                double currentThd = Math.Sqrt(Enumerable.Range(2, 39).Sum(n => Math.Pow(CurrentHarmonicPercent(n), 2)));
                pq.AddChannel(Channel(QuantityType.CurrentTHD, ph, new PQMeasurement(IntervalType.THDpercAvg, Unit.Percent, Series(count, i => currentThd))));
                // Current distortion in amps (5-second maxima) and the 5-minute demand current
                // that the TDD is referred to.
                pq.AddChannel(Channel(QuantityType.Waveform_ITHD, ph, new PQMeasurement(IntervalType.Aggregation5SecMax, Unit.Amps,
                    Series(count, i => current[i] * 1.25 * currentThd / 100))));
                // The demand current runs at 1.1 times the average current.
                pq.AddChannel(Channel(QuantityType.RMS_IDemand, ph, new PQMeasurement(IntervalType.IDemand5MinAvg, Unit.Amps,
                    Series(count, i => current[i] * 1.1))));

                // Voltage harmonics and interharmonics of orders 1 to 25 share the loop index.
                for (int n = 1; n <= 25; n++)
                {
                    int h = n;
                    var harmonic = new PQChannel(new QuantityInfo(QuantityType.VoltageHarmonic, PhaseType.Phase, ph, IntervalType.Undefined, h));
                    harmonic.AddMeasurement(new PQMeasurement(IntervalType.HarmAvgOn, Unit.Volts,
                        Series(count, i => h == 1 ? u[i] : u[i] * VoltageHarmonicPercent(h, load(i)) / 100)));
                    harmonic.AddMeasurement(new PQMeasurement(IntervalType.HarmMax, Unit.Volts,
                        Series(count, i => h == 1 ? uMax[i] : u[i] * 1.2 * VoltageHarmonicPercent(h, load(i)) / 100)));
                    pq.AddChannel(harmonic);
                    var inter = new PQChannel(new QuantityInfo(QuantityType.VoltageInterHarmonic, PhaseType.Phase, ph, IntervalType.Undefined, h));
                    // The interharmonic percentage falls with order. For example, order 1 at load
                    // 0.85 is 0.135 %.
                    inter.AddMeasurement(new PQMeasurement(IntervalType.HarmAvgPerc, Unit.Percent, Series(count, i => 0.05 + 0.1 * load(i) / h)));
                    pq.AddChannel(inter);
                }

                // The dip interval adds 1.1 to L2's short-term flicker only.
                pq.AddChannel(Channel(QuantityType.FlickerPST, ph, new PQMeasurement(IntervalType.RmsAvg, Unit.None,
                    Series(count, i => 0.35 + 0.5 * load(i) + (i == intervalOf(dip) && ph == 2 ? 1.1 : 0)))));
                // i − i % 12 holds the load of the first interval of each 12-interval block, so
                // the long-term flicker steps every two hours.
                pq.AddChannel(Channel(QuantityType.FlickerPLT, ph, new PQMeasurement(IntervalType.RmsAvg, Unit.None,
                    Series(count, i => 0.3 + 0.45 * load(i - i % 12)))));
            }
            // The frequency stays within about ±0.07 Hz of 50 Hz.
            pq.AddChannel(Channel(QuantityType.Frequency, 0, new PQMeasurement(IntervalType.RmsAvg, Unit.Hertz,
                Series(count, i => Frequency + 0.04 * Math.Sin(i / 9.0) - 0.03 * load(i)))));
            // Negative-sequence unbalance rises with load, to about 1.1 % at load 0.85.
            pq.AddChannel(Channel(QuantityType.VoltageUnsymmetryNegative, 0, new PQMeasurement(IntervalType.RmsAvg, Unit.Percent,
                Series(count, i => 0.4 + 0.8 * load(i)))));

            // Events as the instrument lists them, one per phase; post-processing groups them.
            var events = new List<PQEvent>
            {
                PhaseEvent(EventType.Dip, 2, dip, 180, 161),
                PhaseEvent(EventType.Swell, 1, swell, 60, 262),
                PhaseEvent(EventType.Interruption, 1, interruption, 1200, 3),
                PhaseEvent(EventType.Interruption, 2, interruption, 1200, 2.5),
                PhaseEvent(EventType.Interruption, 3, interruption, 1200, 3.1),
                new PQEvent(EventType.InstrumentTurnedOn) { StartTime = Day, EndTime = Day, PhaseType = PhaseType.Undefined, Name = "InstrumentTurnedOn" }
            };
            // Events are numbered from 1 in list order, and their count is written to the record
            // properties.
            for (int i = 0; i < events.Count; i++)
            {
                events[i].Number = (ulong)i + 1;
                pq.PQEventGroups.Add(events[i]);
            }
            properties.NumberOfEvents = (ulong)events.Count;

            // The alarm table as the instrument keeps it: alarms enabled at the start, a user
            // alarm on the evening current (whose type the instrument's parser leaves unset; only
            // system alarms get one), the last entry at the end.
            DateTime alarmStart = Day.AddHours(18).AddMinutes(42);
            pq.PQAlarms.Add(new PQAlarm { Name = "AlarmsEnabled", Number = 1, Type = AlarmType.AlarmsEnabled, StartTime = Day, EndTime = Day });
            // The user alarm runs from 18:42 to 19:29. Its extreme value is L1's current at
            // Load(19) times 1.25, about 156 A, against the 100 A threshold.
            pq.PQAlarms.Add(new PQAlarm
            {
                Name = "I1 > 100 A", Number = 2,
                QuantityInfo = new QuantityInfo(QuantityType.Current, PhaseType.Phase, 1, IntervalType.RmsMax),
                UnitInfo = new UnitInfo(Unit.Amps), StartTime = alarmStart, EndTime = alarmStart.AddMinutes(47),
                ThresholdValue = 100, RecordedExtremeValue = PhaseCurrent(1, Load(19)) * 1.25, TriggerDelayInMs = 1000
            });
            pq.PQAlarms.Add(new PQAlarm { Name = "LastEntry", Number = 3, Type = AlarmType.LastEntry, StartTime = times[count - 1], EndTime = times[count - 1] });

            PQVoltageQualityData quality = pq.PQVoltageQualityData;
            // The standard and the criteria come from CriteriaProviderFactory's defaults for this
            // record rather than being listed here.
            quality.PQStandard = CriteriaProviderFactory.GetDefaultAnalysisStandard(record);
            quality.CriteriaList.AddRange(CriteriaProviderFactory.CreateDefaultCriteriaProvider(record).List);
            // A saved view snapshot: the phase voltages and currents checked in the data tree.
            var snapshot = new ViewSnapshot("Voltages and currents", record);
            var selected = new SerializableSelectedChannelsSnapshot { Name = "SelectedChannels" };
            // The snapshot selects all phase voltage and current channels, six in all.
            selected.AddRange(pq.GetChannels(QuantityType.Voltage).Concat(pq.GetChannels(QuantityType.Current)).Cast<IPQSimpleProperties>());
            var explorer = new ViewInfo { Name = "DataExplorer" };
            explorer.Properties.Add(selected);
            snapshot.Views.Add(explorer);
            record.ViewSnaphots.Add(snapshot);
            return record;
        }

        private static PQEvent PhaseEvent(EventType type, int phase, DateTime start, double durationMs, double value)
        {
            // The end time is the start plus the duration, and the name is the type prefixed with
            // "Voltage", for example VoltageDip.
            return new PQEvent(type)
            {
                PhaseNo = (byte)phase, PhaseType = PhaseType.Phase, StartTime = start, EndTime = start.AddMilliseconds(durationMs),
                RecordedValue = value, QuantityType = QuantityType.Voltage, Unit = Unit.Volts, Name = "Voltage" + type
            };
        }

        /// <summary>
        /// A motor start: 10 ms intervals of phase voltages and currents around the trigger, the
        /// currents jumping to six times their running value and decaying over a second.
        /// </summary>
        private static PQDataSingleRecord Inrush()
        {
            // 300 ten-millisecond intervals make 3 s, of which the first 20 lie before the
            // trigger.
            const int count = 300;
            const int pretrigger = 20;
            PQInstrument instrument = Instrument();
            PQRecordSetting settings = Settings(instrument, 0.01);
            settings.InrushPretriggerIntervals = pretrigger;
            settings.InrushTotalIntervals = count;
            settings.InrushTriggerLevel = 60;
            var record = NewRecord("Motor start", RecordMainType.IP, RecordSubType.Inrush, instrument, settings);
            PQRecordProperties properties = record.PQRecordProperties;
            DateTime trigger = Day.AddHours(6).AddMinutes(58).AddSeconds(12.34);
            properties.InrushTriggerTime = trigger;
            // Interval 19 lands exactly on the trigger. Interval 0 is 190 ms before it and
            // interval 299 is 2.8 s after it.
            DateTime[] times = Enumerable.Range(0, count).Select(i => trigger.AddMilliseconds(10 * (i - pretrigger + 1))).ToArray();
            properties.ActualStartTime = properties.DownloadedStartTime = times[0];
            properties.ActualStopTime = properties.DownloadedStopTime = times[count - 1];
            properties.NumberOfIntervals = count;
            record.PQTimeAxis = new PQTimeAxis(times) { Representation = Representation.ActualValues };

            // The factor is 0 before interval 20, 6 at interval 20, and decays with a 35-interval
            // (350 ms) time constant towards 1. At interval 55 it is about 2.84.
            Func<int, double> motor = i => i < pretrigger ? 0 : 1 + 5 * Math.Exp(-(i - pretrigger) / 35.0);
            for (int phase = 1; phase <= 3; phase++)
            {
                int ph = phase;
                // On L2 the current is 8 A before the start, 248 A at the start, and about 48 A
                // once running. L1 and L3 differ by 3 % of the motor part.
                float[] current = Series(count, i => 8 + 40 * motor(i) * (1 + 0.03 * (ph - 2)));
                // The voltage sags 0.08 V per amp, about 20 V at the 248 A peak.
                float[] voltage = Series(count, i => PhaseVoltage(ph, 0.3) - 0.08 * current[i]);
                record.PQRecord.AddChannel(Channel(QuantityType.Voltage, ph, new PQMeasurement(IntervalType.RmsAvg, Unit.Volts, voltage)));
                record.PQRecord.AddChannel(Channel(QuantityType.Current, ph, new PQMeasurement(IntervalType.RmsAvg, Unit.Amps, current)));
            }
            return record;
        }

        /// <summary>
        /// Sampled phase voltages and currents: a waveform snapshot of ten cycles, or a triggered
        /// record (fast waveform: a dip on L2 in the middle; transient: a 1.2 kV spike on L1).
        /// </summary>
        private static PQDataSingleRecord Waveform(RecordSubType subType, string name, int samples, DateTime start)
        {
            PQInstrument instrument = Instrument();
            // The interval duration is 0, and the sample rate is fixed separately below.
            PQRecordSetting settings = Settings(instrument, 0);
            settings.FrequencySyncQuantity = new QuantityInfo(QuantityType.Voltage, PhaseType.Phase, 1);
            var record = NewRecord(name, RecordMainType.WaveformSnapshot, subType, instrument, settings);
            PQRecordProperties properties = record.PQRecordProperties;
            // 1024 samples span ten 50 Hz cycles.
            double rate = 1024 / 0.2;
            // The length follows from 5120 samples per second: 1024 samples give 200 ms, 4096 give
            // 800 ms and 8192 give 1600 ms.
            double lengthMs = samples / rate * 1000;
            properties.ActualStartTime = properties.DownloadedStartTime = start;
            properties.ActualStopTime = properties.DownloadedStopTime = start.AddMilliseconds(lengthMs);
            properties.NumberOfIntervals = (ulong)samples;
            // Six channels: three voltages and three currents.
            properties.NumberOfChannels = 6;
            properties.NumberOfConsecutiveWf = 1;
            properties.SnapshotFrequencyHz = Frequency;
            bool triggered = subType != RecordSubType.None;
            if (triggered)
            {
                // Sample times are spaced 1/5120 s apart, and the trigger is the middle sample.
                DateTime[] times = Enumerable.Range(0, samples).Select(i => start.AddTicks((long)(i * TimeSpan.TicksPerSecond / rate))).ToArray();
                record.PQTimeAxis = new PQTimeAxis(times) { Representation = Representation.ActualValues };
                properties.InrushTriggerTime = times[samples / 2];
            }
            else
            {
                // A snapshot has no per-sample times. Its span is described by SnapshotLengthMs
                // and NumberOfSamples, set below for both cases.
                record.PQTimeAxis = new PQTimeAxis { Representation = Representation.Undefined };
            }
            record.PQTimeAxis.SnapshotLengthMs = lengthMs;
            record.PQTimeAxis.NumberOfSamples = (ulong)samples;
            record.PQRecord.AddScalar(new ScalarValue(new QuantityInfo(QuantityType.Frequency, PhaseType.Phase, 1), new UnitInfo(Unit.Hertz), Frequency));

            // The load at the record's start time sets the amplitudes. At 12:00, for example, that
            // is Load(12).
            double load = Load(start.TimeOfDay.TotalHours);
            for (int phase = 1; phase <= 3; phase++)
            {
                int ph = phase;
                // L2 lags L1 by 120 degrees and L3 by 240: a positive sequence.
                double shift = -2 * Math.PI / 3 * (ph - 1);
                // The peak amplitude is the RMS value times √2.
                double u = PhaseVoltage(ph, load) * Math.Sqrt(2);
                double current = PhaseCurrent(ph, load) * Math.Sqrt(2);
                float[] voltage = Series(samples, k =>
                {
                    double t = k / rate;
                    double wt = 2 * Math.PI * Frequency * t + shift;
                    // Harmonic orders 2 to 25 (Range(2, 24)) are added at the same load for the
                    // whole record.
                    double v = u * (Math.Sin(wt) + Enumerable.Range(2, 24).Sum(n => VoltageHarmonicPercent(n, load) / 100 * Math.Sin(n * wt)));
                    // L2 is scaled to 70 % between 45 % and 62 % of the samples. For 8192 samples
                    // that is about 1393 samples, or 272 ms.
                    if (subType == RecordSubType.Triggered && ph == 2 && k > samples * 0.45 && k < samples * 0.62)
                        v *= 0.7;
                    // Twelve samples from the middle of L1 get a decaying spike: 1200 V at the
                    // middle and about 441 V three samples later.
                    if (subType == RecordSubType.Transient && ph == 1 && k >= samples / 2 && k < samples / 2 + 12)
                        v += 1200 * Math.Exp(-(k - samples / 2) / 3.0);
                    return v;
                });
                float[] amps = Series(samples, k =>
                {
                    // The current lags the voltage by 0.35 rad, and each harmonic order n is
                    // shifted by a further 0.2·n rad.
                    double wt = 2 * Math.PI * Frequency * k / rate + shift - 0.35;
                    return current * (Math.Sin(wt) + Enumerable.Range(2, 24).Sum(n => CurrentHarmonicPercent(n) / 100 * Math.Sin(n * wt + 0.2 * n)));
                });
                // Triggered records mark their channels as WfCycle, while a snapshot's channels
                // stay Undefined.
                IntervalType interval = triggered ? IntervalType.WfCycle : IntervalType.Undefined;
                record.PQRecord.AddChannel(Channel(QuantityType.Voltage, ph, new PQMeasurement(interval, Unit.Volts, voltage)));
                record.PQRecord.AddChannel(Channel(QuantityType.Current, ph, new PQMeasurement(interval, Unit.Amps, amps)));
            }
            return record;
        }

        #endregion
    }
}
