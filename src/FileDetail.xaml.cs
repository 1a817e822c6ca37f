/*
 * Shows one item on a page whose details all arrive in the navigation query string, and offers
 * sharing and a way to its comments. OnNavigatedTo copies the query values into the private fields
 * and the on-screen controls. The tap handlers then read those fields: the three share handlers
 * use title, and StackPanel_Tap uses id. The fields are only filled once the page has been
 * navigated to, so a tap can only carry real values after that.
 */
namespace DaltaVel
{
    using Microsoft.Phone;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using Microsoft.Phone.Tasks;
    using System;
    using System.IO.IsolatedStorage;
    using System.Runtime.Serialization.Json;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using WindowsPhonePostClient;


    public partial class FileDetail : PhoneApplicationPage
    {
        /// <summary>
        /// Each field starts empty and is overwritten in OnNavigatedTo, becoming null when its
        /// query key is absent.
        /// </summary>
        private string title = string.Empty;
        private string header = string.Empty;
        private string imageurl = string.Empty;
        private string category = string.Empty;
        private string date = string.Empty;
        private string commentscount = string.Empty;
        private string id = string.Empty;
        private string thumbtitle = string.Empty;

        public FileDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Posts the item's title as both message and title of a link share, together with the
        /// fixed site link. Any exception from the share sheet is caught, so the tap then does
        /// nothing visible.
        /// </summary>
        private void stkTwitter_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            try
            {
                string link = "http://www.daltavel.com";
                ShareLinkTask shareLinkTask = new ShareLinkTask();
                shareLinkTask.Message = this.title;
                shareLinkTask.Title = this.title;
                shareLinkTask.LinkUri = new Uri(link, UriKind.Absolute);
                shareLinkTask.Show();
            }
            catch (Exception es)
            {
                es.Message.ToString();
            }
        }

        /// <summary>
        /// Runs the same ShareLinkTask steps as the Twitter and Facebook handlers, with the same
        /// title and link.
        /// </summary>
        private void stkEmail_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            try
            {
                string link = "http://www.daltavel.com";
                ShareLinkTask shareLinkTask = new ShareLinkTask();
                shareLinkTask.Message = this.title;
                shareLinkTask.Title = this.title;
                shareLinkTask.LinkUri = new Uri(link, UriKind.Absolute);
                shareLinkTask.Show();
            }
            catch (Exception es)
            {
                es.Message.ToString();
            }
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                // The query string is an IDictionary, so TryGetValue writes null into the field
                // when a key is missing rather than leaving the empty default.
                this.NavigationContext.QueryString.TryGetValue("title", out this.title);
                this.NavigationContext.QueryString.TryGetValue("header", out this.header);
                this.NavigationContext.QueryString.TryGetValue("imageurl", out this.imageurl);
                this.NavigationContext.QueryString.TryGetValue("category", out this.category);
                this.NavigationContext.QueryString.TryGetValue("date", out this.date);
                this.NavigationContext.QueryString.TryGetValue("commentscount", out this.commentscount);
                this.NavigationContext.QueryString.TryGetValue("thumbtitle", out this.thumbtitle);
                this.NavigationContext.QueryString.TryGetValue("id", out this.id);
                // The image goes first, so a missing or malformed imageurl makes the Uri
                // constructor throw. The catch then ends the method before any text box is filled.
                img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(this.imageurl));
                this.txtTile.Text = this.category;

                txtThumb.Text = thumbtitle;
                // A missing date is null, which is not "", so it still reaches the conversion.
                // Convert.ToDateTime parses with the current culture and shows a two-digit day and
                // month, a four-digit year and 24-hour time.
                if (this.date != "")
                {
                    
                    
                        System.DateTime date = System.Convert.ToDateTime(this.date);
                        string format = "dd-MM-yyyy HH:mm:ss";
                        this.txtDate.Text = date.ToString(format);

                }
                this.txtDescription.Text = this.header;
                this.txtHeader.Text = this.title;
                // The count is wrapped in brackets as text, so "12" shows as "(12)" and a missing
                // count shows as "()".
                this.txtccount.Text = "(" + this.commentscount + ")";
            }
            catch (Exception es)
            {
                es.Message.ToString();
            }        }

        private void StackPanel_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Passes the stored id and the fixed pagename Files to the comments page, so id must
            // have been read from the query first.
            this.NavigationService.Navigate(new Uri("/comments.xaml?id=" + this.id + "&pagename=Files", UriKind.Relative));


        }

        /// <summary>
        /// Hides the application bar and saves "test" under the accoutid key in App.appSettings.
        /// </summary>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            try
            {
                
                    this.ApplicationBar.IsVisible = false;
                    App.appSettings["accoutid"] = "test";
                    App.appSettings.Save();
                
            }
            catch (Exception es)
            {
               
                // The catch repeats the same three steps, so an exception in the try block still
                // leads to one more attempt to hide the bar and save.
                this.ApplicationBar.IsVisible = false;
                App.appSettings["accoutid"] = "test";
                App.appSettings.Save();
                es.Message.ToString();
            }
        
        }

        /// <summary>
        /// Shares the title and site link in the same way as stkTwitter_Tap.
        /// </summary>
        private void stkFacebook_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            try
            {
                string link = "http://www.daltavel.com";
                ShareLinkTask shareLinkTask = new ShareLinkTask();
                shareLinkTask.Message = this.title;
                shareLinkTask.Title = this.title;
                shareLinkTask.LinkUri = new Uri(link, UriKind.Absolute);
                shareLinkTask.Show();
            }
            catch (Exception es)
            {
                es.Message.ToString();
            }
        }
    }
}
