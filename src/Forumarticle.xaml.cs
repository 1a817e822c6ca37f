/*
 * Shows one forum thread chosen by an id from the navigation query string, reading its details
 * from the app-wide lst_Forum list rather than from the query. OnNavigatedTo scans that list,
 * fills the text boxes and image, and keeps the thread's title for the share handlers. The
 * comments handler passes the same id on to UserComments. Sharing carries the real title only if a
 * matching entry was found during navigation.
 */
namespace DaltaVel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone;
    using System.Xml.Serialization;
    using Microsoft.Phone.Shell;
    using System.Runtime.Serialization.Json;
    using System.IO.IsolatedStorage;
    using Microsoft.Phone.Tasks;
    using System.Windows.Media.Imaging;
    public partial class Forumarticle : PhoneApplicationPage
    {
        // Constructor
        public Forumarticle()
        {
            InitializeComponent();
        }
       
        /// <summary>
        /// Set from the query in OnNavigatedTo and read again when opening the comments page. If
        /// the key is missing it becomes null.
        /// </summary>
        private string id = string.Empty;
        /// <summary>
        /// The running App instance, read through its lst_Forum list of threads.
        /// </summary>
        App app = Application.Current as App;
      List<Cinema.ForumComments> obj = new List<Cinema.ForumComments>();
      private string title = string.Empty; 
      private string header = string.Empty; 
      private string imageurl = string.Empty; 
      private string category = string.Empty; 
      private string date = string.Empty; 
      private string commentscount = string.Empty;

      private string thumbtitle = string.Empty;
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            try
            {
                this.NavigationContext.QueryString.TryGetValue("id", out this.id);
                // The loop does not stop at the first match. Each entry whose Id equals id
                // overwrites the controls, so with duplicate ids the last one is shown.
                for (int i = 0; i < app.lst_Forum.Count(); i++)
                {
                      if(app.lst_Forum[i].Id==id)
                  {
                      
                        
                      this.txtTile.Text = app.lst_Forum[i].Category;
                      this.txtDescription.Text = app.lst_Forum[i].Header;
                      this.txtHeader.Text = app.lst_Forum[i].Title;
                      this.title = app.lst_Forum[i].Title;
                      this.txtThumbTitle.Text = app.lst_Forum[i].Thumbtitle;
                      // A missing or malformed AppImage makes the Uri constructor throw. The catch
                      // then ends the whole scan, so the date and any later entries are skipped.
                      this.img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(app.lst_Forum[i].AppImage));
                          
                              // Fulldate is converted back to a DateTime with the current culture
                              // and shown as a two-digit day and month, a four-digit year and
                              // 24-hour time. A null Fulldate throws here and is caught.
                              System.DateTime date = System.Convert.ToDateTime((app.lst_Forum[i].Fulldate).ToString());
                              string format = "dd-MM-yyyy HH:mm:ss";
                              this.txtDate.Text = date.ToString(format);

                  }
                }
            }
            catch (Exception es)
            {
                es.Message.ToString();
            }     

        }

        /// <summary>
        /// The share sheet gets the thread's title, set where the page fills txtHeader, as message
        /// and title along with the site link.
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
        /// Despite its name, this handler opens the same link share as the other two.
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

        /// <summary>
        /// Shares the same title and link as stkTwitter_Tap.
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

        /// <summary>
        /// The thread's comments are on the forum's comments page, UserComments.
        /// </summary>
        private void stkComments_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/UserComments.xaml?id=" + this.id, UriKind.Relative));
                  


        }
    }
}
