using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Starts the Analyzer: one instance when the settings ask for it, the settings loaded, the
    /// splash screen shown while the main window is built, then the main window runs.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += ShowThreadException;

            // The instance name includes the product version, so a different version is not
            // treated as the same instance.
            using (var spi = new SingleProgramInstance("Elsalix.PowerView.Analyzer." + Application.ProductVersion))
            {
                MDIParentForm mainForm = Start(spi);
                if (mainForm == null)
                {
                    return;
                }
                Application.Run(mainForm);

                try
                {
                    SettingsHelper<ViewOptions>.Save();
                }
                catch (Exception e)
                {
                    Log.WriteException("Main", e);
                }
            }
        }

        /// <summary>
        /// An exception from a window's event is logged and shown, and the program goes on (under
        /// Mono, without this handler, it ends the program).
        /// </summary>
        internal static void ShowThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.WriteException("Main", e.Exception);
            MessageBox.Show(Localization.GetString("UnhandledExceptionSubtitle") + Environment.NewLine + Environment.NewLine
                + Localization.GetString("UnhandledExceptionMessage") + Environment.NewLine + e.Exception.Message,
                Localization.GetString("UnhandledExceptionTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Loads the settings and builds the main window behind the splash screen, without
        /// showing it. Gives null when the settings allow one instance and another one runs; that
        /// one is brought to the front.
        /// </summary>
        internal static MDIParentForm Start(SingleProgramInstance spi)
        {
            LoadSettings();
            if (SettingsHelper<ViewOptions>.Current.Config.AllowOnlyOneProgramInstance && !spi.IsSingleInstance)
            {
                spi.ActivateOtherInstance();
                return null;
            }
            using (var splash = new SplashScreenManager())
            {
                splash.ShowSplashScreen();
                return new MDIParentForm();
            }
        }

        /// <summary>
        /// Loads the view options and the proxy settings, and applies the language and logging the
        /// view options hold. Load failures are only logged, and the program starts with the
        /// defaults.
        /// </summary>
        private static void LoadSettings()
        {
            try
            {
                SettingsHelper<ViewOptions>.Load();
                SettingsHelper<ProxySettings>.Load();
            }
            catch (Exception e)
            {
                Log.WriteException("Main", e);
            }

            ViewOptions options = SettingsHelper<ViewOptions>.Current;
            Log.DebuggingEnabled = options.Debug.EnableLogging;
            try
            {
                CultureInfo culture = new CultureInfo(options.Environment.Culture);
                Thread.CurrentThread.CurrentUICulture = culture;
                Localization.CurrentCulture = culture;
            }
            catch (ArgumentException e)
            {
                Log.WriteException("Main", e);
            }
        }
    }
}
