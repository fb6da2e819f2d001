using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.Updater;

namespace Elsalix.PowerView.Analyzer
{
	public partial class FirmwareUpdater : Form
	{
		private PortDetectionFormHelper _portDetection;
		private CommunicationParameters _commParams = null;
		private PQInstrument _instrument = PQInstrument.Unknown;
		private InstrumentDataProvider _dataProvider = null;

		/// <summary>
		/// The user picks a connection and presses Start. The dialog closes with OK once the
		/// instrument model is detected. Instrument holds that model.
		/// </summary>
		public FirmwareUpdater()
		{
			// The system font is set before InitializeComponent. With AutoScaleMode.None, the
			// designer layout is not rescaled to match it.
			this.Font = System.Drawing.SystemFonts.MessageBoxFont;
			AutoScaleMode = AutoScaleMode.None;

			InitializeComponent();

			this.Text = VendorInfo.AppNameLong + Localization.GetString("VersionCheckerFormName") + " v" + Application.ProductVersion;
			BackgroundImage = UpdateForm.ElsalixUpdaterBitmap;

			// This releases the data provider if the user closes the dialog while detection is
			// still running.
			FormClosing += new FormClosingEventHandler( FirmwareUpdater_FormClosing );

			// The designer never creates the container here. A non-null one is needed for the
			// selector, and Dispose releases it with the form.
			if ( components == null )
			{
				components = new Container();
			}
			_portDetection = new FirmwarePortDetection( new ComboConnectionSelector( components, uxConnType, uxPorts, uxBaudRates ) );
			_portDetection.ReadyToConnectChanged += new EventHandler( _portDetection_ReadyToConnectChanged );
			_portDetection.SelectedConnectionType = SettingsHelper<ViewOptions>.Current.Connection.ConnectionType;
			// Saved values are applied only when the current lists contain them. Otherwise the
			// list keeps its default selection.
			if ( uxPorts.Items.Contains( SettingsHelper<ViewOptions>.Current.Connection.PortName ) )
			{
				uxPorts.SelectedItem = SettingsHelper<ViewOptions>.Current.Connection.PortName;
			}
			if ( uxBaudRates.Items.Contains( SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate ) )
			{
				uxBaudRates.SelectedItem = SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate;
			}
			EnableControls( true );
		}

		private void FirmwareUpdater_FormClosing( object sender, FormClosingEventArgs e )
		{
			ShutdownCommunication();
		}

		private void _portDetection_ReadyToConnectChanged( object sender, EventArgs e )
		{
			startButton.Enabled = _portDetection.ReadyToConnect;
		}

		private void startButton_Click( object sender, EventArgs e )
		{
			// The controls stay disabled until detection fails. On success the dialog closes
			// instead.
			EnableControls( false );
			try
			{
				progressBar.Style = ProgressBarStyle.Marquee;
				statusLabel.Text = Localization.GetString("VersionCheckerConnectingToInstrument");

				_commParams = GetCommParams();

				_dataProvider = new InstrumentDataProvider(_commParams);
				_dataProvider.InstrumentDetected += dataProvider_InstrumentDetected;
				_dataProvider.InstrumentModelError += dataProvider_InstrumentModelError;

				// Any exception, including one from GetCommParams, goes through the normal error
				// handler. That handler shows the message, shuts down communication and re-enables
				// the controls.
				_dataProvider.DetectInstrumentModel();
			}
			catch ( Exception ex )
			{
				Log.WriteException( this, ex );
				dataProvider_InstrumentModelError( this, new ParsingErrorEventArgs( ParsingErrorEventArgs.ErrorType.LinkNotEstablished ) );
			}
		}

		private CommunicationParameters GetCommParams()
		{
			switch ( _portDetection.SelectedConnectionType )
			{
				case ConnectionType.Serial:
					return new SerialCommunicationParameters( uxPorts.SelectedItem as string, Convert.ToInt32( uxBaudRates.SelectedItem ), CommunicationParameters.ByteOrder.Normal );
				case ConnectionType.UsbToSerial:
					return new UsbSerialCommunicationParameters( uxPorts.SelectedItem as string, Convert.ToInt32( uxBaudRates.SelectedItem ), CommunicationParameters.ByteOrder.Normal );
				case ConnectionType.LcdSimulator:
					return new LcdSimulatorCommunicationParameters( string.Empty );
				default:
					throw new NotImplementedException( "Connection type " + EnumHelper<ConnectionType>.ToString(_portDetection.SelectedConnectionType) + " not implemented" );
			}
		}

		/// <summary>
		/// This stays PQInstrument.Unknown unless detection succeeds.
		/// </summary>
		public PQInstrument Instrument
		{
			get { return _instrument; }
			set { _instrument = value; }
		}

		private void dataProvider_InstrumentDetected( object sender, InstrumentDetectedEventArgs e )
		{
			// Provider events may be raised off the UI thread. The handler re-posts itself to the
			// UI thread and returns.
			if ( InvokeRequired )
			{
				BeginInvoke( new EventHandler<InstrumentDetectedEventArgs>( dataProvider_InstrumentDetected ), new object[] { sender, e } );
				return;
			}
			_instrument = e.InstrumentModel.PQInstrumentDefinition;
			// Setting DialogResult closes the dialog, so FormClosing calls ShutdownCommunication
			// again. That second call does nothing, because _dataProvider is already null.
			ShutdownCommunication();
			DialogResult = DialogResult.OK;
		}

		private void dataProvider_InstrumentModelError( object sender, ParsingErrorEventArgs e )
		{
			if ( InvokeRequired )
			{
				BeginInvoke( new EventHandler<ParsingErrorEventArgs>( dataProvider_InstrumentModelError ), new object[] { sender, e } );
				return;
			}
			MessageBox.Show(
				Localization.GetAndFormat(
					"FwUpdtUnableToConnectMsg",
					e.ActualErrorType.ToString(),
					e.AdditionalInfo.ToString(),
					e.ActualParserState
					),
				Localization.GetString("DownloadInstrumentDetectionFailed"),
				MessageBoxButtons.OK,
				MessageBoxIcon.Error );
			ShutdownCommunication();
			EnableControls( true );
		}

		private void ShutdownCommunication()
		{
			// The null check makes repeated calls harmless. Handlers are detached before Dispose
			// so that late events never reach the form.
			if ( _dataProvider != null )
			{
				_dataProvider.InstrumentDetected -= dataProvider_InstrumentDetected;
				_dataProvider.InstrumentModelError -= dataProvider_InstrumentModelError;
				_dataProvider.Dispose();
				_dataProvider = null;
				_commParams = null;
			}
		}

		private void EnableControls( bool enabled )
		{
			_portDetection.Enabled = enabled;
			uxBaudRates.Enabled = enabled;
			uxConnType.Enabled = enabled;
			uxPorts.Enabled = enabled;
			// Start is enabled only when the controls are enabled and a connection is ready.
			startButton.Enabled = _portDetection.ReadyToConnect ? enabled : false;
			progressBar.Style = enabled ? ProgressBarStyle.Continuous : ProgressBarStyle.Marquee;
			statusLabel.Text = enabled ? Localization.GetString( "VersionCheckerHelpInfo" ) : Localization.GetString( "VersionCheckerConnectingToInstrument" );
			// Pending messages are processed so the new state paints before any blocking call that
			// follows.
			Application.DoEvents();
		}

		/// <summary>
		/// Offers the LCD simulator besides the serial connections when the settings show it, as
		/// the settings window does; GetCommParams builds its parameters.
		/// </summary>
		private class FirmwarePortDetection : PortDetectionFormHelper
		{
			public FirmwarePortDetection( IConnectionSelector view ) : base( view )
			{
			}

			protected override IEnumerable<ConnectionType> GetConnTypesInternal()
			{
				IEnumerable<ConnectionType> types = base.GetConnTypesInternal();
				return SettingsHelper<ViewOptions>.Current.Debug.ShowLcdSimulatorInSettings ? types.Concat( new[] { ConnectionType.LcdSimulator } ) : types;
			}
		}
	}
}
