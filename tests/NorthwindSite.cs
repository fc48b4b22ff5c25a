/*
 * Lazily starts an in-process NorthwindService host on a free loopback port the first time Address
 * is read, seeded from a temporary JSON file holding two customers and two orders. Start runs the
 * service assembly's entry point on a background thread and polls GetOrders until it succeeds, so
 * callers only ever get an address that already answers. Service and Nowhere build further
 * addresses from that port logic.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace PanelBar_RIAServices.Tests
{
    // The NorthwindService stand-in, started once in-process on a free loopback port with this data.
    public static class NorthwindSite
    {
        private const string Data = @"{
  ""Customers"": [
    { ""CustomerID"": ""BERGS"", ""CompanyName"": ""Berglunds snabbköp"", ""City"": ""Luleå"", ""Country"": ""Sweden"" },
    { ""CustomerID"": ""PARIS"", ""CompanyName"": ""Paris spécialités"", ""City"": ""Paris"", ""Country"": ""France"" }
  ],
  ""Orders"": [
    { ""OrderID"": 10278, ""CustomerID"": ""BERGS"", ""OrderDate"": ""1996-08-12T00:00:00"", ""Freight"": 92.69, ""ShipCity"": ""Luleå"", ""ShipCountry"": ""Sweden"" },
    { ""OrderID"": 10280, ""CustomerID"": ""BERGS"", ""OrderDate"": ""1996-08-14T00:00:00"", ""Freight"": 8.98, ""ShipCity"": ""Luleå"", ""ShipCountry"": ""Sverige"" }
  ]
}";

        private const string ServicePath = "PanelBar_RIAServices-Web-NorthwindService.svc";

        /// <summary>
        /// Lazy runs Start once, even when tests read Address concurrently, and later reads reuse
        /// the same started host.
        /// </summary>
        private static readonly Lazy<Uri> Started = new Lazy<Uri>(Start);

        public static Uri Address => Started.Value;

        /// <summary>
        /// Address always ends in a slash, so the relative path is appended rather than replacing
        /// its last segment.
        /// </summary>
        public static Uri Service => new Uri(Address, ServicePath);

        // A loopback address where nothing listens.
        public static Uri Nowhere => new Uri("http://127.0.0.1:" + FreePort() + "/");

        private static Uri Start()
        {
            string store = Path.GetTempFileName();
            File.WriteAllText(store, Data);
            // The port was free a moment ago and is released again, so the service can bind it.
            Uri address = Nowhere;
            string[] args = { "--urls", address.AbsoluteUri, "--Store", store, "--Logging:LogLevel:Default", "Warning" };
            // A background thread does not keep the test process alive after the tests finish.
            new Thread(() => Assembly.Load("NorthwindService").EntryPoint.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
            using (HttpClient http = new HttpClient())
            {
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        // Blocking on Result keeps Start synchronous, which suits the Lazy
                        // factory.
                        http.GetAsync(address + ServicePath + "/GetOrders").Result.EnsureSuccessStatusCode();
                        return address;
                    }
                    catch (Exception) when (attempt < 100)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose any unused port, which is read back before the
            // listener is stopped.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
