// Stand-in for the Windows Phone 8 runtime's controls (System.Windows.Controls): they hold what the
// pages set and raise what the host's taps, clicks and selections do; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    [ContentProperty("Content")]
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class RadioButton : ContentControl
    {
        private bool? isChecked = false;
        public event EventHandler<RoutedEventArgs> Checked;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                // Only Checked is raised here, and other buttons stay checked. Silverlight, by
                // contrast, raises Unchecked when IsChecked is cleared and unchecks the other
                // buttons of the group.
                bool raise = value == true && isChecked != true;
                isChecked = value;
                if (raise)
                    Checked?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        public UIElement Child { get; set; }
    }

    [ContentProperty("Child")]
    public class Popup : FrameworkElement
    {
        public UIElement Child { get; set; }
        public bool IsOpen { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class PasswordBox : FrameworkElement
    {
        public string Password { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class ProgressBar : FrameworkElement
    {
        public double Value { get; set; }
    }

    /// <summary>
    /// These arguments carry no AddedItems or RemovedItems in this stub, unlike Silverlight's,
    /// which list the items that entered and left the selection.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class ListBox : FrameworkElement
    {
        private object selectedItem;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// The {Binding} paths of the ItemTemplate, which is not drawn: the host shows each item
        /// through them.
        /// </summary>
        internal string[] ItemBindings { get; set; } = new string[0];

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                    return;
                selectedItem = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }
    }
}
