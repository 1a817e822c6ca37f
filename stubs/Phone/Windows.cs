// Stand-in for the Windows Phone 8 runtime (System.Windows), which no registry serves: only the
// types and members that DaltaVel's code, its XAML and the host call. Nothing is drawn; the host
// prints what a page shows.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Input;
using System.Windows.Markup;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(this, e);
        }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public enum Visibility { Visible, Collapsed }

    public enum FlowDirection { LeftToRight, RightToLeft }

    public enum MessageBoxButton { OK }

    public enum MessageBoxResult { OK }

    public class RoutedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Prints the message as one line on standard output and answers OK, as a user would.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.WriteLine("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(messageBoxText);
        }
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// The finger's tap: false when the element carries no Tap handler.
        /// </summary>
        internal bool RaiseTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
            return Tap != null;
        }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public string Name { get; set; }
        public object Tag { get; set; }
        public XmlLanguage Language { get; set; }
        public FlowDirection FlowDirection { get; set; }

        public object FindName(string name)
        {
            return names.TryGetValue(name, out object element) ? element : null;
        }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// The phone's one UI thread: page code, web replies and await continuations run here, in
    /// order, whenever the host or a test pumps it.
    /// </summary>
    internal sealed class UiThread : SynchronizationContext
    {
        private static UiThread current;
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        public static void Install()
        {
            current = new UiThread();
            SetSynchronizationContext(current);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Runs the work that comes in during the next milliseconds (0: what is ready now).
        /// </summary>
        public static void Run(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (current.queue.TryTake(out Action action, Math.Max(0, milliseconds - (int)watch.ElapsedMilliseconds)))
                Invoke(action);
        }

        /// <summary>
        /// Runs page code; what it lets out goes to Application.UnhandledException and, unless
        /// handled there, ends the app as on the phone.
        /// </summary>
        public static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception)
            {
                var args = new ApplicationUnhandledExceptionEventArgs();
                Application.Current?.OnUnhandledException(args);
                if (!args.Handled)
                    throw;
            }
        }
    }
}

namespace System.Windows.Markup
{
    public sealed class XmlLanguage
    {
        public static XmlLanguage GetLanguage(string ietfLanguageTag)
        {
            return new XmlLanguage();
        }
    }

    /// <summary>
    /// Names the property that takes an element's XAML children.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
    }

    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
    }
}

namespace System.Windows.Media
{
    public class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : Media.ImageSource
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}
