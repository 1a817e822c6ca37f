/*
 * Shows one film's details. On navigation it takes the id query value, finds the matching entry in
 * App.lst_Cinema and fills the page's text blocks and poster from it. The same id is handed on to
 * Theatre.xaml, and the title and synopsis kept from the match feed the share task.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Tasks;

namespace DaltaVel
{
    public partial class CinemaDetail : PhoneApplicationPage
    {
        /// <summary>
        /// Set from the query string in OnNavigatedTo and reused by btnTheatres_Click. TryGetValue
        /// sets it to null when the page is opened without an id.
        /// </summary>
        string id = string.Empty;
        App app = Application.Current as App;
        string synopsis = string.Empty;
        string title = string.Empty;
        public CinemaDetail()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                NavigationContext.QueryString.TryGetValue("id", out id);
                // The loop does not stop at the first match, so if several entries share an id the
                // last one wins. With no match the controls keep their XAML contents, and synopsis
                // and title stay empty.
                for (int i = 0; i < app.lst_Cinema.Count(); i++)
                {
                    if (id == app.lst_Cinema[i].Id)
                    {
                        // txtActors and txtDuration are set again below from Acteur and Duree, so
                        // those later values are what the page shows.
                        txtActors.Text = app.lst_Cinema[i].Category;
                        txtDate.Text = app.lst_Cinema[i].Date;
                        txtDuration.Text = app.lst_Cinema[i].Category;
                        txtSynop.Text = app.lst_Cinema[i].Fulltext;

                        BitmapImage bitmapImage = new BitmapImage();
                        // The Uri constructor throws for a null or relative AppImage. The catch
                        // below then skips the remaining assignments, synopsis and title included.
                        bitmapImage.UriSource = new Uri(app.lst_Cinema[i].AppImage);
                        img.Source = bitmapImage;

                        txtDistri.Text = app.lst_Cinema[i].Distributeur;
                        txtDuration.Text = app.lst_Cinema[i].Duree;
                        txtActors.Text = app.lst_Cinema[i].Acteur;
                        txtTitle.Text = app.lst_Cinema[i].Title;
                        txtGenre.Text = app.lst_Cinema[i].Genres;
                        txtRea.Text = app.lst_Cinema[i].Realisateur;
                        synopsis = app.lst_Cinema[i].Fulltext;
                        title = app.lst_Cinema[i].Title;
                    }
                }
            }
            catch (Exception q)
            {
                q.Message.ToString();
                // A failure shows a message only when no network is available; otherwise it passes
                // without notice.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                }
                else
                {
                    MessageBox.Show("Internet Not Availabe", "DaltaVel", MessageBoxButton.OK);

                }
            }
        }

        private void btnTheatres_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Theatre.xaml?id=" + id, UriKind.RelativeOrAbsolute));
        }

        private void txtTitle_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {

        }

        private void imgShare_Tap(object sender, GestureEventArgs e)
        {
            try
            {
                ShareLinkTask shareLinkTask = new ShareLinkTask();
                shareLinkTask.LinkUri = new Uri("http://www.daltavel.example", UriKind.Absolute);
                // Title and message come from the film matched in OnNavigatedTo, so both are empty
                // if no entry matched.
                shareLinkTask.Title = title;
                shareLinkTask.Message = synopsis;
                shareLinkTask.Show();
            }
            catch (Exception q)
            {
                q.Message.ToString();
            }
        }
    }
}
