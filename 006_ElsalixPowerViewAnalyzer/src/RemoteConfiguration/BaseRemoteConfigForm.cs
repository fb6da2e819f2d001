/*
 * A generic WinForms base for editing an instrument configuration of type T. It keeps the current
 * data under a lock and tracks the file name and dirty flag, which together build the window
 * caption. It loads and saves the data as XML through New, Open, Save and SaveAs, and it asks
 * about unsaved changes before data is replaced or the form closes. It also creates and opens a
 * communication port and writes port errors through AppendTextBox, which subclasses supply.
 * Subclasses provide bindings through CreateBindings and can override SwapCurrentDataInstance to
 * handle replaced data.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Elsalix.PowerView.RemoteConfiguration.Data;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.RemoteConfiguration
{
	public class BaseRemoteConfigForm<T> : Form
		where T : new()
	{
		volatile bool _closing;
		volatile bool _working;
		bool _cancelRequest;
		bool _commError;
		bool _formDirty;

		PortWrapper _port;

		readonly List<BindingDataSource> _bindings =
			new List<BindingDataSource>();
		T _remoteData;
		string _currentFilename = "";

		protected readonly object _remoteDataLock = new object();

		public BaseRemoteConfigForm()
		{
			// Through this handler, ShouldCancelRewrite can stop the form from closing while there
			// are unsaved changes.
			FormClosing += new FormClosingEventHandler(RemoteConfigurationForm_FormClosing);
		}

		protected virtual void SwapCurrentDataInstance(T data)
		{
			// The default only stores the new instance.
			SwapCurrentDataDirectly(data);
		}

		protected virtual IEnumerable<BindingDataSource> CreateBindings()
		{
			// The default yields nothing, so AddNewBindings adds no bindings unless a subclass
			// overrides this.
			yield break;
		}

		#region Protected commDlg member functions and fields

		protected bool Closing
		{
			get { return _closing; }
			set { _closing = value; }
		}

		public bool Working
		{
			get { return _working; }
			set { _working = value; }
		}

		public bool CancelRequest
		{
			get { return _cancelRequest; }
			set { _cancelRequest = value; }
		}

		public bool CommError
		{
			get { return _commError; }
			set { _commError = value; }
		}

		public bool FormDirty
		{
			get { return _formDirty; }
			set
			{
				// Setting the same value returns early, so the caption is rebuilt only on a real
				// change.
				if (_formDirty == value)
					return;
				_formDirty = value;
				SetFormCaption();
			}
		}

		protected PortWrapper Port
		{
			get { return _port; }
		}

		protected void CreatePort()
		{
			try
			{
				// If building the parameters or the wrapper throws, _port keeps its previous value
				// and the error is logged and written to the text box.
				CommunicationParameters parameters = CommParametersFactory.CreateCommunicationParameters();
				_port = PortWrapperFactory.CreatePortWrapper(parameters);

				AttachHandlers();
			}
			catch (Exception ex)
			{
				Log.WriteException(this, "Could not establish connection", ex);
				ShowError(ex);
			}
		}

		protected virtual void AppendTextBox(string msg)
		{
		}

		protected virtual void ShowMessage(string title, string message)
		{
			AppendTextBox("\r\n" + title + "\r\n" + message + "\r\n");
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		protected void ShowError(Exception ex)
		{
			ShowError(Localization.GetCommErrorInfo(ex));
		}

		protected void ShowError(LocalizedErrorInfo localizedErrorInfo)
		{
			AppendTextBox("\r\n" +
				Localization.ErrorFollowing + localizedErrorInfo.Description + "\r\n" +
				" " + Localization.GetString("Troubleshooting") + ": " + localizedErrorInfo.Troubleshooting + "\r\n" +
				" " + Localization.GetString("AdditionalInfo") + ": " + localizedErrorInfo.AdditionalInfo + "\r\n\r\n");
		}

		protected void ShowError(string msg)
		{
			AppendTextBox("\r\n" + Localization.ErrorFollowing + msg + "\r\n");
		}

		protected void AttachHandlers()
		{
			// The Timeout handler is empty; only communication errors produce output.
			_port.Timeout += new EventHandler(_port_Timeout);
			_port.CommunicationError += new EventHandler<InstrumentCommErrorEventArgs>(_port_CommunicationError);
		}

		void _port_CommunicationError(object sender, InstrumentCommErrorEventArgs e)
		{
			string msg;

			// The message is the localized connection error followed by the error type in
			// parentheses.
			msg = (Localization.CommErrorConnectionError + " ("+e.ActualErrorType+")");
			AppendTextBox(msg);
		}

		void _port_Timeout(object sender, EventArgs e)
		{
		}

		void RemoteConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is stopped when the user cancels, or chooses Yes and the save then fails or
			// is cancelled; only in the other cases is Closing set.
			if (ShouldCancelRewrite())
			{
				e.Cancel = true;
				return;
			}

			Closing = true;
		}

		protected bool OpenPort()
		{
			try
			{
				// Returns true only when Open succeeds and the port then reports it is ready. A
				// port that is not ready shows the settings and returns false, and an exception is
				// logged and shown and returns false.
				_port.Open();
				if (!_port.ReadyToSendReceive)
				{
					Log.WriteLine(this, "Could not open");
					ShowSettings();
					return false;
				}
				return true;

			}
			catch (Exception ex)
			{
				Log.WriteException(this, "Could not establish connection", ex);
				ShowError(ex);
				return false;
			}
		}

		protected void ShowSettings()
		{
			// Called off the UI thread, the method reposts itself with BeginInvoke and returns at
			// once, so the caller does not wait for the dialog.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(ShowSettings));
				return;
			}

			// The two checks run one after the other. If the user switches to TCP/IP in the
			// dialog, the second check restarts the main form's socket in the same call.
			if (SettingsHelper<ViewOptions>.Current.Connection.ConnectionType != ConnectionType.TcpIp)
			{
				using (MainSettings ms = new MainSettings())
					ms.ShowDialog(this);
			}
			if (SettingsHelper<ViewOptions>.Current.Connection.ConnectionType == ConnectionType.TcpIp)
			{
				MDIParentForm.MainForm.RestartSocket();
			}

		}

		protected void ClosePort()
		{
			// The port is closed first and then put into standby.
			_port.Close();
			_port.Standby();
		}

		#endregion

		#region Protected commDlg member functions that deal with RemoteData

		public T CurrentData
		{
			get
			{
				// Every read and write of _remoteData takes this same lock. The lock is reentrant,
				// so the private setter can hold it while SwapCurrentDataDirectly takes it again.
				lock (_remoteDataLock)
				{
					return _remoteData;
				}
			}
			private set
			{
				lock (_remoteDataLock)
				{
					SwapCurrentDataInstance(value);
				}
			}
		}

		protected void SwapCurrentDataDirectly(T newData)
		{
			lock (_remoteDataLock)
			{
				_remoteData = newData;
			}
		}

		protected List<BindingDataSource> Bindings
		{
			get { return _bindings; }
		}

		protected virtual void RemoveExistingBindings()
		{
			if (_bindings.Count == 0)
				return;
			// Each binding is cleared before the list is emptied, so none is left attached to the
			// old data.
			foreach (BindingDataSource bds in _bindings)
			{
				bds.Clear();
			}
			_bindings.Clear();
		}

		protected void AddNewBindings()
		{
			_bindings.AddRange(CreateBindings());
		}

		protected string CurrentFilename
		{
			get { return _currentFilename; }
			set
			{
				// null is stored as "" so that the caption and Save can treat it as having no
				// file.
				_currentFilename = value ?? "";
				SetFormCaption();
			}
		}

		void SetFormCaption()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action(SetFormCaption));
				return;
			}

			// Example: for "meter.cfg" with unsaved changes the caption is the localized
			// InstConfig text followed by " - [meter.cfg] *".
			string name = String.IsNullOrEmpty(_currentFilename) ? Localization.GetString("RemConfUnsavedFilename") : Path.GetFileName(_currentFilename);
			string dirty = FormDirty ? " *" : "";

			Text = Localization.GetString("InstConfig") + " - [" + name + "]" + dirty;
		}

		protected bool ShouldCancelRewrite()
		{
			// Returns true only when the caller should stop: the user picked Cancel, or picked Yes
			// and the save did not complete. Picking No discards the changes.
			if (!FormDirty)
				return false;
			DialogResult res = MessageBox.Show(Localization.GetString("RemConfUnsavedChangesMessage"),
				Localization.GetString("RemConfUnsavedChangesTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
			return res == DialogResult.Cancel || (res == DialogResult.Yes && !Save());
		}

		protected bool Save()
		{
			// With no file name yet, SaveAs asks for one.
			return !String.IsNullOrEmpty(_currentFilename) ? Save(_currentFilename) : SaveAs();
		}

		protected bool SaveAs()
		{
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				string extension = ConfigFileExtension;

				dlg.Filter = ConfigFileExtensionFilters;
				dlg.DefaultExt = extension;
				// The suggested name is the localized default name, a dot and the extension.
				dlg.FileName = Localization.GetString("RemConfFileDefaultName") + "." + extension;

				DialogResult res = dlg.ShowDialog();
				if (res != DialogResult.OK)
					return false;
				return Save(dlg.FileName);
			}
		}

		protected void Open(string filename)
		{
			try
			{
				// The data is deserialized first, so a file that fails to load changes neither the
				// file name nor the data.
				T data = XmlHelper<T>.Deserialize(filename);
				CurrentFilename = filename;
				CurrentData = data;
			}
			catch (Exception ex)
			{
				Log.WriteException( this, ex );
				MessageBox.Show(Localization.GetAndFormat("ErrorOpeningConfigMessage",VendorInfo.AppNameShort),
					Localization.GetString("ErrorOpeningConfigTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		protected bool Save(string filename)
		{
			try
			{
				// FormDirty is cleared only after the file is written, so a failed save keeps the
				// changes marked as unsaved.
				XmlHelper<T>.Serialize( CurrentData, filename );
				CurrentFilename = filename;
				FormDirty = false;
				return true;
			}
			catch (Exception e)
			{
				Log.WriteException( this, e );
				MessageBox.Show(Localization.GetString("ErrorSavingConfigMessage"),
					Localization.GetString("ErrorSavingConfigTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		protected void New()
		{
			if (ShouldCancelRewrite())
				return;
			// Sets new data and clears CurrentFilename, so the next save asks for a file name.
			CurrentFilename = "";
			CurrentData = new T();
		}

		protected void Open()
		{
			// The unsaved-changes prompt comes before the file dialog, so cancelling it shows no
			// dialog.
			if (ShouldCancelRewrite())
				return;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				string extension = ConfigFileExtension;
				dlg.Filter = ConfigFileExtensionFilters;
				dlg.DefaultExt = extension;

				DialogResult res = dlg.ShowDialog();
				if (res != DialogResult.OK)
					return;
				Open(dlg.FileName);
			}
		}

		protected virtual string ConfigFileExtension
		{
			// Subclasses can override the extension and the filters to use their own file type.
			get { return Localization.GetString("RemConfFileExtension"); }
		}

		protected virtual string ConfigFileExtensionFilters
		{
			get { return Localization.RemoteConfigExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters; }
		}

		#endregion
	}
}
