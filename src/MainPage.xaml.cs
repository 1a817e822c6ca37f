/*
 * Shows four news lists on one page and keeps them current from the web. On each arrival it fills
 * three shared collections in App from the lists App already holds, binds all four list boxes,
 * then starts one download per feed, tagged with the feed's name. Each reply is parsed as XML and
 * mapped to item objects. The home, files and forum results replace both the App list and the
 * shown collection and are saved through App, while the cinema result is only shown. Tapping an
 * item clears the selection and opens a detail page, passing the item's fields, or just its id, in
 * an escaped query string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace DaltaVel
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// App holds the bound collections and the kept lists; they outlive this page, so a page
        /// created again finds them as the last reply left them.
        /// </summary>
        App app = Application.Current as App;

        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the lists kept from the last download (read back from isolated storage at launch),
        /// then downloads the four feeds again; each reply replaces its list.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                // Runs on every arrival, also on return by Back, so each return refills the lists
                // and starts four fresh downloads. The steps share one try, so an exception in one
                // skips every step after it, bindings and downloads included.
                Fill(app.lst_Home, app.data);
                Fill(app.lst_files, app.datafiles);
                Fill(app.lst_Forum, app.dataforum);
                lstHome.ItemsSource = app.lst_Home;
                lstFiles.ItemsSource = app.lst_files;
                lstForum.ItemsSource = app.lst_Forum;
                // The cinema collection is bound but not refilled here; in this page's code only
                // the cinema reply puts items in it.
                lstCinema.ItemsSource = app.lst_Cinema;

                foreach (string feed in new[] { "home", "files", "forum", "cinema" })
                {
                    WebClient wc = new WebClient();
                    wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
                    // The feed name serves twice: as the last part of the address and as the user
                    // token, which comes back as e.UserState to pick a case below. Each feed has
                    // its own client, so replies may arrive in any order.
                    wc.DownloadStringAsync(new Uri("http://www.daltavel.example/win8/" + feed), feed);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Each feed is shaped as daltavel/item, one element per property in lower case; the name
        /// of the feed comes back in UserState. A feed that can't be had leaves its list as it was.
        /// </summary>
        void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // e.Result throws when the download failed, and XDocument.Parse throws on a reply
                // that is not well-formed XML; either way control jumps to the catch before any
                // list is touched.
                XDocument xmlfeed = XDocument.Parse(e.Result);

                switch ((string)e.UserState)
                {
                    case "home":
                        // Items finishes the whole list with ToList before Fill clears the shown
                        // one. Keeping it in app.data lets the next OnNavigatedTo show it before
                        // its own download returns. A reply whose root is not daltavel, or that
                        // has no item elements, gives an empty list that clears both the shown and
                        // the kept list.
                        app.data = Items(xmlfeed);
                        Fill(app.lst_Home, app.data);
                        app.savehome();
                        break;
                    case "files":
                        app.datafiles = Items(xmlfeed);
                        Fill(app.lst_files, app.datafiles);
                        app.savefiles();
                        break;
                    case "forum":
                        // Mapped like Items but to Cinema.Person_Files, reading color_name and
                        // commentscount; its comments sit under forum_comments/comment.
                        app.dataforum = (from query in xmlfeed.Elements("daltavel").Elements("item")
                                         select new Cinema.Person_Files
                                         {
                                             Id = (string)query.Element("id"),
                                             Title = (string)query.Element("title"),
                                             Header = (string)query.Element("header"),
                                             Text = (string)query.Element("text"),
                                             Date = (string)query.Element("date"),
                                             Fulldate = (string)query.Element("fulldate"),
                                             Category = (string)query.Element("category"),
                                             AppImage = (string)query.Element("appimage"),
                                             Thumbtitle = (string)query.Element("thumbtitle"),
                                             Color_name = (string)query.Element("color_name"),
                                             Commentscount = (string)query.Element("commentscount"),
                                             forum_comments = (from sz in query.Elements("forum_comments").Elements("comment")
                                                               select new Cinema.ForumComments
                                                               {
                                                                   // An item with no forum_comments element gets an
                                                                   // empty list, not null.
                                                                   Comment_id = (string)sz.Element("comment_id"),
                                                                   Comment_name = (string)sz.Element("comment_name"),
                                                                   Comment_date = (string)sz.Element("comment_date"),
                                                                   Comment_text = (string)sz.Element("comment_text")
                                                               }).ToList()
                                         }).ToList();
                        Fill(app.lst_Forum, app.dataforum);
                        app.saveforum();
                        break;
                    case "cinema":
                        // The query is handed to Fill unevaluated, so items are built one by one
                        // after the Clear. The result is only shown: this code neither keeps it in
                        // App nor saves it.
                        Fill(app.lst_Cinema, from query in xmlfeed.Elements("daltavel").Elements("item")
                                                     select new Cinema.CinemaClass
                                                     {
                                                         Id = (string)query.Element("id"),
                                                         Title = (string)query.Element("title"),
                                                         Header = (string)query.Element("header"),
                                                         Text = (string)query.Element("text"),
                                                         Date = (string)query.Element("date"),
                                                         Category = (string)query.Element("category"),
                                                         AppImage = (string)query.Element("appimage"),
                                                         Commentscount = (string)query.Element("commentscount"),
                                                         Realisateur = (string)query.Element("realisateur"),
                                                         Genres = (string)query.Element("genres"),
                                                         Distributeur = (string)query.Element("distributeur"),
                                                         Fulltext = (string)query.Element("fulltext"),
                                                         Duree = (string)query.Element("duree"),
                                                         Acteur = (string)query.Element("acteur"),
                                                         cinema_details = (from sz in query.Elements("cinema_details").Elements("cinema")
                                                                           select new Cinema.innercinema
                                                                           {
                                                                               Cinemaid = (string)sz.Element("cinemaid"),
                                                                               Cine_nom = (string)sz.Element("cine_nom"),
                                                                               Cine_horaires = (string)sz.Element("cine_horaires")
                                                                           }).ToList()
                                                     });
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

                // Only the no-network case is reported; a failure while a network is available,
                // such as a server error or a reply that is not XML, passes silently.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                }
                else
                {
                    // Each feed's reply fails on its own, so with no network up to four of these
                    // boxes can show one after another.
                    MessageBox.Show("Internet Not Availabe", "DaltaVel", MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// The home and files feeds share one shape, that of Homepageclass.Person.
        /// </summary>
        List<Homepageclass.Person> Items(XDocument xmlfeed)
        {
            // Example: a daltavel root holding one item with only id 7 and title T gives one
            // Person with Id "7" and Title "T". Every other string is null through XElement's
            // string conversion, and Home_comments is an empty list.
            return (from query in xmlfeed.Elements("daltavel").Elements("item")
                    select new Homepageclass.Person
                    {
                        Id = (string)query.Element("id"),
                        Title = (string)query.Element("title"),
                        Fulltitle = (string)query.Element("fulltitle"),
                        Header = (string)query.Element("header"),
                        Text = (string)query.Element("text"),
                        Date = (string)query.Element("date"),
                        Fulldate = (string)query.Element("fulldate"),
                        Category = (string)query.Element("category"),
                        AppImage = (string)query.Element("appimage"),
                        Comments = (string)query.Element("comments"),
                        Fulltext = (string)query.Element("fulltext"),
                        Thumbtitle = (string)query.Element("thumbtitle"),
                        Home_comments = (from sz in query.Elements("home_comments").Elements("comment")
                                         select new Homepageclass.HomeComments
                                         {
                                             Comment_id = (string)sz.Element("comment_id"),
                                             Comment_name = (string)sz.Element("comment_name"),
                                             Comment_date = (string)sz.Element("comment_date"),
                                             Comment_text = (string)sz.Element("comment_text")
                                         }).ToList()
                    }).ToList();
        }

        /// <summary>
        /// Refills in place because the list boxes are bound to this very instance, and a new
        /// collection would not reach them. A null items throws after the Clear, leaving the list
        /// empty.
        /// </summary>
        static void Fill<T>(ObservableCollection<T> list, IEnumerable<T> items)
        {
            list.Clear();
            foreach (T item in items)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Builds "?key=value&amp;..." from key and value pairs, the values URI-escaped.
        /// </summary>
        static string Query(params string[] pairs)
        {
            string query = string.Empty;
            for (int i = 0; i < pairs.Length; i += 2)
            {
                // Pairs alternate key and value, and only values are escaped, so keys must already
                // be safe in a URI; a null value becomes empty. Example: Query("id", "a b&c")
                // gives "?id=a%20b%26c". An odd count throws IndexOutOfRangeException at the last
                // key, and no pairs give an empty string.
                query += (i == 0 ? "?" : "&") + pairs[i] + "=" + Uri.EscapeDataString(pairs[i + 1] ?? string.Empty);
            }
            return query;
        }

        void lstHome_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Homepageclass.Person item = lstHome.SelectedItem as Homepageclass.Person;
            if (item != null)
            {
                // Clearing lets the same item be picked again later, since picking the already
                // selected item raises no SelectionChanged. The clearing itself raises
                // SelectionChanged again; the handler then finds no item and returns, which is
                // what the null check is for.
                lstHome.SelectedItem = null;
                // The comment count is sent from Comments, and the thumbnail key is thumb here but
                // thumbtitle in lstFiles_SelectionChanged.
                NavigationService.Navigate(new Uri("/Detail.xaml" + Query("title", item.Title, "header", item.Header, "imageurl", item.AppImage,
                    "category", item.Category, "date", item.Date, "commentscount", item.Comments, "id", item.Id, "thumb", item.Thumbtitle), UriKind.Relative));
            }
        }

        void lstFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Homepageclass.Person item = lstFiles.SelectedItem as Homepageclass.Person;
            if (item != null)
            {
                lstFiles.SelectedItem = null;
                NavigationService.Navigate(new Uri("/FileDetail.xaml" + Query("title", item.Title, "header", item.Header, "imageurl", item.AppImage,
                    "category", item.Category, "date", item.Date, "commentscount", item.Comments, "thumbtitle", item.Thumbtitle, "id", item.Id), UriKind.Relative));
            }
        }

        void lstForum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Cinema.Person_Files item = lstForum.SelectedItem as Cinema.Person_Files;
            if (item != null)
            {
                lstForum.SelectedItem = null;
                // Only the id travels for forum and cinema items; none of their other fields are
                // in the address.
                NavigationService.Navigate(new Uri("/UserComments.xaml" + Query("id", item.Id), UriKind.Relative));
            }
        }

        void lstCinema_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Cinema.CinemaClass item = lstCinema.SelectedItem as Cinema.CinemaClass;
            if (item != null)
            {
                lstCinema.SelectedItem = null;
                NavigationService.Navigate(new Uri("/CinemaDetail.xaml" + Query("id", item.Id), UriKind.Relative));
            }
        }

        void stkSocial_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Socail.xaml", UriKind.Relative));
        }
    }
}
