/*
 * Lists the showtime entries of one cinema and opens the timings page for a tapped entry.
 * OnNavigatedTo finds the cinema in app.lst_Cinema whose Id equals the query id, copies its
 * details into obj_Tlist and keeps its title in name. The selection handler later passes that name
 * and the tapped entry's timetable on to TTimings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace DaltaVel
{
    public partial class Theatre : PhoneApplicationPage
    {
        private string id = string.Empty;
        private App app = Application.Current as App;
        private string name = string.Empty;
        public Theatre()
        {
            InitializeComponent();
        }
        List<Cinema.innercinema> obj_Tlist = new List<Cinema.innercinema>();
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                NavigationContext.QueryString.TryGetValue("id", out id);
                // Cleared first because the same page instance receives OnNavigatedTo again when
                // the user navigates back, and each visit would otherwise append the details a
                // second time.
                obj_Tlist.Clear();

                for (int h = 0; h < app.lst_Cinema.Count(); h++)
                {
                    // Every cinema with a matching Id is copied, so duplicate ids would merge
                    // their details into one list.
                    if (app.lst_Cinema[h].Id == id)
                    {
                        txtTitle.Text = app.lst_Cinema[h].Title;
                        name = app.lst_Cinema[h].Title;
                        for (int kz = 0; kz < app.lst_Cinema[h].cinema_details.Count(); kz++)
                        {
                            obj_Tlist.Add(new Cinema.innercinema {Cine_nom = app.lst_Cinema[h].cinema_details[kz].Cine_nom,
                                     Cine_horaires = app.lst_Cinema[h].cinema_details[kz].Cine_horaires ,
                             Cinemaid = app.lst_Cinema[h].cinema_details[kz].Cinemaid
                            });
                        }
                    }
                }
                lstTheatres.ItemsSource = obj_Tlist;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private void lstTheatres_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                Cinema.innercinema obj = lstTheatres.SelectedItem as Cinema.innercinema;
                if (obj == null)
                    return;
                // Clearing the selection lets the same entry be tapped again; the nested
                // SelectionChanged this raises sees null and returns above.
                lstTheatres.SelectedItem = null;

                // Both values are escaped so characters such as & or ? in the timetable text do
                // not split the query string.
                NavigationService.Navigate(new Uri("/TTimings.xaml?name=" + Uri.EscapeDataString(name ?? string.Empty) + "&horaires=" + Uri.EscapeDataString(obj.Cine_horaires ?? string.Empty), UriKind.Relative));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
    }
}
