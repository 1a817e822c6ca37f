// Stand-in for the Windows Phone 8 runtime's navigation (System.Windows.Navigation) and its pages
// and frame (Microsoft.Phone.Controls): a page is found through the XAML that names its class.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back, Refresh, Reset }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; }
        public NavigationMode NavigationMode { get; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        internal NavigationFailedEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
    }

    public sealed class JournalEntry
    {
        public Uri Source { get; internal set; }
    }

    public sealed class NavigationContext
    {
        /// <summary>
        /// The query string's keys and their decoded values.
        /// </summary>
        internal NavigationContext(string query)
        {
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                QueryString[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
        }

        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public sealed class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public NavigationContext NavigationContext { get; internal set; }
        public NavigationService NavigationService { get; internal set; }
        public ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly List<KeyValuePair<Uri, PhoneApplicationPage>> backStack = new List<KeyValuePair<Uri, PhoneApplicationPage>>();
        private Uri source;

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack
        {
            get { return backStack.Count > 0; }
        }

        /// <summary>
        /// Opens "/Page.xaml?key=value&amp;...": creates the class that Page.xaml names.
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split(new[] { '?' }, 2);
            Assembly assembly = Application.Current.GetType().Assembly;
            XElement xaml = XamlLoader.Read(assembly, parts[0].TrimStart('/'));
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(source));
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType((string)xaml.Attribute(XamlLoader.X + "Class")));
            page.NavigationContext = new NavigationContext(parts.Length > 1 ? parts[1] : "");
            page.NavigationService = new NavigationService(this);
            if (Content != null)
                backStack.Add(new KeyValuePair<Uri, PhoneApplicationPage>(this.source, (PhoneApplicationPage)Content));
            // The new page's OnNavigatedTo runs before Navigate returns, and the page left behind
            // gets no OnNavigatedFrom. On the phone, by contrast, navigation completes later,
            // asynchronously.
            Show(source, page, NavigationMode.New);
            return true;
        }

        public void GoBack()
        {
            // An empty back stack throws ArgumentOutOfRangeException here, where the phone's frame
            // throws InvalidOperationException.
            KeyValuePair<Uri, PhoneApplicationPage> entry = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            Show(entry.Key, entry.Value, NavigationMode.Back);
        }

        public JournalEntry RemoveBackEntry()
        {
            if (backStack.Count == 0)
                return null;
            var entry = new JournalEntry { Source = backStack[backStack.Count - 1].Key };
            backStack.RemoveAt(backStack.Count - 1);
            return entry;
        }

        private void Show(Uri source, PhoneApplicationPage page, NavigationMode mode)
        {
            this.source = source;
            Content = page;
            var e = new NavigationEventArgs(source, mode);
            Navigated?.Invoke(this, e);
            page.NavigatedTo(e);
        }
    }

    public class WebBrowser : FrameworkElement
    {
        internal string Html { get; private set; }

        public void NavigateToString(string html)
        {
            // The HTML is only kept: nothing loads and no LoadCompleted or Navigated event
            // follows, unlike the phone's browser control.
            Html = html;
        }
    }
}
