/*
 * Holds one instrument's identity and contact data as settable properties, each setter storing its
 * value and then raising PropertyChanged with that property's name. Identity is the serial number
 * alone: Equals and GetHashCode read only SerialNumber, so entries that differ in every other
 * field still compare equal.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// An instrument that has been seen before, kept in the settings file; two entries with the
    /// same serial number stand for the same instrument.
    /// </summary>
    [Serializable]
    public class KnownInstrument : IKnownInstrument
    {
        /// <summary>
        /// Strings start empty and times at DateTime.MinValue, so an object from the parameterless
        /// constructor holds no null strings until one is assigned.
        /// </summary>
        private string _serialNumber = "";
        private string _phoneNumber = "";
        private string _secretKey = "";
        private DateTime _lastSeen = DateTime.MinValue;
        private DateTime _lastSeenRemote = DateTime.MinValue;
        private string _firmwareVersion = "";
        private string _description = "";

        /// <summary>
        /// Needed by the XML serializer of the settings file.
        /// </summary>
        public KnownInstrument()
        {
        }

        public KnownInstrument(string serialNumber, string phoneNumber, string secretKey, DateTime lastSeen,
                               DateTime lastSeenRemote, string firmwareVersion, string description)
        {
            // Assigns the fields directly rather than through the setters, so building an entry
            // raises no PropertyChanged; null arguments are stored as given.
            _serialNumber = serialNumber;
            _phoneNumber = phoneNumber;
            _secretKey = secretKey;
            _lastSeen = lastSeen;
            _lastSeenRemote = lastSeenRemote;
            _firmwareVersion = firmwareVersion;
            _description = description;
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            // The event fires on every set, even when the new value equals the old one.
            set { _serialNumber = value; OnPropertyChanged("SerialNumber"); }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; OnPropertyChanged("PhoneNumber"); }
        }

        public string SecretKey
        {
            get { return _secretKey; }
            set { _secretKey = value; OnPropertyChanged("SecretKey"); }
        }

        public DateTime LastSeen
        {
            get { return _lastSeen; }
            set { _lastSeen = value; OnPropertyChanged("LastSeen"); }
        }

        public DateTime LastSeenRemote
        {
            get { return _lastSeenRemote; }
            set { _lastSeenRemote = value; OnPropertyChanged("LastSeenRemote"); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { _firmwareVersion = value; OnPropertyChanged("FirmwareVersion"); }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        /// <summary>
        /// Equal when the serial numbers match, so an instrument loaded from the settings file
        /// finds its entry in the known instruments list.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as KnownInstrument;
            // A subclass instance also passes the cast, and two null serial numbers count as equal
            // because string == treats null == null as true.
            return other != null && other.SerialNumber == SerialNumber;
        }

        public override int GetHashCode()
        {
            // Null hashes like the empty string; since the hash follows SerialNumber, change it
            // only while the entry is outside hash-based collections.
            return (SerialNumber ?? "").GetHashCode();
        }

        /// <summary>
        /// The field target keeps the event's delegate, and so its subscribers, out of binary
        /// serialization, which [Serializable] would otherwise include.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local first means a handler removed between the null check and the call
            // cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
