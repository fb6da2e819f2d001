using System;
using System.IO;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The Analyzer's own config file (Elsalix.PowerView.exe.config) as the configuration of an
    /// application domain: its trace listener gives the program's log file.
    /// </summary>
    public class AnalyzerConfigTests
    {
        private static void InAnalyzerDomain()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            Log.WriteLine("AnalyzerConfigTests", (string)domain.GetData("line"));
            domain.SetData("message", Localization.InvalidPQDataFileSuccess());
        }

        [Fact]
        public void ConfigGivesTheLogFileThatTheInvalidDataMessageNames()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var setup = new AppDomainSetup
            {
                ApplicationBase = baseDirectory,
                ConfigurationFile = Path.Combine(baseDirectory, "Elsalix.PowerView.exe.config")
            };
            AppDomain domain = AppDomain.CreateDomain("Analyzer", null, setup);
            string line = "Analyzer config test " + Guid.NewGuid();
            try
            {
                domain.SetData("line", line);
                domain.DoCallBack(InAnalyzerDomain);
                // The invalid-data message names the log file, the one in the user's log folder
                // that the line went to.
                string logFile = UserFolders.GetTextLogFilePath("Elsalix.PowerView.Log");
                using (var stream = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    Assert.Contains(stream.Name + ".", (string)domain.GetData("message"));
                    Assert.Contains(line, new StreamReader(stream).ReadToEnd());
                }
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
