/*
 * Holds the updater's settings on a SettingsHelper subclass whose DefaultFileName is a fixed file
 * under the user's application data path. The setters normalise their input: BaseURL falls back to
 * the default on null and always ends in a slash, and DownloadBufferSize is kept at 1024 or more.
 * TemporaryFolder is rebuilt from the system temp path on each read.
 */
using System;
using System.IO;

using System.Windows.Forms;

using Elsalix.PowerView.Common;

namespace Elsalix.Updater
{
	public class Settings : SettingsHelper<Settings>
	{
        static string fileName = UserFolders.GetApplicationDataPath(@"\Elsalix\PowerView") + @"\Obsadex.Updater.config";

        public override string DefaultFileName
        {
            get { return fileName; }
        }


		string _version = Application.ProductVersion;
        static string _defaultUrl = "https://updates.example/";

		string _baseUrl = _defaultUrl;


        int _downloadBufferSize = 2048;

		public override string Version
        {
			get { return this._version; }
			set { this._version = value; }
		}

		public string BaseURL
		{
			get { return this._baseUrl; }
			// Null restores _defaultUrl; any other value without a trailing slash gets one
			// appended.
			set
			{
				this._baseUrl = value;

				if (value == null)
				{
					this._baseUrl = _defaultUrl;
					return;
				}

				// add only trailing slash if one does not exist
				if (!this._baseUrl.EndsWith("/"))
                {
                    this._baseUrl = this._baseUrl + "/";
				}
			}
		}

        public int DownloadBufferSize
        {
            get { return _downloadBufferSize; }
            set 
            {
                // Values below 1024, including zero and negatives, are raised to 1024; e.g. 512
                // becomes 1024.
                _downloadBufferSize = value;

                if (_downloadBufferSize < 1024)
                    _downloadBufferSize = 1024;

            }
        }



        /// <summary>
        /// Temporary folder
        /// </summary>
        public string TemporaryFolder
        {
            get
            {
                // A backslash is added only when missing, then a fixed two-level subfolder ending
                // in a backslash is appended.
                string tempPath = Path.GetTempPath();
                if (!tempPath.EndsWith(@"\"))
                    tempPath += @"\";

                tempPath += @"Elsalix\Updater\";

                return tempPath;
            }
        }
	}
}
