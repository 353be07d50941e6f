using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CyroTo.Model;
using CyroTo.Util;
using Xunit;

// Every test shares the program's one settings file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyroTo.Tests
{
    /// <summary>
    /// Starts the POS service replacement (stubs/PosApi) on a free loopback port and points
    /// the setting serveraddr at it before RestApi is first used.
    /// </summary>
    public class PosApiFixture
    {
        public PosApiFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string url = $"http://127.0.0.1:{port}";
            AppConfiguration.SetAppConfig("serveraddr", url);
            Task.Run(() => Assembly.Load("PosApi").EntryPoint.Invoke(null, new object[] { new[] { "--urls", url } }));

            for (int i = 0; i < 300; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("PosApi did not start");
        }

        /// <summary>
        /// Signs the sample account in, as LoginPage does.
        /// </summary>
        public string SignIn()
        {
            return RestApi.GetAuth(new User { userId = "demo", password = "demo1234" })["token"].ToString();
        }
    }

    [CollectionDefinition("PosApi")]
    public class PosApiCollection : ICollectionFixture<PosApiFixture>
    {
    }
}
