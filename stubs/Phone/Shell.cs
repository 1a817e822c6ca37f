// Stand-in for the Windows Phone 8 runtime's shell (Microsoft.Phone.Shell) and device tasks
// (Microsoft.Phone.Tasks): a task's Show() prints one line naming the task and what it carries,
// where the phone would open the share sheet, the browser, the mail or the store.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
        /// <summary>
        /// Always false in this stub, which never raises Activated; on the phone it tells whether
        /// the app came back from dormancy with its memory kept.
        /// </summary>
        public bool IsApplicationInstancePreserved { get; }
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        internal void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public sealed class ShareLinkTask
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public Uri LinkUri { get; set; }

        public void Show()
        {
            Console.WriteLine("ShareLinkTask: " + Title + " | " + Message + " | " + LinkUri);
        }
    }

    public sealed class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("WebBrowserTask: " + Uri);
        }
    }

    public sealed class EmailComposeTask
    {
        public string Subject { get; set; }
        public string Body { get; set; }

        public void Show()
        {
            Console.WriteLine("EmailComposeTask: " + Subject + " | " + Body);
        }
    }

    public sealed class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("MarketplaceReviewTask: " + System.Windows.Application.Current.GetType().Assembly.GetName().Name);
        }
    }
}
