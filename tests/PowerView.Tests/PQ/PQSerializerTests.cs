/*
 * Round-trips PQData through XML files written and read by PQSerializer. The constructor copies
 * PQdata.xsd from the test output folder into the app-data schema folder before any test runs.
 * Each test writes to its own temporary .pqx file, which Dispose deletes. The tests check that
 * data read back equals what was written, and that a copied record's user alarm keeps its kind.
 * They also check that criteria are not doubled on reading, that a file breaking the schema reads
 * as null, and that the async reader reports the file name and data.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.PQ
{
    public class PQSerializerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and disposes it afterwards, so each test gets a
        /// fresh file name and the file is deleted after every test.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pqx");

        /// <summary>
        /// Installs the schema that ships with PQ where the serializer looks for it.
        /// </summary>
        public PQSerializerTests()
        {
            // The relative schema path is appended straight onto GetCommonAppDataPath, so that
            // path must end in a separator. CreateDirectory does nothing if the folder exists, and
            // the copy overwrites, so repeated runs do not fail.
            string schema = UserFolders.GetCommonAppDataPath() + @"XmlSchema\v1.0\PQdata.xsd";
            Directory.CreateDirectory(Path.GetDirectoryName(schema));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PQdata.xsd"), schema, true);
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        private static PQData CreateData()
        {
            // Value is 230 + phase + i / 10. Phase 3 at interval 5 gives 233.5, which the
            // round-trip test checks after reading.
            var record = PQRecordFactory.CreateRecord(new DateTime(2020, 5, 4, 10, 0, 0), 6, QuantityType.Voltage, Unit.Volts, (phase, i) => 230f + phase + i / 10f);
            record.PQRecordProperties.AdvancedProperties.Add("Operator", "J. Doe");
            return PQRecordFactory.CreateData(record);
        }

        [Fact]
        public void RecordWrittenAndReadBackIsEqual()
        {
            var data = CreateData();
            var serializer = new PQSerializer();

            serializer.XmlSerialize(_file, data);
            var read = serializer.XmlDeserialize(_file);

            Assert.Equal(data, read);
            var channel = read.PQDataRecords[0].PQRecord.PQChannels[2];
            Assert.Equal(3, channel.QuantityInfo.PhaseNumber);
            Assert.Equal(233.5f, channel.PQMeasurements[0].AsArray[5], 3);
            Assert.Equal("J. Doe", read.PQDataRecords[0].PQRecordProperties.AdvancedProperties["Operator"]);
        }

        [Fact]
        public void UserAlarmOfACopiedRecordIsReadBackAsAUserAlarm()
        {
            var record = CreateData().PQDataRecords[0];
            record.PQRecord.PQAlarms.Add(new PQAlarm { Name = "Current", ThresholdValue = 100 });
            var serializer = new PQSerializer();

            // The record written is a deep copy, so the alarm must survive both the copy and the
            // file to still read as a user alarm.
            serializer.XmlSerialize(_file, PQRecordFactory.CreateData(record.GetUniqueDeepCopy()));
            var read = serializer.XmlDeserialize(_file);

            Assert.False(read.PQDataRecords[0].PQRecord.PQAlarms.Single().IsSystemAlarm);
        }

        [Fact]
        public void CriteriaWrittenAndReadBackAreNotDoubled()
        {
            var data = CreateData();
            var criteria = data.PQDataRecords[0].PQRecord.PQVoltageQualityData.CriteriaList;
            // The EN 50160 defaults are added before writing. The read-back count must equal this
            // count, so reading may not add the defaults a second time.
            criteria.AddRange(CriteriaProviderFactory.CreateDefaultCriteriaProvider(PQStandard.EN_50160).List);
            var serializer = new PQSerializer();

            serializer.XmlSerialize(_file, data);
            var read = serializer.XmlDeserialize(_file);

            Assert.Equal(criteria.Count, read.PQDataRecords[0].PQRecord.PQVoltageQualityData.CriteriaList.Count);
        }

        [Fact]
        public void FileBreakingTheSchemaIsNotRead()
        {
            var serializer = new PQSerializer();
            serializer.XmlSerialize(_file, CreateData());
            // Turning the integer element's text into "six" breaks the schema. The expected result
            // is null rather than an exception.
            File.WriteAllText(_file, File.ReadAllText(_file).Replace("<NumberOfIntervals>6<", "<NumberOfIntervals>six<"));

            Assert.Null(serializer.XmlDeserialize(_file));
        }

        [Fact]
        public void AsyncSerializerRaisesFileOpenedWithTheRecordReadBack()
        {
            var data = CreateData();
            new PQSerializer().XmlSerialize(_file, data);
            var opened = new ManualResetEventSlim();
            DeserializedArgs<PQData> args = null;
            var serializer = new PQSerializerAsync();
            serializer.FileOpened += (s, e) => { args = e; opened.Set(); };
            // A failure also ends the wait, with args still null, so the test fails at once
            // instead of waiting the full 10 seconds.
            serializer.OpeningFailed += (s, e) => opened.Set();

            serializer.TryOpenAsync(_file);

            Assert.True(opened.Wait(10000));
            Assert.NotNull(args);
            Assert.Equal(_file, args.FileName);
            Assert.Equal(data, args.Data);
            serializer.Dispose();
        }
    }
}
