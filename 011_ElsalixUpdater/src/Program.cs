using System;
using System.Windows.Forms;

using Elsalix.PowerView.Common;

namespace Elsalix.Updater
{

	/// <summary>
	/// Zagotovi, da se program ne odpre dvakrat
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
            // The instance name includes the product version, so a different version is not
            // treated as the same instance.
            using (var spi = new SingleProgramInstance("Elsalix.Updater." + Application.ProductVersion))
            {
                if (spi != null && !spi.IsSingleInstance)
                {
                    spi.ActivateOtherInstance();
                    return;
                }

                // load default settigns for the application
                try
                {
                    // Load failures are only logged, and the form still starts with whatever settings
                    // were loaded.
                    Settings.Load();

                    ProxySettings.Load();
                }
                catch (Exception e)
                {
                    LogU.WriteException("Main", e);
                }


                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new UpdateForm());
            }
		}
	}
}
