/*
 * Keeps an IConnectionSelector view filled with connection types, port names and baud rates, and
 * tracks whether a real port is available. The constructor fills the type list, subscribes to type
 * changes, loads ports once and starts a one-second WinForms timer. Each tick or type change calls
 * LoadPortNames. That method queries CommunicationParameters for the selected type and updates the
 * view only when the list differs. It then sets ReadyToConnect, which raises ReadyToConnectChanged
 * every time, and refreshes baud rates. Enabled starts or stops the polling.
 */
using System;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.Connections
{
    public class PortDetectionFormHelper
    {
        IConnectionSelector _view;
        Timer _portQueryTimer;
        bool _readyToConnect = false;

        public PortDetectionFormHelper(IConnectionSelector view)
        {
            _view = view;

            // Types are shown by their localized names; SelectedConnectionType later maps the
            // displayed text back through the same GetLocalizedName.
            _view.ConnectionType.Items = GetConnectionTypes().Select(GetLocalizedName);
            _view.ConnectionTypeChanged += new EventHandler(_view_ConnectionTypeChanged);

            LoadPortNames();

            // Creating the timer with the view's container adds it to that container, so disposing
            // the container disposes the timer.
            _portQueryTimer = new Timer(view.ParentContainer);
            _portQueryTimer.Interval = 1000;
            _portQueryTimer.Tick += new EventHandler(_portQueryTimer_Tick);
            _portQueryTimer.Start();
        }

        void _view_ConnectionTypeChanged(object sender, EventArgs e)
        {
            LoadPortNames();
        }

        void _portQueryTimer_Tick(object sender, EventArgs e)
        {
            // Skips the reload when polling has been turned off through Enabled.
            if (_portQueryTimer.Enabled)
                LoadPortNames();
        }

        IEnumerable<ConnectionType> GetConnectionTypes()
        {
            return GetConnTypesInternal();
        }

        /// <summary>
        /// Derived classes can override this to offer more types; the base list has Serial and
        /// UsbToSerial only.
        /// </summary>
        protected virtual IEnumerable<ConnectionType> GetConnTypesInternal()
        {
            return new[] {ConnectionType.Serial, ConnectionType.UsbToSerial};
        }

        string GetLocalizedName(ConnectionType cType)
        {
            switch (cType)
            {
                case ConnectionType.Serial:
                    return Resources.ConnectionTypeSerial;
                case ConnectionType.UsbToSerial:
                    return Resources.ConnectionTypeUsbToSerial;
                case ConnectionType.LcdSimulator:
                    return Resources.ConnectionTypeLcdSimulator;
                default:
                    // Any type without a dedicated resource shows the generic unknown name.
                    return Resources.ConnectionTypeUnknown;
            }
        }

        void LoadPortNames()
        {
            // Starts empty so a failing lookup falls through to the no-ports branch below.
            var portNames = new string[0];
            try
            {
                // Any exception here leaves portNames empty, so the view then shows the no-ports
                // entry and ReadyToConnect becomes false.
                portNames = CommunicationParameters.GetPortNames(SelectedConnectionType);
            }
            catch
            {
                //just do not update
            }

            if (portNames.Length > 0)
            {
                // Skipping an identical assignment keeps the current selection, because with
                // ComboSelector setting Items clears the list and reselects a default entry.
                if (!_view.PortName.Items.HasSameItemsAs(portNames))
                    _view.PortName.Items = portNames;
                ReadyToConnect = true;
            }
            else
            {
                // A single placeholder entry fills the port list whenever none are found; it is
                // reassigned on every tick while in this state.
                _view.PortName.Items = Resources.NoPortsFound.FromSingleItem();
                ReadyToConnect = false;
            }

            LoadBaudRates();
        }

        void LoadBaudRates()
        {
            // Baud rates are refreshed after every port load, so a type change updates both lists.
            var rates = CommunicationParameters.GetBaudRates(SelectedConnectionType);

            var vs = rates.Select((i => i.ToString()));

            // Rates are compared as strings and reassigned only when different, so the selected
            // rate survives polling.
            if (!vs.HasSameItemsAs(_view.BaudRate.Items))
                _view.BaudRate.Items = vs;
        }

        public bool ReadyToConnect
        {
            get { return _readyToConnect; }
            set
            {
                _readyToConnect = value;
                // Raised on every assignment even when the value is unchanged, so handlers run
                // once per poll tick.
                OnReadyToConnectChanged(EventArgs.Empty); //fire event
            }
        }

        public bool Enabled
        {
            get { return _portQueryTimer.Enabled; }
            set
            {
                if (value)
                    _portQueryTimer.Start();
                else
                    _portQueryTimer.Stop();
            }
        }

        /// <summary>
        /// Raise ReadyToConnectChanged event
        /// </summary>
        [Description("Raised when ReadyToConnectChanged.")]
        public event EventHandler ReadyToConnectChanged;
        [System.Diagnostics.DebuggerStepThrough]
        protected virtual void OnReadyToConnectChanged(EventArgs e)
        {
            // Note: A race-condition exists here, so we need to assign the event handler to 
            // a variable before firing the event.
            EventHandler tmp = ReadyToConnectChanged;
            if (tmp != null)
                tmp(this, e);
        }

        public ConnectionType SelectedConnectionType
        {
             // Parses the displayed text back to the enum using the same localized names that
             // filled the list.
             get { return EnumHelper<ConnectionType>.ParseLocalized(_view.ConnectionType.SelectedItem, GetLocalizedName); }
            // A type that is not listed leaves the selection as it is.
            set { if (GetConnectionTypes().Contains(value)) _view.ConnectionType.SelectedItem = GetLocalizedName(value); }
        }
    }
}
