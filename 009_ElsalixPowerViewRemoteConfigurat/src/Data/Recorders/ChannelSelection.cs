/*
 * Holds a selection of eight channels as booleans, four voltage (U1, U2, U3, UN) and four current
 * (I1, I2, I3, IN), and packs them into one byte through Flags. Each channel setter raises
 * PropertyChanged for itself and for NumberOfChannels. It also raises IsVoltageSelected or
 * IsCurrentSelected, but only when that group summary flips, so bound views stay in step. Writing
 * Flags goes through the eight setters in bit order, so one byte write can raise many
 * notifications. A new instance starts with U1, U2 and U3 selected.
 */
using Elsalix.PowerView.RemoteConfiguration.Data.Abstracts;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
namespace Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
    /// <summary>
    /// Implements INotifyPropertyChanged so bindings can observe the channel switches and the
    /// values derived from them.
    /// </summary>
    public class ChannelSelection : INotifyPropertyChanged
    {
        /// <summary>
        /// Packs the channels into one byte, bit 0 for U1 up to bit 7 for IN; the default selection
        /// gives 0x07, and selecting IN as well gives 0x87.
        /// </summary>
        public byte Flags
        {
            get
            {
                // Bits are accumulated in an int and narrowed once at the end; the highest bit
                // used is 0x80, so the cast to byte never drops a set bit.
                int flags = 0;
                if (this.U1)
                {
                    flags |= 0x01;
                }
                if (this.U2)
                {
                    flags |= 0x02;
                }
                if (this.U3)
                {
                    flags |= 0x04;
                }
                if (this.UN)
                {
                    flags |= 0x08;
                }
                if (this.I1)
                {
                    flags |= 0x10;
                }
                if (this.I2)
                {
                    flags |= 0x20;
                }
                if (this.I3)
                {
                    flags |= 0x40;
                }
                if (this.IN)
                {
                    flags |= 0x80;
                }
                return (byte)flags;
            }
            set
            {
                // Each bit is unpacked through the public property rather than the backing field,
                // so every channel whose state differs raises its own notifications. For example,
                // writing 0x11 to a default instance keeps U1, clears U2 and U3, and sets I1. No
                // notification named Flags is raised anywhere in the class.
                int flags = value;
                this.U1 = (flags & 0x01) != 0;
                this.U2 = (flags & 0x02) != 0;
                this.U3 = (flags & 0x04) != 0;
                this.UN = (flags & 0x08) != 0;
                this.I1 = (flags & 0x10) != 0;
                this.I2 = (flags & 0x20) != 0;
                this.I3 = (flags & 0x40) != 0;
                this.IN = (flags & 0x80) != 0;
            }
        }
        /// <summary>
        /// True when at least one of the four voltage channels is on; it is recomputed on every
        /// read and has no stored copy.
        /// </summary>
        public bool IsVoltageSelected
        {
            get
            {
                return this.U1 || this.U2 || this.U3 || this.UN;
            }
        }
        /// <summary>
        /// True when at least one of the four current channels is on; like IsVoltageSelected, it is
        /// derived on each read.
        /// </summary>
        public bool IsCurrentSelected
        {
            get
            {
                return this.I1 || this.I2 || this.I3 || this.IN;
            }
        }
        /// <summary>
        /// Counts the selected channels, from 0 to 8; the default selection yields 3. The result
        /// equals the number of set bits in Flags.
        /// </summary>
        public int NumberOfChannels
        {
            get
            {
                int channels = 0;
                if (this.U1)
                {
                    channels++;
                }
                if (this.U2)
                {
                    channels++;
                }
                if (this.U3)
                {
                    channels++;
                }
                if (this.UN)
                {
                    channels++;
                }
                if (this.I1)
                {
                    channels++;
                }
                if (this.I2)
                {
                    channels++;
                }
                if (this.I3)
                {
                    channels++;
                }
                if (this.IN)
                {
                    channels++;
                }
                return channels;
            }
        }

        /// <summary>
        /// These initial values make U1, U2 and U3 the default selection, with every other channel
        /// off.
        /// </summary>
        private bool _u1 = true;
        private bool _u2 = true;
        private bool _u3 = true;
        private bool _un = false;
        private bool _i1 = false;
        private bool _i2 = false;
        private bool _i3 = false;
        private bool _in = false;

        public bool U1
        {
            get
            {
                return this._u1;
            }
            set
            {
                // The summary is read before the field changes so it can be compared afterwards;
                // reading it only after the assignment would always match, and IsVoltageSelected
                // would never be raised.
                bool isVoltageSelected = this.IsVoltageSelected;
                // Assigning the value already held is a no-op and raises no events.
                if (value != _u1)
                {
                    _u1 = value;
                    this.OnPropertyChanged("U1");
                    // NumberOfChannels is derived from the fields, so it must be announced on
                    // every real change of a channel.
                    this.OnPropertyChanged("NumberOfChannels");
                    // Raised only when this change switches the whole voltage group on or off, for
                    // example clearing the last selected voltage channel or selecting the first
                    // one.
                    if (isVoltageSelected != this.IsVoltageSelected)
                        this.OnPropertyChanged("IsVoltageSelected");
                }
            }
        }
        public bool U2
        {
            get
            {
                return this._u2;
            }
            set
            {
                bool isVoltageSelected = this.IsVoltageSelected;
                if (value != _u2)
                {
                    _u2 = value;
                    this.OnPropertyChanged("U2");
                    this.OnPropertyChanged("NumberOfChannels");
                    if (isVoltageSelected != this.IsVoltageSelected)
                        this.OnPropertyChanged("IsVoltageSelected");
                }
            }
        }
        public bool U3
        {
            get
            {
                return this._u3;
            }
            set
            {
                bool isVoltageSelected = this.IsVoltageSelected;
                if (value != _u3)
                {
                    _u3 = value;
                    this.OnPropertyChanged("U3");
                    this.OnPropertyChanged("NumberOfChannels");
                    if (isVoltageSelected != this.IsVoltageSelected)
                        this.OnPropertyChanged("IsVoltageSelected");
                }
            }
        }
        public bool UN
        {
            get
            {
                return this._un;
            }
            set
            {
                bool isVoltageSelected = this.IsVoltageSelected;
                if (value != _un)
                {
                    _un = value;
                    this.OnPropertyChanged("UN");
                    this.OnPropertyChanged("NumberOfChannels");
                    if (isVoltageSelected != this.IsVoltageSelected)
                        this.OnPropertyChanged("IsVoltageSelected");
                }
            }
        }
        

        public bool I1
        {
            get
            {
                return this._i1;
            }
            set
            {
                // Follows the voltage setters' pattern but tracks the current group; the old
                // summary is captured before assignment so a flip of IsCurrentSelected can be
                // detected.
                bool isCurrentSelected = this.IsCurrentSelected;
                if (value != _i1)
                {
                    _i1 = value;
                    this.OnPropertyChanged("I1");
                    this.OnPropertyChanged("NumberOfChannels");
                    // For instance, setting I1 on a default instance, where no current channel is
                    // selected yet, flips IsCurrentSelected from false to true and raises it.
                    if (isCurrentSelected != this.IsCurrentSelected)
                        this.OnPropertyChanged("IsCurrentSelected");
                }
            }
        }
        public bool I2
        {
            get
            {
                return this._i2;
            }
            set
            {
                bool isCurrentSelected = this.IsCurrentSelected;
                if (value != _i2)
                {
                    _i2 = value;
                    this.OnPropertyChanged("I2");
                    this.OnPropertyChanged("NumberOfChannels");
                    if (isCurrentSelected != this.IsCurrentSelected)
                        this.OnPropertyChanged("IsCurrentSelected");
                }
            }
        }
        public bool I3
        {
            get
            {
                return this._i3;
            }
            set
            {
                bool isCurrentSelected = this.IsCurrentSelected;
                if (value != _i3)
                {
                    _i3 = value;
                    this.OnPropertyChanged("I3");
                    this.OnPropertyChanged("NumberOfChannels");
                    if (isCurrentSelected != this.IsCurrentSelected)
                        this.OnPropertyChanged("IsCurrentSelected");
                }
            }
        }
        public bool IN
        {
            get
            {
                return this._in;
            }
            set
            {
                bool isCurrentSelected = this.IsCurrentSelected;
                if (value != _in)
                {
                    _in = value;
                    this.OnPropertyChanged("IN");
                    this.OnPropertyChanged("NumberOfChannels");
                    if (isCurrentSelected != this.IsCurrentSelected)
                        this.OnPropertyChanged("IsCurrentSelected");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Create the OnPropertyChanged method to raise the event 
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied into a local before the null check, so a handler removed
            // between the check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are compiled only when DEBUG is
        /// defined; it looks up the name among the type's public properties by reflection.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            Type type = this.GetType();
            var propInfo = type.GetProperty(propertyName);
            if (propInfo == null)
            {
                string msg = "OnPropertyChanged was invoked with invalid property name {0}. {0} is not a public property of {1}."; msg = String.Format(msg, propertyName, type.FullName); ;
            }
        }
    }
}
