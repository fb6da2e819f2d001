/*
 * Stands in for a real update manager, returning fixed results after sleeps. Login succeeds, the
 * version check reports 2.0.510, and the download reports progress in 1000 steps of about 1 ms
 * each against a fixed size. StopCurrentOperation sets a volatile flag that ends the progress loop
 * early, but the download still returns Success with a fixed path under the temporary folder.
 */
using System.Threading;

using Elsalix.PowerView.Common;


namespace Elsalix.Updater
{
    class MockUpdateManager : BaseUpdateManager
    {
        private volatile bool _stop;

        #region Abstract members implementation

        public override bool  Login()
        {
            Thread.Sleep(1000);

            return true;
        }

       public override IVersionInfo GetNewVersionNumber()
        {
            Thread.Sleep(2000);

            return new VersionInfo("2.0.510");
        }

        public override DownloadResult SaveReleaseToLocalFolder()
        {
            Thread.Sleep(2000);

             _stop = false;
            long fileSize = 41943040;

            for (int i = 0; i < 1000 && !this._stop; i++)
            {
                Thread.Sleep(1);
                long a = (long)((fileSize / 1000) * i);
                this.OnProgressChanged(a, fileSize);
            }
                

            return new DownloadResult( DownloadResultType.Success, Settings.Current.TemporaryFolder + @"PowerView2.0.510\PowerView.zip");
        }

        public override void StopCurrentOperation()
        {
            this._stop = true;
        }


        #endregion

    }
}
