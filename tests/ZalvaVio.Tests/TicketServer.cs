using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalvaVio.Tests
{
    /// <summary>
    /// Starts stubs/ScannerApi once on a free loopback port, points every HTTP request of this
    /// process at it through the proxy setting and trusts the certificate that it writes.
    /// </summary>
    public static class TicketServer
    {
        static readonly Lazy<string> address = new Lazy<string>(Start);

        // OpenSSL reads SSL_CERT_FILE from the process's own environment, which
        // Environment.SetEnvironmentVariable leaves as it is.
        [DllImport("libc")]
        static extern int setenv(string name, string value, int overwrite);

        public static void EnsureStarted()
        {
            _ = address.Value;
        }

        static string Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var url = $"http://127.0.0.1:{port}";
            var server = Path.Combine(AppContext.BaseDirectory, "ScannerApi.dll");
            var certificate = Path.Combine(AppContext.BaseDirectory, "scanner-api.crt");
            var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" --urls {url} --cert \"{certificate}\"") { RedirectStandardOutput = true });
            process.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => process.Kill();
            HttpClient.DefaultProxy = new WebProxy(url);
            setenv("SSL_CERT_FILE", certificate, 1);

            for (var i = 0; i < 300; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return url;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }

            throw new TimeoutException("the ticket server did not start");
        }
    }
}
