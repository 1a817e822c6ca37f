using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using DaltaVel;
using PhoneHost;
using Site;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaltaVel.Tests
{
    /// <summary>
    /// A phone whose isolated store and settings are new, with the site stand-in serving
    /// content.xml on a free port, driven through the host's own commands; what it printed is kept.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();
        private readonly Server site;

        static Phone()
        {
            // The test runner holds pool threads; the app's timers and replies need free ones.
            ThreadPool.SetMinThreads(16, 16);
        }

        public Phone()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string file in store.GetFileNames())
                store.DeleteFile(file);
            App.appSettings.Clear();
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            site = new Server(Path.Combine(AppContext.BaseDirectory, "content.xml"), url);
            Environment.SetEnvironmentVariable("SITE_URL", url);
            Console.SetOut(output);
        }

        public string Printed
        {
            get { return output.ToString(); }
        }

        public App Launch()
        {
            Device.Launch();
            return (App)Application.Current;
        }

        /// <summary>
        /// Launches and waits for the splash screen and the main page's feeds.
        /// </summary>
        public void Start()
        {
            Launch();
            Do("wait 3000");
        }

        public void Do(params string[] lines)
        {
            foreach (string line in lines)
                Device.Do(line);
        }

        public string Show()
        {
            return Device.Show();
        }

        public void SiteDown()
        {
            site.Dispose();
        }

        public void Dispose()
        {
            site.Dispose();
            Console.SetOut(console);
        }
    }
}
