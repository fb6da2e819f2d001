using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Elsalix.Updater;
using UpdateServer;

namespace PowerView.Tests.Updater
{
    /// <summary>
    /// Starts the stand-in update server on a free loopback port with a release folder of its own,
    /// and points the Updater's service setting at it.
    /// </summary>
    public sealed class UpdateServerFixture : IDisposable
    {
        /// <summary>
        /// The package folder name under Root, which all release folders go into.
        /// </summary>
        public const int PowerViewPackage = 89;

        /// <summary>
        /// The "N" GUID format gives a name with no separators, so each fixture instance gets its
        /// own directory.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "UpdaterTests" + Guid.NewGuid().ToString("N"));
        public readonly GForgeServer Server;

        public UpdateServerFixture()
        {
            Directory.CreateDirectory(Root);
            // This is the one account the updater tests log in with.
            File.WriteAllText(Path.Combine(Root, "accounts.txt"), "powerview:PASSWORD_PLACEHOLDER\n");
            AddFile("VelraDex.PowerManager.2.0.0.0", "VelraDex.PowerManager.2.0.0.0.x64.zip", 100);
            AddFile("VelraDex.PowerManager.2.1.0.0", "VelraDex.PowerManager.2.1.0.0.x86.zip", 200);
            AddFile("VelraDex.PowerManager.2.1.0.0", "VelraDex.PowerManager.2.1.0.0.x64.zip", 5000);
            AddFile("VelraDex.PowerManager.3.0.0.0", "VelraDex.PowerManager.3.0.0.0.x64.zip", 300);
            File.WriteAllText(Path.Combine(Root, PowerViewPackage.ToString(), "VelraDex.PowerManager.3.0.0.0", ReleaseStore.UnreleasedMarker), "");

            // Binding to port 0 picks a free port, which is released again for the server to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Server = new GForgeServer(Root, port);
            Server.Start();

            var settings = (ApplicationSettingsBase)typeof(UpdateManagerFactory).Assembly
                .GetType("Elsalix.Updater.Properties.Settings").GetProperty("Default").GetValue(null);
            // Every updater created after this line uses the local server's SOAP endpoint.
            settings["Elsalix_Updater_projekti_elsalix_si_GForgeAPI"] = Server.BaseUrl + "gf/xmlcompatibility/soap5/";
        }

        public string FilePath(string release, string file)
        {
            return Path.Combine(Root, PowerViewPackage.ToString(), release, file);
        }

        private void AddFile(string release, string file, int size)
        {
            // Creating the release folder is harmless when an earlier file has already created it.
            Directory.CreateDirectory(Path.Combine(Root, PowerViewPackage.ToString(), release));
            var data = new byte[size];
            // Seeding Random with the size makes each file's content repeatable between runs. Two
            // files of the same size would be identical.
            new Random(size).NextBytes(data);
            File.WriteAllBytes(FilePath(release, file), data);
        }

        public void Dispose()
        {
            Server.Dispose();
            // The recursive delete removes the release folders and the accounts file together.
            Directory.Delete(Root, true);
        }
    }
}
