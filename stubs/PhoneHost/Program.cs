// Stand-in for the device, a Windows Phone 8 handset that can't be had here: it does the phone's
// part for DaltaVel (starts App, raises Launching, opens /Splash.xaml, runs the UI thread, routes
// the app's web requests to the site stand-in at SITE_URL) and turns typed lines into taps, clicks
// and typing, printing what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DaltaVel;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    /// <summary>
    /// Device reads one command per line and acts on the page that App.RootFrame currently holds.
    /// It finds elements by walking each element's content property down from the page, skipping
    /// collapsed elements and the inside of closed popups, and matches them by x:Name or by the
    /// text they show. Each action is invoked on UiThread, and after every command the code calls
    /// UiThread.Run(0). A handset would get its input from the screen and keyboard; here it comes
    /// from typed commands.
    /// </summary>
    public static class Device
    {
        private static readonly SiteRoute route = new SiteRoute();

        private static PhoneApplicationPage Page
        {
            get { return (PhoneApplicationPage)App.RootFrame.Content; }
        }

        public static int Main()
        {
            try
            {
                Launch();
                string line;
                while ((line = Console.ReadLine()) != null && Do(line))
                {
                }
                UiThread.Invoke(PhoneApplicationService.Current.RaiseClosing);
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("Unhandled exception: " + e);
                return 1;
            }
        }

        /// <summary>
        /// Starts the app as the phone does, on this thread, which becomes the UI thread.
        /// </summary>
        public static void Launch()
        {
            UiThread.Install();
            route.Site = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:5080/");
            WebRequest.RegisterPrefix("http://", route);
            WebRequest.RegisterPrefix("https://", route);
            UiThread.Invoke(() => new App());
            App.RootFrame.Navigated += (sender, e) => Console.WriteLine("Navigated: " + e.Uri);
            App.RootFrame.NavigationFailed += (sender, e) => Console.WriteLine("NavigationFailed: " + e.Uri);
            UiThread.Invoke(PhoneApplicationService.Current.RaiseLaunching);
            UiThread.Invoke(() => App.RootFrame.Navigate(new Uri("/Splash.xaml", UriKind.Relative)));
            UiThread.Run(0);
        }

        /// <summary>
        /// Runs one typed line; false when it closes the app.
        /// </summary>
        public static bool Do(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            string[] args = rest.Split(new[] { ' ' }, 2);
            Action action = null;
            switch (words[0])
            {
                case "show":
                    Console.Write(Show());
                    break;
                case "tap":
                    FrameworkElement element = Named(rest);
                    if (element != null)
                        action = () => element.RaiseTap();
                    else if (Elements().Any(e => Holds(e, rest)))
                        action = () => Elements().Where(e => Holds(e, rest)).Any(e => e.RaiseTap());
                    break;
                case "click":
                    Button button = Named(rest) as Button ?? Elements().OfType<Button>().FirstOrDefault(b => Holds(b, rest));
                    ApplicationBarIconButton barButton = Page.ApplicationBar != null && Page.ApplicationBar.IsVisible
                        ? Page.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == rest) : null;
                    if (button != null)
                        action = button.RaiseClick;
                    else if (barButton != null)
                        action = barButton.RaiseClick;
                    break;
                case "type":
                    string text = args.Length > 1 ? args[1] : "";
                    // A handset's keyboard changes the box key by key, but here the whole text or
                    // password is assigned at once and replaces what the box held.
                    if (Named(args[0]) is TextBox textBox)
                        action = () => textBox.Text = text;
                    else if (Named(args[0]) is PasswordBox passwordBox)
                        action = () => passwordBox.Password = text;
                    break;
                case "check":
                    if (Named(rest) is RadioButton radioButton)
                        action = () => radioButton.IsChecked = true;
                    break;
                case "select":
                    if (Named(args[0]) is ListBox list && int.TryParse(args.Length > 1 ? args[1] : "", out int index)
                        && list.ItemsSource != null && index >= 0 && index < list.ItemsSource.Cast<object>().Count())
                        action = () => list.SelectedItem = list.ItemsSource.Cast<object>().ElementAt(index);
                    break;
                case "back":
                    if (!App.RootFrame.CanGoBack)
                        return false;
                    action = App.RootFrame.GoBack;
                    break;
                case "wait":
                    UiThread.Run(int.Parse(rest));
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("Commandes : show, tap X, click X, type X TEXTE, check X, select X N, back, wait MS, quit");
                    return true;
            }
            if (action != null)
                UiThread.Invoke(action);
            else if (words[0] != "show" && words[0] != "wait")
                Console.WriteLine("Introuvable : " + line);
            UiThread.Run(0);
            return true;
        }

        /// <summary>
        /// The current page's class, then what each element shows: named ones as "name: value",
        /// open popups, the application bar, and the named elements that are collapsed.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder(Page.GetType().FullName + "\n");
            var collapsed = new List<string>();
            Write(Page.Content, text, collapsed);
            if (Page.ApplicationBar != null && Page.ApplicationBar.IsVisible)
                text.AppendLine("barre : " + string.Join(" ", Page.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().Select(b => "[" + b.Text + "]")));
            if (collapsed.Count > 0)
                text.AppendLine("masqués : " + string.Join(", ", collapsed));
            return text.ToString();
        }

        private static void Write(object element, StringBuilder text, List<string> collapsed)
        {
            var framework = (FrameworkElement)element;
            if (framework.Visibility == Visibility.Collapsed)
            {
                if (framework.Name != null)
                    collapsed.Add(framework.Name);
                return;
            }
            if (element is Popup popup)
            {
                if (!popup.IsOpen)
                    return;
                text.AppendLine("[popup " + popup.Name + "]");
            }
            string shown = element is TextBlock textBlock ? textBlock.Text
                : element is TextBox textBox ? textBox.Text
                : element is PasswordBox passwordBox ? new string('*', passwordBox.Password.Length)
                : element is Button button ? "[" + button.Content + "]"
                : element is Image image ? (image.Source as BitmapImage)?.UriSource?.ToString()
                : element is ProgressBar progressBar ? progressBar.Value.ToString(CultureInfo.InvariantCulture)
                : element is WebBrowser webBrowser ? webBrowser.Html
                : null;
            if (!string.IsNullOrEmpty(shown))
                text.AppendLine(framework.Name == null ? shown : framework.Name + ": " + shown);
            if (element is ListBox list)
            {
                text.AppendLine(list.Name + ":");
                int index = 0;
                foreach (object item in list.ItemsSource ?? new object[0])
                    text.AppendLine("  [" + index++ + "] " + string.Join(" | ",
                        list.ItemBindings.Select(path => item.GetType().GetProperty(path)?.GetValue(item))));
            }
            foreach (object child in Children(element))
                Write(child, text, collapsed);
        }

        private static IEnumerable<object> Children(object element)
        {
            ContentPropertyAttribute content = element.GetType().GetCustomAttribute<ContentPropertyAttribute>();
            object value = content == null ? null : element.GetType().GetProperty(content.Name).GetValue(element);
            return value is IList list ? list.Cast<object>() : value is UIElement ? new[] { value } : new object[0];
        }

        /// <summary>
        /// The elements a user can see and touch: not collapsed, not in a closed popup.
        /// </summary>
        private static IEnumerable<FrameworkElement> Elements(object element = null)
        {
            var framework = (FrameworkElement)(element ?? Page.Content);
            if (framework.Visibility == Visibility.Collapsed)
                yield break;
            yield return framework;
            if (framework is Popup popup && !popup.IsOpen)
                yield break;
            foreach (object child in Children(framework))
                foreach (FrameworkElement inner in Elements(child))
                    yield return inner;
        }

        private static FrameworkElement Named(string name)
        {
            return Elements().FirstOrDefault(e => e.Name == name);
        }

        private static bool Holds(FrameworkElement element, string text)
        {
            return Elements(element).Any(e => e is TextBlock textBlock && textBlock.Text.Trim() == text
                || e is Button button && button.Content as string == text);
        }

        /// <summary>
        /// Routes every http/https request of the app to the site stand-in, keeping path and query.
        /// </summary>
        private class SiteRoute : IWebRequestCreate
        {
            public Uri Site;

            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateHttp(new Uri(Site, uri.PathAndQuery));
            }
        }
    }
}
