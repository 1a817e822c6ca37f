/*
 * Shows one article's detail page from values passed in the navigation query string, and fills
 * missing values from the app-wide data list by matching on title. OnNavigatedTo reads the query
 * fields, fills in id, image URL and thumb title from app.data when they are absent, and binds
 * them to the page controls. It then looks up the full text by id. The stored id is later passed
 * to the comments page and the title is reused by the share handlers, so both depend on
 * OnNavigatedTo having run first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;

namespace DaltaVel
{
    public partial class Detail : PhoneApplicationPage
    {
      
        /// <summary>
        /// Shared App instance; its data list is the fallback source for every lookup on this page.
        /// </summary>
        App app = Application.Current as App;
        /// <summary>
        /// These fields receive query-string values; TryGetValue sets them to null when a key is
        /// missing, and the null checks below depend on that.
        /// </summary>
        string title = string.Empty;
        string header = string.Empty;
        string imageurl = string.Empty;
        string category = string.Empty;
        string date = string.Empty;
        string commentscount = string.Empty;
        string id = string.Empty;
        string thumbtitle = string.Empty;
      

        public Detail()
        {
            InitializeComponent();
        }

   
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
           

            try
            {

            

                NavigationContext.QueryString.TryGetValue("title", out title);
                NavigationContext.QueryString.TryGetValue("header", out header);
                NavigationContext.QueryString.TryGetValue("imageurl", out imageurl);
                NavigationContext.QueryString.TryGetValue("category", out category);
                NavigationContext.QueryString.TryGetValue("date", out date);
                NavigationContext.QueryString.TryGetValue("commentscount", out commentscount);
                NavigationContext.QueryString.TryGetValue("id", out id);

                // With no id in the query, every item in app.data is scanned and the last one
                // whose Title equals the title supplies the id; if nothing matches, id stays null.
                if (id == null)
                {
                    for (int i = 0; i < app.data.Count(); i++)
                    {
                        if (app.data[i].Title == title)
                        {
                            id = app.data[i].Id;
                        }
                    }
                }

                // The image URL is filled the same way, by last title match.
                if (imageurl == null)
                {
                    for (int i = 0; i < app.data.Count(); i++)
                    {
                        if (app.data[i].Title == title)
                        {
                            imageurl = app.data[i].AppImage;
                        }
                    }
                }

                // The thumb value is read separately from the other query keys but falls back to
                // app.data in the same way.
                NavigationContext.QueryString.TryGetValue("thumb", out thumbtitle);

                if (thumbtitle == null)
                {
                    for (int i = 0; i < app.data.Count(); i++)
                    {
                        if (app.data[i].Title == title)
                        {
                            thumbtitle = app.data[i].Thumbtitle;
                        }
                    }
                }

                // new Uri throws if imageurl is still null or is not an absolute URI, which jumps
                // to the catch and leaves the text controls after this point unset.
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.UriSource = new Uri(imageurl);
                img.Source = bitmapImage;
                txtTile.Text = category;
                // Parsing uses the current culture; the format below then shows day-month-year
                // with 24-hour time and seconds.
                DateTime datetimevalue = Convert.ToDateTime(date);
                string format = "dd-MM-yyyy HH:mm:ss";
                txtDate.Text = datetimevalue.ToString(format);
                txtHeader.Text = title;
                // A count of "5" is shown as "(5)".
                txtccount.Text = "(" + commentscount + ")";
                txtThumbTitle.Text = thumbtitle;

                // The description is matched by id rather than by title; if several items share
                // the id, the last one wins.
                for (int i = 0; i < app.data.Count(); i++)
                {
                    if (app.data[i].Id == id)
                    {
                        txtDescription.Text = app.data[i].Fulltext;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

                // The network state only decides whether a message appears; with a connection
                // available, the error is ignored silently.
                if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                }
                else
                {
                    MessageBox.Show("Internet Not Availabe", "DaltaVel", MessageBoxButton.OK);

                }
            }

        }

        /// <summary>
        /// Opens the platform share sheet with the article title as both message and title, plus a
        /// fixed link.
        /// </summary>
        void stkTwitter_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            try
            {
                var linkTask = new ShareLinkTask { Message = title, Title = title, LinkUri = new Uri("http://www.daltavel.example") };
                linkTask.Show();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Same share request as the Twitter handler.
        /// </summary>
        void stkEmail_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {

            try
            {
                var linkTask = new ShareLinkTask { Message = title, Title = title, LinkUri = new Uri("http://www.daltavel.example") };
                linkTask.Show();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Same share request as the other two share handlers.
        /// </summary>
        void stkFacebook_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            try
            {
                var linkTask = new ShareLinkTask { Message = title, Title = title, LinkUri = new Uri("http://www.daltavel.example") };
                linkTask.Show();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        void stkComments_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Only id is passed and pagename is not, so the comments page reads its comments from
            // the home list.
            NavigationService.Navigate(new Uri("/comments.xaml?id=" + id, UriKind.Relative));
        }

       

    }
}
