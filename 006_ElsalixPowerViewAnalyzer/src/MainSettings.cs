/*
 * Shows a tabbed settings dialog that copies connection, proxy, display, debug and language
 * options from the SettingsHelper stores into its controls, tracks user edits and writes them
 * back. The constructor fills the combos and check boxes, then clears the change flag, because
 * loading the controls fires the same change handlers that user edits do. Edits reach
 * OnDataChange, which sets dataChanged and enables Apply; Apply and OK call UpdateChanges, which
 * copies every control back and saves both stores. Changing the connection type reshapes the
 * Connection tab and reloads the port and baud lists. The proxy password box shows a fixed mask,
 * and _pwdChanged decides whether the typed text or the stored password is saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
	public partial class MainSettings : Form
	{
		/// <summary>
		/// Pairs a culture name with its display name for the language combo; ToString returns the
		/// display name, so that is the text the combo shows.
		/// </summary>
		private class CultureInfoShort
		{
			private string _shortName;
			private string _fullName;

			public string ShortName
			{
				get { return _shortName; }
				set { _shortName = value; }
			}
			public string FullName
			{
				get { return _fullName; }
				set { _fullName = value; }
			}
			public override string ToString()
			{
				return _fullName;
			}
			public CultureInfoShort(string shortName, string fullName)
			{
				this._shortName = shortName;
				this._fullName = fullName;
			}
			/// <summary>
			/// Two entries are equal only when both names match, which lets List.Contains in
			/// comboLanguage_DrawItem find an installed culture even though the lists hold separate
			/// instances.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (ReferenceEquals(this, obj)) return true;
				if (obj == null || !obj.GetType().Equals(this.GetType())) return base.Equals(obj);
				CultureInfoShort info = obj as CultureInfoShort;
				if (info != null)
				{
					if (info.FullName != this.FullName) return false;
					if (info.ShortName != this.ShortName) return false;
					return true;
				}
				return base.Equals(obj);
			}
			public override int GetHashCode()
			{
				// XORs the two hashes, so entries that are equal under Equals get the same hash.
				return _fullName.GetHashCode() ^ _shortName.GetHashCode();
			}
		}

		/// <summary>
		/// Set by OnDataChange and cleared after loading and after Apply; UpdateChanges writes
		/// nothing while it is false unless Log.FORCE_TRUE returns true.
		/// </summary>
		private bool dataChanged;
		/// <summary>
		/// True once the password box holds text that is neither empty nor the mask; until then the
		/// stored password is kept on save.
		/// </summary>
		private bool _pwdChanged;

		/// <summary>
		/// All specific cultures sorted by display name; the order of this list must match the
		/// combo items, because comboLanguage_DrawItem indexes it with the item index.
		/// </summary>
		private List<CultureInfoShort> _cultures = GetCultures();
		private List<CultureInfoShort> _installedCultures = GetInstalledCultures();

		#region PORT NAMING
		/// <summary>
		/// Gets all COM port names present as strings.
		/// </summary>
		/// <returns>A string array containing the names of all available com ports</returns>
		private string[] GetAllPortNames(ConnectionType connectionType)
		{
			// On an exception, a driver prompt is shown only for UsbToSerial; for every other type
			// dr stays Abort and the method returns a single "not available" entry.
			DialogResult dr;
			try
			{
				return CommunicationParameters.GetPortNames(connectionType);
			}
			catch (Exception e)
			{
				Log.WriteException(this, e);
				dr = DialogResult.Abort;
				if (connectionType == ConnectionType.UsbToSerial)
				{
					dr = MessageBox.Show(Localization.GetString("MessageDriverNotInstalledProperly"),
						Localization.GetString("ErrorDriverNotInstalledProperly"),
                        MessageBoxButtons.AbortRetryIgnore,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2);
				}
				if (dr != DialogResult.Retry)
				{
					return new string[] { Localization.NotAvailable };
				}
			}
			// Reached only when the user picks Retry, so the method recurses and repeats the
			// lookup for as long as Retry is chosen.
			return GetAllPortNames(connectionType);
		}
		#endregion

		public MainSettings()
		{
			InitializeComponent();
			// Setting the connection type's SelectedIndex raises
			// comboCommType_SelectedIndexChanged, which also loads the port names and baud rates
			// and enables Apply.
			ComboLoadConnectionTypes();
			ComboLoadBaudRates();
			ComboLoadCultures();
            ComboLoadProxyAuto();
			CheckBoxLoad(chkDisplayWelcomeScreenOnStartup, SettingsHelper<ViewOptions>.Current.Display.ShowWelcomeScreenOnStartup);
			CheckBoxLoad(chkEnableLogging, SettingsHelper<ViewOptions>.Current.Debug.EnableLogging);
			CheckBoxLoad(chkDownloadSingleBlockAlways, SettingsHelper<ViewOptions>.Current.Debug.DownloadSingleBlockAlways);
			CheckBoxLoad(chkShowRemoteDebugTerminal, SettingsHelper<ViewOptions>.Current.Debug.AllowRemoteConfigDebugTerminal);
			CheckBoxLoad(chkDisplayWelcomeScreenOnStartup, SettingsHelper<ViewOptions>.Current.Display.ShowWelcomeScreenOnStartup);
			CheckBoxLoad(chkShowSystemRecordsWhenDownloading, SettingsHelper<ViewOptions>.Current.Display.ShowSystemRecordsWhenDownloading);
			CheckBoxLoad(chkFocusAnalyzerWhenNodeClicked, SettingsHelper<ViewOptions>.Current.Display.FocusRecordAnalyzerOnClick);
			CheckBoxLoad(chkShowSystemChannels, SettingsHelper<ViewOptions>.Current.Display.ShowSystemChannels);
			CheckBoxLoad(chkShowSystemEventsAlarms, SettingsHelper<ViewOptions>.Current.Display.ShowNativeEventsInRecordAnalyzer);
			CheckBoxLoad(chkOpenSingleRecordAutomatically, SettingsHelper<ViewOptions>.Current.Display.OpenRecordAutomaticallyIfOnlyOneInFile);
			CheckBoxLoad(chkFetchRssFeedOnStartup, SettingsHelper<ViewOptions>.Current.Environment.FetchRssFeedOnStartup);
			CheckBoxLoad(chkEnableUPNP, SettingsHelper<ViewOptions>.Current.Connection.EnableUPnP);
			CheckBoxLoad(chkProxyAuth, SettingsHelper<ProxySettings>.Current.ProxyPasswordNeeded);
			tbProxyHost.Text = SettingsHelper<ProxySettings>.Current.ProxyHost;
			tbProxyPort.Text = SettingsHelper<ProxySettings>.Current.ProxyPort;
			tbSocketPort.Text = SettingsHelper<ViewOptions>.Current.Connection.SocketPort.ToString();

            ProxySettings.IProxyCredentials cred = SettingsHelper<ProxySettings>.Current.GetProxyCredentials();
			tbProxyUser.Text = cred.ProxyName;
			// The real password is never put in the box; tbProxyPwd_TextChanged ignores this mask,
			// so setting it does not set _pwdChanged.
			tbProxyPwd.Text = "****************"; // we do not show the password

			if (!string.IsNullOrEmpty(SettingsHelper<ViewOptions>.Current.Connection.SimulatedConnectionFileName))
			{
				TextBoxLoad(txtBoxFile, SettingsHelper<ViewOptions>.Current.Connection.SimulatedConnectionFileName);
			}
			else
			{
				TextBoxLoad(txtBoxFile, "Please select a binary log file (find them at My Documents/Elsalix/PowerView/Log/)");
			}
			btnTestUPNP.Enabled = chkEnableUPNP.Checked;
			
			// Loading the controls above raised the change handlers, so the flag and the Apply
			// button are reset to show an unedited form.
			dataChanged = false;
			btnApply.Enabled = false;

			Log.InitSuccess(this);
		}

		private static List<CultureInfoShort> GetInstalledCultures()
		{
			// Projects the installed CultureInfo objects into the short form so
			// comboLanguage_DrawItem can compare them with _cultures entries by value.
			return new ListProjection<System.Globalization.CultureInfo, CultureInfoShort>
            (UserFolders.GetInstalledCultures(), delegate(System.Globalization.CultureInfo ci)
            {
                return new CultureInfoShort(ci.Name, ci.DisplayName);
            });
		}

        private static List<CultureInfoShort> GetCultures()
        {
            List<CultureInfoShort> resultCultures = new List<CultureInfoShort>();
            foreach (System.Globalization.CultureInfo ci in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures))
            {
                resultCultures.Add(new CultureInfoShort(ci.Name, ci.DisplayName));
            }
            Introsort.Sort(resultCultures, delegate(CultureInfoShort a, CultureInfoShort b) { return String.Compare(a.FullName, b.FullName); });
            return resultCultures;
        }


		private void ComboLoadCultures()
		{
			// Owner drawing is needed so that installed cultures can be shown in bold.
			comboLanguage.DrawMode = DrawMode.OwnerDrawFixed;
			comboLanguage.DrawItem += comboLanguage_DrawItem;
			comboLanguage.Items.AddRange(_cultures.ToArray());
			string selectedLanguage = SettingsHelper<ViewOptions>.Current.Environment.Culture;
			// Looks up the saved culture by short name; if none matches, en-US is chosen, and if
			// that is also missing no item is selected.
			CultureInfoShort selectedItem = _cultures.Find(delegate(CultureInfoShort ci)
			{
				return selectedLanguage == ci.ShortName;
			});
			if (selectedItem == null)
			{
				selectedItem = _cultures.Find(delegate(CultureInfoShort ci)
				{
					return ci.ShortName == "en-US";
				});
			}
			comboLanguage.SelectedItem = selectedItem;
		}

        private void comboLanguage_DrawItem(object sender, DrawItemEventArgs e)
        {
			e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
			e.DrawBackground();
			// An index of -1 occurs when there is no item to draw, so only the background is
			// painted.
			if (e.Index < 0 || e.Index >= _cultures.Count)
			{
				return;
			}
            CultureInfoShort item = _cultures[e.Index];
            string text = item.ToString();
            // Contains relies on CultureInfoShort.Equals; an entry found in the installed list is
            // drawn bold, all others are drawn in the normal font.
            if (!_installedCultures.Contains(item))
            {
                TextRenderer.DrawText(e.Graphics, text, e.Font, e.Bounds.Location, SystemColors.ControlText);
            }
            else
            {
                using (Font f = new Font(e.Font, FontStyle.Bold))
                {
                    TextRenderer.DrawText(e.Graphics, text, f, e.Bounds.Location, SystemColors.ControlText);
                }
            }
        }

        /// <summary>
        /// Get culture name
        /// </summary>
        /// <param name="ci">Culture info object</param>
        /// <returns>Culture name</returns>
        private String GetCultureName(System.Globalization.CultureInfo ci)
        {
            return ci.DisplayName;
        }

        #region COMBO LOADING METHODS

        private void ComboLoadProxyAuto()
        {
            ProxyType[] proxyTypes = new ProxyType[] { ProxyType.None, ProxyType.System, ProxyType.Custom };            
            // ComboLoad sorts the three values by enum order and shows their localized names, then
            // selects the saved proxy type.
            ComboLoad<ProxyType>(proxyTypes, comboProxyAuto, SettingsHelper<ProxySettings>.Current.ProxyType, Localization.GetProxyType);
			CheckProxyEnableStatus();
        }

		private void ComboLoadBaudRates()
		{
			// Reads the type from the combo text rather than from settings, so the list follows
			// the type currently selected in the dialog.
			ConnectionType connectionType = EnumHelper<ConnectionType>.ParseLocalized(comboCommType.Text, Localization.GetConnectionType);
			int[] baudrates = CommunicationParameters.GetBaudRates(connectionType);
			ComboLoad<int>(baudrates, comboBaudRate, SettingsHelper<ViewOptions>.Current.Connection.PortBaudRate);
			// ComboLoad sorts the rates ascending, so the last index is the highest; with rates
			// 9600 and 115200 and a newly selected type, 115200 is picked instead of the saved
			// rate.
			if (connectionType != SettingsHelper<ViewOptions>.Current.Connection.ConnectionType && comboBaudRate.Items.Count > 0)
			{
				// if connection type changes, choose HIGHEST baudrate
				comboBaudRate.SelectedIndex = comboBaudRate.Items.Count - 1;
			}
		}


		private void ComboLoadConnectionTypes()
		{
			comboCommType.Items.Add(Localization.GetConnectionType(ConnectionType.Serial));
			comboCommType.Items.Add(Localization.GetConnectionType(ConnectionType.UsbToSerial));
			comboCommType.Items.Add(Localization.GetConnectionType(ConnectionType.TcpIp));
			comboCommType.Items.Add(Localization.GetConnectionType(ConnectionType.UsbFileSystem));
			// The BinaryLog and LcdSimulator entries are listed only while this debug option is
			// on.
			if (SettingsHelper<ViewOptions>.Current.Debug.ShowLcdSimulatorInSettings)
			{
				comboCommType.Items.Add(Localization.GetConnectionType(ConnectionType.BinaryLog));
				comboCommType.Items.Add(Localization.GetConnectionType(ConnectionType.LcdSimulator));
			}
			comboCommType.SelectedIndex = Utility.FindMatch(comboCommType, SettingsHelper<ViewOptions>.Current.Connection.ConnectionType, Localization.GetConnectionType);
		}
		#endregion

		private void UpdateChanges()
		{
			// Copies every control back into the settings objects, not only the ones that were
			// edited.
			if (dataChanged || Log.FORCE_TRUE(this))
			{
				ViewOptions viewOptions = SettingsHelper<ViewOptions>.Current;

				viewOptions.Connection.PortName = comboPortName.Text;
				viewOptions.Connection.PortBaudRate = Utility.ToInt32(comboBaudRate.Text);
				viewOptions.Connection.SimulatedConnectionFileName = txtBoxFile.Text;

				viewOptions.Display.FocusRecordAnalyzerOnClick = chkFocusAnalyzerWhenNodeClicked.Checked;
				viewOptions.Display.ShowSystemChannels = chkShowSystemChannels.Checked;
				viewOptions.Display.ShowWelcomeScreenOnStartup = chkDisplayWelcomeScreenOnStartup.Checked;
				viewOptions.Display.OpenRecordAutomaticallyIfOnlyOneInFile = chkOpenSingleRecordAutomatically.Checked;
				viewOptions.Display.ShowSystemRecordsWhenDownloading = chkShowSystemRecordsWhenDownloading.Checked;
				viewOptions.Display.ShowNativeEventsInRecordAnalyzer = chkShowSystemEventsAlarms.Checked;
				viewOptions.Debug.DownloadSingleBlockAlways = chkDownloadSingleBlockAlways.Checked;
				viewOptions.Debug.EnableLogging = chkEnableLogging.Checked;
				viewOptions.Debug.AllowRemoteConfigDebugTerminal = chkShowRemoteDebugTerminal.Checked;
				viewOptions.Connection.SocketPort = Utility.ToInt32(tbSocketPort.Text);
				viewOptions.Connection.EnableUPnP = chkEnableUPNP.Checked;
				viewOptions.Environment.FetchRssFeedOnStartup = chkFetchRssFeedOnStartup.Checked;

				// The default family is reset to Family.Default on each save, whatever it held
				// before.
				viewOptions.Environment.DefaultFamily = Family.Default;

				SettingsHelper<ProxySettings>.Current.ProxyPasswordNeeded = chkProxyAuth.Checked;
				SettingsHelper<ProxySettings>.Current.ProxyType = EnumHelper<ProxyType>.ParseLocalized(comboProxyAuto.Text, Localization.GetProxyType);
				SettingsHelper<ProxySettings>.Current.ProxyHost = tbProxyHost.Text;
				SettingsHelper<ProxySettings>.Current.ProxyPort = tbProxyPort.Text;

				string password = tbProxyPwd.Text;
				// Without an edit the box holds the mask or is empty, so the stored password is
				// read back and saved again with the user name.
				if (!_pwdChanged)
				{
					password = SettingsHelper<ProxySettings>.Current.GetProxyCredentials().ProxyPwd;
				}
				SettingsHelper<ProxySettings>.Current.SetProxyCredentials(tbProxyUser.Text, password);

				try
				{
					// A parse failure is swallowed, leaving the saved connection type as it was.
					viewOptions.Connection.ConnectionType = EnumHelper<ConnectionType>.ParseLocalized(comboCommType.Text, Localization.GetConnectionType);
				}
				catch { /*ignore*/ }

				SettingsHelper<ViewOptions>.Save();
				SettingsHelper<ProxySettings>.Save();
				// Logging takes the new setting at once, without a restart.
				Log.DebuggingEnabled = SettingsHelper<ViewOptions>.Current.Debug.EnableLogging;

				CultureInfoShort selectedCulture = comboLanguage.SelectedItem as CultureInfoShort;
				if (selectedCulture != null)
				{
					string selectedCultureName = selectedCulture.ShortName;
					// A different culture is saved a second time and the user is told a restart is
					// needed; choosing the same culture shows nothing.
					if (viewOptions.Environment.Culture != selectedCultureName)
					{
						viewOptions.Environment.Culture = selectedCultureName;
						SettingsHelper<ViewOptions>.Save();
						MessageBox.Show(Localization.GetAndFormat("LanguageChangeRestartNeeded", selectedCulture.FullName, VendorInfo.AppNameShort),
									Localization.GetString("LanguageChangeRestartNeededTitle"),
									MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
		}
		private void ComboLoadPortNames()
		{
			// Serial is used when the combo text parses to Unknown or throws, so a port list is
			// always requested.
			ConnectionType ConnectionType = ConnectionType.Serial;// default is this
			try
			{
				ConnectionType = EnumHelper<ConnectionType>.ParseLocalized(comboCommType.Text, Localization.GetConnectionType);
				if (ConnectionType == ConnectionType.Unknown)
				{
					ConnectionType = ConnectionType.Serial;// error case
				}
			}
			catch (Exception e)
			{
				Log.WriteException(this, e);
				ConnectionType = ConnectionType.Serial;// error case
			}
			string[] strings = GetAllPortNames(ConnectionType);
			// A placeholder entry keeps the combo non-empty, so ComboLoad still runs its selection
			// step.
			if (strings.Length == 0)
			{
				strings = new[] { Localization.GetString("NoPortsFound") };
			}

			ComboLoad<string>(strings, comboPortName, SettingsHelper<ViewOptions>.Current.Connection.PortName);
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
		private void ComboLoad<T>(T[] items, ComboBox comboBox, T selectedItem)
		{
			// Sorts the caller's array in place before the items are added, so the combo order is
			// the natural order of T.
			Introsort.Sort(items);
			comboBox.Items.Clear();
			foreach (T item in items)
			{
				comboBox.Items.Add(item);
			}
			if (items.Length > 0)
			{
				// FindMatch compares items through their ToString text against the saved value.
				comboBox.SelectedIndex = Utility.FindMatch<T>(comboBox, selectedItem, delegate(T item) { return item.ToString(); });
			}
		}
		private void ComboLoad<T>(T[] items, ComboBox comboBox, T selectedItem, Func<T, string> projection)
		{
			// Items are sorted by T but stored as projected strings; FindMatch uses the same
			// projection to locate the saved value among them.
			Introsort.Sort(items);
			comboBox.Items.Clear();
			foreach (T item in items)
			{
				comboBox.Items.Add(projection(item));
			}
			if (items.Length > 0)
			{
				comboBox.SelectedIndex = Utility.FindMatch<T>(comboBox, selectedItem, projection);
			}
		}
		private void CheckBoxLoad(CheckBox cb, bool state)
		{
			cb.Checked = state;
		}
		private void TextBoxLoad(TextBox tb, string txt)
		{
			tb.Text = txt;
		}
		private void OnDataChange(object sender, EventArgs e)
		{
			// Shared handler for most input controls; it only sets the flag and enables Apply, and
			// saving waits for Apply or OK.
			dataChanged = true;
			if (!btnApply.Enabled) btnApply.Enabled = true;
		}
		private void btnApply_Click(object sender, EventArgs e)
		{
			this.UpdateChanges();
			// Cleared after saving so a second Apply writes nothing until another edit is made.
			dataChanged = false;
			btnApply.Enabled = false;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// OK runs the full Apply path first, so a pending edit is saved before the form
			// closes.
			btnApply_Click(sender, e);
			Close();
		}

		private void comboCommType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Shows only the parameter group that the selected type uses; TcpIp and UsbFileSystem
			// leave the baud label and combo visibility as it was.
			ConnectionType cType = EnumHelper<ConnectionType>.ParseLocalized(comboCommType.Text, Localization.GetConnectionType);
			switch (cType)
			{
				case ConnectionType.Serial:
					{
						groupSerial.Text = " " + Localization.GetString("SerialPortParameters") + " ";
						groupSerial.Visible = true;
						groupFile.Visible = false;
						groupTcpIp.Visible = false;
						lblBaudRate.Visible = true;
						comboBaudRate.Visible = true;
						break;
					}
				case ConnectionType.BinaryLog:
					{
						groupSerial.Visible = false;
						groupFile.Visible = true;
						groupTcpIp.Visible = false;
						lblBaudRate.Visible = true;
						comboBaudRate.Visible = true;
						break;
					}
				case ConnectionType.UsbToSerial:
					{
						groupSerial.Text = " " + Localization.GetString("UsbPortParameters") + " ";
						groupSerial.Visible = true;
						groupFile.Visible = false;
						groupTcpIp.Visible = false;
						lblBaudRate.Visible = true;
						comboBaudRate.Visible = true;
						break;
					}
				case ConnectionType.LcdSimulator:
					{
						groupSerial.Visible = true;
						groupFile.Visible = false;
						groupTcpIp.Visible = false;
						lblBaudRate.Visible = false;
						comboBaudRate.Visible = false;
						break;
					}
				case ConnectionType.TcpIp:
					{
						groupSerial.Visible = false;
						groupFile.Visible = false;
						groupTcpIp.Visible = true;
						break;
					}
				case ConnectionType.UsbFileSystem:
					{
						groupSerial.Visible = false;
						groupFile.Visible = false;
						groupTcpIp.Visible = false;
						break;
					}
			}

			// Port names and baud rates depend on the new type, so both lists are rebuilt after
			// every change.
			ComboLoadPortNames();
			ComboLoadBaudRates();
			btnApply.Enabled = true;
		}

		/// <summary>Opens a file browser dialog that sets txtBoxFile on success.</summary>
		private void btnFileSelect_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog ofd = new OpenFileDialog())
			{
				ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				ofd.Filter = Localization.BinaryFilesExtensionFilters
                    + Localization.AndAlsoAllFilesExtensionFilters;
				if (ofd.ShowDialog(this) == DialogResult.OK)
				{
					txtBoxFile.Text = ofd.FileName;
				}
			}
		}

        private void comboProxyAuto_SelectedIndexChanged(object sender, EventArgs e)
        {
			CheckProxyEnableStatus();
            OnDataChange(sender, e);
        }

		private void CheckProxyEnableStatus()
		{
			ProxyType type = EnumHelper<ProxyType>.ParseLocalized(comboProxyAuto.Text, Localization.GetProxyType);
			// Of the three types in the combo, only Custom enables the host and port boxes.
			EnableProxyHost(type != ProxyType.None && type != ProxyType.System);
            EnableProxyAuth();
		}
        private void EnableProxyAuth()
        {
			// The user and password boxes follow the authentication check box whatever proxy type
			// is chosen.
			bool en = chkProxyAuth.Checked;
            tbProxyUser.Enabled = en;
            tbProxyPwd.Enabled = en;
        }

        private void EnableProxyHost(bool enabled)
        {
            tbProxyHost.Enabled = enabled;
            tbProxyPort.Enabled = enabled;
        }

        private void chkProxyAuth_CheckedChanged(object sender, EventArgs e)
        {
            EnableProxyAuth();
            OnDataChange(sender, e);
        }

        private void tbProxyPwd_TextChanged(object sender, EventArgs e)
        {
            // Clearing the box on focus, or putting the mask back, leaves _pwdChanged false; any
            // other text marks the password as edited, and later saves use the box text.
            if (tbProxyPwd.Text != string.Empty && tbProxyPwd.Text != "****************")
            {
                _pwdChanged = true;
            }
            OnDataChange(sender, e);
        }

        private void tbProxyPwd_Enter(object sender, EventArgs e)
        {
            // Clears the mask on focus so the user types into an empty box; once edited, the text
            // is left alone.
            if (!_pwdChanged)
            {
                tbProxyPwd.Text = string.Empty;
            }            
        }

        private void tbProxyPwd_Leave(object sender, EventArgs e)
        {
            // Puts the mask back if the user left without typing a new password.
            if (!_pwdChanged)
            {
                tbProxyPwd.Text = "****************";
            }
        }

        private void tbSocketPort_Leave(object sender, EventArgs e)
        {
			int port = 0;
			// Text that does not parse leaves port at 0, which is then checked against the allowed
			// range like any other value.
			int.TryParse(tbSocketPort.Text, out port);
            if (!SettingsHelper<ViewOptions>.Current.Connection.AllowedPortRange.Contains(port))
            {
                // An out-of-range port is replaced by a random port from the allowed range, which
                // also raises TextChanged and marks the form as changed.
                tbSocketPort.Text = SettingsHelper<ViewOptions>.Current.Connection.AllowedPortRange.PickRandom().ToString();
            }
        }

		private void chkEnableUPNP_CheckedChanged(object sender, EventArgs e)
		{
			btnTestUPNP.Enabled = chkEnableUPNP.Checked;
		}

		private void btnTestUPNP_Click(object sender, EventArgs e)
		{
			if (NatHelper.Instance.IsUPnPSupported)
			{
				MessageBox.Show(Localization.GetString("UPnPConfigOkMsg"), Localization.GetString("UPnPConfigOkTitle"), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show(Localization.GetString("UPnPConfigFailedMsg"), Localization.GetString("UPnPConfigFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Unchecking raises chkEnableUPNP_CheckedChanged, which disables the test button.
				chkEnableUPNP.Checked = false;
			}
		}

	}
}
