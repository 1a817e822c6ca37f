/*
 * Downloads a poll feed as XML, shows its question with four answer choices, and posts the chosen
 * answer back to the site. The constructor starts the download, and the completion handler fills
 * the question, the four option texts and their tags, and sets pollid. Each Checked handler copies
 * its option's tag into answerid. The vote button then calls PostVote, which sends pollid and
 * answerid as form fields. Both fields stay empty strings until the feed has loaded and an option
 * has been checked, so any vote sent before then carries empty values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using WindowsPhonePostClient;

namespace DaltaVel
{
    public partial class Poll : PhoneApplicationPage
    {
        private string pollid = String.Empty;
        private string answerid = String.Empty;
        /// <summary>
        /// Endpoint that receives the vote post; the feed itself is read from a different address
        /// in GetPoll.
        /// </summary>
        private string polllink = "http://www.news-site.example/polls.php";

        public Poll()
        {
            InitializeComponent();
            GetPoll();
        }
        public void GetPoll()
        {
            // Any exception raised while creating the client or starting the request is caught and
            // discarded, so the page stays with its default content.
            try
            {
                WebClient wc = new WebClient();
                wc.DownloadStringAsync(new Uri("http://www.news-site.example/win8/poll_answer"));
                wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
            }
            catch (Exception ex)
            {
                 ex.Message.ToString();
            }

        }

        public void PostVote()
        {
            // Form fields for the vote: a fixed action name, the poll id taken from the feed, and
            // the answer id copied from the checked option's tag.
            var parameters = new Dictionary<string, object>();
            parameters.Add("action", "add_answer");
            parameters.Add("poll_id", pollid);
            parameters.Add("answer", answerid);

            var pc = new PostClient(parameters);
            pc.DownloadStringCompleted += (sender, e) =>
            {
                // Only a request that finishes without error shows the thank-you box; a failed
                // post gives the user no feedback.
                if (e.Error == null)
                {
                    MessageBox.Show("Merci de votre participation au sondage.", "Choix validé !", MessageBoxButton.OK);
                }                
            };

            pc.DownloadStringAsync(new Uri(polllink, UriKind.Absolute));
        }

        /// <summary>
        /// Builds the page from a feed shaped as daltavel/poll/{question, id, reponses/reponse}.
        /// Any exception in here, including a failed download read through e.Result, lands in the
        /// catch.
        /// </summary>
        void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                string response = e.Result;

                XDocument xmlfeed = XDocument.Parse(response);

                // Produces one PollMain per poll element under the daltavel root. The explicit
                // string cast on a missing child element yields null rather than throwing, so
                // absent fields arrive as null properties.
                var ItemQuery =
                    from query in xmlfeed.Elements("daltavel").Elements("poll")
                    select new PollClass.PollMain
                    {
                        Question = (string)query.Element("question"),
                        Id = (string)query.Element("id"),
                        Poll_Responses = new List<PollClass.PollResponses>(from sz in query.Elements("reponses").Elements("reponse")
                                                                 select new PollClass.PollResponses
                                                                 {
                                                                     Reponse_txt =
													  (string)sz.Element("reponse_txt"),
                                                                     Reponse_type =
													  (string)sz.Element("reponse_type"),
                                                                     Reponse_id =
													  (string)sz.Element("reponse_id"),
                                                                     Reponse_resultat =
													  (string)sz.Element("reponse_resultat"),
                                                                 }).ToList()
                    };
                // If the feed holds several polls, each one overwrites the same controls and the
                // last one wins. Indexes 0 to 3 require at least four reponse elements; with
                // fewer, the indexer throws and control jumps to the catch block. A missing
                // question element makes the ToString call throw in the same way.
                foreach (PollClass.PollMain item in ItemQuery)
                {
                    txtPollQuestion.Text = item.Question.ToString();
                        
                    Opt1.Text = item.Poll_Responses[0].Reponse_txt;
                    pollid = item.Id;
                    Opt2.Text = item.Poll_Responses[1].Reponse_txt;
                    Opt3.Text = item.Poll_Responses[2].Reponse_txt;
                    Opt4.Text = item.Poll_Responses[3].Reponse_txt;
                    Opt1.Tag = item.Poll_Responses[0].Reponse_id;
                    Opt2.Tag = item.Poll_Responses[1].Reponse_id;
                    Opt3.Tag = item.Poll_Responses[2].Reponse_id;
                    Opt4.Tag = item.Poll_Responses[3].Reponse_id;
                }
                // Reached only when parsing and filling succeed; on any exception the progress
                // indicator stays visible.
                prgs.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // The alert appears only when no network is available; parse errors or short
                // answer lists are swallowed silently.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                }
                else
                {
                    MessageBox.Show("Internet Not Availabe", "DaltaVel", MessageBoxButton.OK);
                }
            
                ex.Message.ToString();
            }
        }

        #region Events

        /// <summary>
        /// Convert.ToString on a null tag returns an empty string, so checking an option before the
        /// feed loads leaves answerid empty.
        /// </summary>
        private void Opt1_Checked(object sender, RoutedEventArgs e)
        {
            answerid = Convert.ToString(Opt1.Tag);
        }

        private void Opt2_Checked(object sender, RoutedEventArgs e)
        {
            answerid = Convert.ToString(Opt2.Tag);
        }

        private void Opt3_Checked(object sender, RoutedEventArgs e)
        {
            answerid = Convert.ToString(Opt3.Tag);
        }

        private void Opt4_Checked(object sender, RoutedEventArgs e)
        {
            answerid = Convert.ToString(Opt4.Tag);
        }

        private void btnVote_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool. For a checked box, !true is false and false == true is
            // false, so the whole condition fails and the vote is posted. A null state behaves the
            // same way because !null is null and null == true is false. The reminder therefore
            // appears only when all four boxes are explicitly false.
            if (!Opt1a.IsChecked == true && !Opt2a.IsChecked == true && !Opt3a.IsChecked == true && !Opt4a.IsChecked == true)
            {
                MessageBox.Show("Merci de sélectionner une réponse avant soumttre de votre choix");
            }
            else
            {
                PostVote();
            }
        }
        private void btnResult_Click(object sender, RoutedEventArgs e)
        {
            // Opens the results page, which downloads the same feed again to show the percentages.
            NavigationService.Navigate(new Uri("/PollResults.xaml", UriKind.RelativeOrAbsolute));
        }
        #endregion
    }
}
