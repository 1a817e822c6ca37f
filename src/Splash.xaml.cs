/*
 * Splash page that waits two seconds after construction and then navigates to the main page.
 */
namespace DaltaVel
{
    using System;
    using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Navigation;
	using Microsoft.Phone.Controls;
	using Microsoft.Phone.Shell;
	using DaltaVel.Resources;

    public partial class Splash : PhoneApplicationPage
    {
        public Splash()
        {
              InitializeComponent();
              GotoHome();
        }

        public async void GotoHome()
        {
            // The await hands control back at once, so the constructor finishes and the splash
            // shows before the navigation runs.
            await Task.Delay(2000);
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
           
        }
    }
}
