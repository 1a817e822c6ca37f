/*
 * Shows one cinema's showtimes: the name and the timetable arrive in the navigation query, the
 * name becomes the title and the timetable is rendered as HTML under a heading.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace DaltaVel
{
    public partial class TTimings : PhoneApplicationPage
    {
        private string name = string.Empty;
        private string horaires = string.Empty;
        public TTimings()
        {
            InitializeComponent();
        }
       
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                NavigationContext.QueryString.TryGetValue("name", out name);
                NavigationContext.QueryString.TryGetValue("horaires", out horaires);
                txtTitle.Text = name;
                // A missing key leaves horaires null, which concatenates as nothing, so only the
                // heading shows.
                webTheatres.NavigateToString("Horaires : <br><br><br><br>" + horaires);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
    }
}
