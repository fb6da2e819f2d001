/*
 * Firmware variant of the updater form. It reuses the base download flow but builds the instrument
 * update manager and background updater from the instrument version passed in, and it replaces the
 * final step. After the archive is extracted, it looks for a .hex file in the extracted folder. It
 * then either starts the flash programmer shipped in that folder in quiet mode or opens the
 * current FlashWizard as a modal dialog, and closes.
 */
using System;
using System.Windows.Forms;
using Elsalix.PowerView;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Flash;
using System.IO;

namespace Elsalix.Updater
{
    public class InstrumentUpdateForm : UpdateForm
    {
        /// <summary>
        /// Stays Unknown when the parameterless constructor is used. The base form reads it only
        /// from its Load handler, so the value assigned in the constructor is already in place when
        /// the managers are built.
        /// </summary>
        private readonly IVersionInfo _instVersion = VersionInfo.Unknown;

        protected override IVersionInfo CurrentVersion
        {
            get { return _instVersion; }
        }

        public InstrumentUpdateForm()
        {

        }

        public InstrumentUpdateForm(IVersionInfo previousVersion)
            : this()
        {
            // Runs after the base constructor has already set the application title, so the
            // firmware title replaces it.
            Text = Localization.ApplicationVendorName + " " + Localization.GetString("FirmwareUpdater") + " " + Localization.ApplicationFullVersion;
            _instVersion = previousVersion;
        }

        protected override IUpdateManager CreateUpdateManager()
        {
            return UpdateManagerFactory.CreateForInstrument(CurrentVersion);
        }

		protected override IBackgroundUpdate CreateBackgroundUpdater(IUpdateManager updateManager)
		{
			return new InstrumentBackgroundUpdate(updateManager, CurrentVersion);
		}

        protected override void OnSuccesullyCompleted(DownloadEventArgs e)
        {
            // e.FileName holds the extraction folder; an empty name closes the form without
            // flashing anything.
            if (string.IsNullOrEmpty(e.FileName))
            {
                Close();
                return;
            }

            var path = e.FileName;
            // The trailing backslash lets the folder be joined to file names by plain
            // concatenation below.
            if (!path.EndsWith("\\")) path += "\\";

            var files = Directory.GetFiles(path, "*.hex");
            if (files.Length == 0)
            {
                MessageBox.Show(Localization.GetAndFormat("UpdaterNoHexFileFoundInArchiveMessage", VendorInfo.AppNameShort),
                    Localization.GetString("UpdaterNoHexFileFoundInArchiveTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }
            // When several .hex files exist, only the first one returned is used.
            var hex = files[0];
            var newFlashPath = path + "Elsalix.PowerView.Flash.exe"; // new versions already contain the flash programmer

            if (File.Exists(newFlashPath))
            {
                // The hex path is quoted so spaces survive. The process is not awaited, so the
                // form closes while the programmer runs.
                var args = "-file=\"" + hex + "\" -mode=quiet";
                System.Diagnostics.Process.Start(newFlashPath, args);

            }
            else
            {
                var flasher = GetCurrentVersionFlashProgrammer(hex, true);
                // ShowDialog blocks until the wizard closes, so the Close below runs only
                // afterwards.
                flasher.ShowDialog();
            }
            Close();
        }

        /// <summary>
        /// Returns the wizard unshown. showWarning adds WarningMode to the flags passed to it.
        /// </summary>
        protected Form GetCurrentVersionFlashProgrammer(string path, bool showWarning)
        {
        	ProgrammerMode pmode = ProgrammerMode.SourceAndDestinationProvided;
        	if (showWarning) pmode |= ProgrammerMode.WarningMode;
            var frm = new FlashWizard(pmode, path);
            return frm;
        }


        /// <summary>
        /// Firmware wording for the case where the found version is Unknown; the base
        /// OnLatestVersionAlreadyInstalled calls this before closing.
        /// </summary>
        protected override void NoCompatibleVersionFound()
        {
            MessageBox.Show(Localization.GetString("UpdaterFirmwareUpToDateMessage"),
                                                Localization.GetString("UpdaterUpToDateTitle"), MessageBoxButtons.OK,
                                                MessageBoxIcon.Information);
        }

	    /// <summary>
	    /// Firmware wording for the offer to reinstall an older or equal version; only a Yes answer
	    /// makes the base start the download.
	    /// </summary>
	    protected override DialogResult ShouldDownloadOlderVersion(AppVersionEventArgs e)
        {
            return MessageBox.Show(Localization.GetString("UpdaterFirmwareUpToDateMessage") +
                                                        Environment.NewLine + Environment.NewLine +
                                                        Localization.GetAndFormat("UpdaterFirmwareUpToDateDetails", e.PreviousVersion, e.Version),
                                                        Localization.GetString("UpdaterUpToDateTitle"), MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Information);
        }
    }
}
