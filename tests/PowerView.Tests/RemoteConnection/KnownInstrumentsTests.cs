/*
 * Checks that KnownInstrumentsManager merges incoming instruments into its stored list by serial,
 * and that the merged list survives an XML round trip. The manager edits the list it was given in
 * place, so the test asserts on that same list object after UpdateList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConnection;
using Xunit;

namespace PowerView.Tests.RemoteConnection
{
    public class KnownInstrumentsTests
    {
        [Fact]
        public void ListIsMergedBySerialThenSavedAndLoaded()
        {
            var list = new SerializableBindingList<KnownInstrument>();
            // The stored entry with serial 100 carries a phone number, key and description that
            // the update must keep.
            list.Add(new KnownInstrument("100", "38610123456", "key", new DateTime(2020, 1, 1), DateTime.MinValue, "v1", "Old"));
            var manager = new KnownInstrumentsManager(list);

            var seen = new DateTime(2024, 5, 6, 7, 8, 9);
            // Serial 100 matches the stored entry and updates it, while serial 200 is new and is
            // appended, which gives the two entries checked below.
            manager.UpdateList(new[]
            {
                new KnownInstrument("100", "", "", seen, DateTime.MinValue, "v2", "New"),
                new KnownInstrument("200", "", "", seen, DateTime.MinValue, "v3", "Second"),
            });

            // The stored entry keeps its phone, key and description; only LastSeen and firmware change.
            Assert.Equal(2, list.Count);
            Assert.Equal("38610123456", list[0].PhoneNumber);
            Assert.Equal("Old", list[0].Description);
            Assert.Equal(seen, list[0].LastSeen);
            Assert.Equal("v2", list[0].FirmwareVersion);

            // The list goes through XmlSerializer to a string and back, as a saved list would be
            // loaded.
            var serializer = new XmlSerializer(typeof(SerializableBindingList<KnownInstrument>));
            var text = new StringWriter();
            serializer.Serialize(text, list);
            var loaded = (SerializableBindingList<KnownInstrument>)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal(2, loaded.Count);
            Assert.Equal("key", loaded[0].SecretKey);
            Assert.Equal(seen, loaded[1].LastSeen);
            Assert.Equal("Second", loaded[1].Description);
            // A loaded entry equals the one it was saved from, so a saved selection finds it again.
            Assert.Equal(list[1], loaded[1]);
        }
    }
}
