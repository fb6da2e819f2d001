/*
 * Describes a remembered instrument: its phone number, key, serial number and description, plus
 * local and remote last-seen times, with change notification so bound views refresh after edits.
 */
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Presentation;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Elsalix.PowerView.RemoteConnection
{
    public interface IKnownInstrument : INotifyPropertyChanged
	{
		string PhoneNumber { get; set; }
		string SecretKey { get; set; }
		string SerialNumber { get; set; }
        /// <summary>
        /// Both last-seen timestamps are converted through KnownDateOrNever for display and
        /// editing.
        /// </summary>
        [TypeConverter(typeof(KnownDateOrNever))]
		DateTime LastSeen { get; set; }
        [TypeConverter(typeof(KnownDateOrNever))]
		DateTime LastSeenRemote { get; set; }
		string Description { get; set; }
	}
}
