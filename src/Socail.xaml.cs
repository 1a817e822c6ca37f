/*
 * Tap handlers for a social and contact page that hand the user off to phone launcher tasks: the
 * web browser for the website and two social profile pages, the store review screen, an email
 * draft and the system link-sharing sheet, plus in-app navigation to the poll page. Handlers that
 * launch a task create a new task object on each tap, and the page keeps no fields.
 */
namespace DaltaVel
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using DaltaVel.Resources;
    using Microsoft.Phone.Tasks;

    public partial class Socail : PhoneApplicationPage
    {
        public Socail()
        {
            InitializeComponent();
        }

        private void stkWebsite_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            WebBrowserTask objWebsite = new WebBrowserTask();
            objWebsite.Uri = new Uri("http://www.daltavel.example/");
            objWebsite.Show();
        }

        private void stkRate_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // With no properties set, the review task opens the store review page for the running
            // app.
            Microsoft.Phone.Tasks.MarketplaceReviewTask marketplaceReviewTask = new Microsoft.Phone.Tasks.MarketplaceReviewTask();
            marketplaceReviewTask.Show();
        }

        private void stlfacebookPage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            WebBrowserTask objWebsite = new WebBrowserTask();
            objWebsite.Uri = new Uri("http://www.facebook.com/daltavel",UriKind.Absolute);
            objWebsite.Show();
        }

        private void stkTwitterPage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            WebBrowserTask objWebsite = new WebBrowserTask();
            objWebsite.Uri = new Uri("https://twitter.com/daltavel",UriKind.Absolute);
            objWebsite.Show();
        }

        private void stkWebsite_Tap_1(object sender, System.Windows.Input.GestureEventArgs e)
        {

        }

        private void stkEmail_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // No recipient is set, so the user picks one in the mail composer; only the subject
            // and body are prefilled.
            EmailComposeTask email = new EmailComposeTask();
            email.Subject = "Télécharger l'application Lyon Ma";
            email.Body = "Télécharge l’application DaltaVel Windows Phone gratuitement";
            email.Show();


        }

        private void stkfacebook_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            try
            {
                // Opens the system share sheet with a fixed title, message and link; the user
                // chooses which connected account receives it.
                ShareLinkTask shareLinkTask = new ShareLinkTask();
                shareLinkTask.Message = "daltavel";
                shareLinkTask.Title = "daltavel";
                shareLinkTask.LinkUri = new Uri("http://www.daltavel.example");
                shareLinkTask.Show();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private void stkTwitter_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        { 
            try
            {
                // Shares the same title, message and link as stkfacebook_Tap; the user picks the
                // target network in the share sheet, not this handler.
                ShareLinkTask shareLinkTask = new ShareLinkTask();
                shareLinkTask.Message = "daltavel";
                shareLinkTask.Title = "daltavel";
                shareLinkTask.LinkUri = new Uri("http://www.daltavel.example");
                shareLinkTask.Show();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private void stkPoll_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The relative URI is resolved inside the app package, and the poll page is pushed
            // onto the back stack.
            NavigationService.Navigate(new Uri("/Poll.xaml", UriKind.Relative));
        }

    }
}
