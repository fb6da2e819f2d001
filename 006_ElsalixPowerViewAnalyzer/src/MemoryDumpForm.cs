/*
 * Downloads the instrument's full flash memory and saves it as a zip file the user picks. After
 * the form loads, a save dialog asks for the target path; cancelling it closes the form without
 * starting the download. When the base form reports the download, the bytes are kept in _rawData.
 * A background thread then writes them to a temporary file, compresses that file into the chosen
 * zip and deletes it. Success and failure on that thread are both handed back to the GUI queue,
 * which shows any error and closes the form.
 */
namespace Elsalix.PowerView.Analyzer
{
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Controls;
    using Elsalix.PowerView.PQ;
    using Elsalix.PowerView.Presentation;
    using System.IO;
    using System.Windows.Forms;

    public class MemoryDumpForm : InstrumentInterfaceForm
    {
        private string _fileName;
        private byte[] _rawData;

        public MemoryDumpForm()
        {
            Load += MemoryDumpForm_Load;
        }

        /// <summary>
        /// Tells the base form to download the whole flash memory.
        /// </summary>
        protected override InternalDownloadMode DownloadMode
        {
            get { return InternalDownloadMode.FullFlash; }
        }

        private void MemoryDumpForm_Load(object sender, System.EventArgs e)
        {
            // Queues the dialog with a delay of 10 instead of showing it inside the Load event
            // itself.
            GuiThreadQueue.Add(LoadDelayed, 10);
        }

        private void LoadDelayed()
        {
            _fileName = GetSaveFileName("Zip compressed Files (*.zip)|*.zip|All Files (*.*)|*.*", "zip");
            // A null name means the dialog was cancelled, so Start is never called.
            if (_fileName == null)
            {
                Close();
                return;
            }

            Start();
        }

        private string GetSaveFileName(string filter, string defaultExt)
        {
            string fileName = null;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // The dialog opens in the last folder stored in the view settings.
                dlg.InitialDirectory = SettingsHelper<ViewOptions>.Current.Environment.LastOpenDialogPath;
                dlg.DefaultExt = defaultExt;
                dlg.AddExtension = true;
                dlg.Filter = filter;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    fileName = dlg.FileName;
                }
            }

            return fileName;
        }

        protected override void OnRecordsDownloaded(object sender, PQDataEventArgs e)
        {
            FlashDataEventArgs args = e as FlashDataEventArgs;
            // Only FlashDataEventArgs carries RawData. Any other argument type is reported as a
            // parse failure and the form closes.
            if (args == null)
            {
                MessageBox.Show(
                    Localization.GetString("FlashDownloadFailed"),
                    Localization.GetString("DownloadParserFailed"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                Close();
                return;
            }

            try
            {
                DownloadProgressBar progressBar = GetCurrentProgressBar();
                if (progressBar != null)
                {
                    progressBar.UpdateProgressBarType(DownloadProgressBar.ProgressBarType.FinishedSuccessfully);
                }

                DownloadProgressBar downloadProgressBar = new DownloadProgressBar(DownloadProgressBar.ProgressBarType.None, "Compressing and saving to disk");
                AddToLayout(downloadProgressBar);

                // Stored in a field because SaveData reads it on the worker thread.
                _rawData = args.RawData;
                SaveDataAsync();

            }
            catch (System.Exception ex)
            {
                Log.WriteException(this, ex);
                ErrorSaving();
            }
        }

        private void SaveDataAsync()
        {
            // Saving runs on a background thread so compression does not block the UI. As a
            // background thread it does not keep the process alive on exit.
            System.Threading.Thread t = new System.Threading.Thread(SaveData);
            t.IsBackground = true;
            t.Priority = System.Threading.ThreadPriority.Normal;
            t.Start();
        }
        private void SaveData()
        {
            try
            {
                if (File.Exists(_fileName))
                {
                    File.Delete(_fileName);
                }
                // The temporary file sits beside the zip. For example, C:\dumps\a.zip gives
                // C:\dumps\flashfile.bin. Existing files at either path are deleted first.
                string directoryName = Path.GetDirectoryName(_fileName);
                if (!directoryName.EndsWith("\\"))
                {
                    directoryName += "\\";
                }
                directoryName += "flashfile.bin";

                if (File.Exists(directoryName))
                {
                    File.Delete(directoryName);
                }

                using (FileStream fileStream = File.Create(directoryName, 8192, FileOptions.SequentialScan))
                {
                    using (BinaryWriter writer = new BinaryWriter(fileStream))
                    {
                        writer.Write(_rawData);
                        writer.Close();
                    }
                    fileStream.Close();
                }

                // Compresses the temporary file into the chosen zip path. The temporary copy is
                // removed afterwards.
                ICSharpCode.SharpZipLib.Zip.SimpleZip.CompressSingleFile(directoryName, _fileName);

                if (File.Exists(directoryName))
                {
                    File.Delete(directoryName);
                }

                // This runs on the worker thread, so closing is queued back to the GUI thread.
                GuiThreadQueue.Add(Close, 10);
            }
            catch (System.Exception ex)
            {
                Log.WriteException(this, ex);
                // On failure the buffer is dropped and the error dialog is queued for the GUI
                // thread.
                _rawData = null;
                GuiThreadQueue.Add(ErrorSaving, 10);
            }
        }
        /// <summary>
        /// Shows the save error and then closes the form. It is called directly from
        /// OnRecordsDownloaded and queued from SaveData.
        /// </summary>
        private void ErrorSaving()
        {
            MessageBox.Show(
                    Localization.GetString("FileSaveErrorMessage"),
                    Localization.GetString("FileSaveErrorTitle"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            Close();
        }
    }
}
