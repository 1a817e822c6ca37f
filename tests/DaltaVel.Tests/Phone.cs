using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Windows;
using DaltaVel;
using PhoneHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaltaVel.Tests
{
    /// <summary>
    /// A phone whose isolated store and settings are new, driven through the host's own commands,
    /// with what it printed kept.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();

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
            App.appSettingsGuid.Clear();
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

        public void Do(params string[] lines)
        {
            foreach (string line in lines)
                Device.Do(line);
        }

        public string Show()
        {
            return Device.Show();
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}
