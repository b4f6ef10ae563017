/*
 * Runs the add-in's update and licence checks against a local UpdateServer.exe under mono that
 * reports a given latest version. The constructor resets Host for each test. StartServer launches
 * the server on a free loopback port and routes web requests through it as a proxy. Dispose clears
 * that proxy and kills the server if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using JalreLor;
using Xunit;

namespace BeltaLix.Tests
{
    /// <summary>The add-in against the stand-in of the vendor's server, started on a free local port.</summary>
    public class UpdateServerTests : IDisposable
    {
        private Process server;

        public UpdateServerTests()
        {
            Host.Reset();
        }

        private void StartServer(string latest)
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // server can bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string folder = Path.GetDirectoryName(new Uri(typeof(UpdateServerTests).Assembly.CodeBase).LocalPath);
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "UpdateServer.exe") + "\" " + port + " " + latest + " http://www.vendor.example/download/BeltaLix.msi");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // ReadLine blocks until the server prints its first line, so no request is sent before
            // it listens.
            Assert.StartsWith("Listening", server.StandardOutput.ReadLine());
            // What http_proxy=http://127.0.0.1:<port> does for a run of the add-in.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            // DefaultWebProxy is static, so leaving it set would send later tests' requests to a
            // server that is no longer running.
            WebRequest.DefaultWebProxy = null;
            if (server != null && !server.HasExited)
                server.Kill();
        }

        private static Outcome CheckForUpdates()
        {
            // Host.Do gets "No" along with the check, and the Outcome it returns holds the dialog
            // texts the tests compare.
            return Host.Do(() => Host.Module.TsCheckForUpdates(), "No");
        }

        [Fact]
        public void NewerVersionOnTheServerIsOffered()
        {
            StartServer("9.9.9");
            Assert.Equal(new[] { "New Version Available. Would you like to download it?" }, CheckForUpdates().Dialogs);
        }

        [Fact]
        public void SameVersionOnTheServerIsTheLatest()
        {
            Version current = typeof(AddinModule).Assembly.GetName().Version;
            StartServer(current.ToString(3));
            Assert.Equal(new[] { "You have the latest version " + current.ToString(3) + "!" }, CheckForUpdates().Dialogs);
        }

        [Fact]
        public void LicenceKeyIsNotValidAndTheProfileStillPrintsAsATrial()
        {
            StartServer("9.9.9");
            Reg.SetLicense("KEY-1234");
            Host.Open("one");
            // Clearing WarningShown lets the print below show the trial notice this test expects.
            Host.Run(() => LicenseServer.WarningShown = false);

            Assert.False(Host.Module.TsCheckLicenseExpiry("KEY-1234").valid);
            Assert.StartsWith("TRIAL:", LicenseServer.IsRegistered());
            // The trial notice is the only dialog and one line is printed, so the key that fails
            // validation does not stop printing.
            Outcome print = Host.Click(0, "OK");
            Assert.Equal(new[] { "You are on day 1 of your free trial" }, print.Dialogs);
            Assert.Single(print.Lines);
        }
    }
}
