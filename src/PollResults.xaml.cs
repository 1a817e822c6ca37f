/*
 * Shows the current poll results: it downloads the same feed as the voting page and renders each
 * answer's result as a bar value and a label. The constructor starts the download, and the
 * completion handler parses the XML into PollMain objects. It then sets the question, the Value of
 * the four Opt controls and the four txt labels. Any failure in parsing or filling ends in the
 * catch block, which only alerts when the network is down.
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
using System.Globalization;
using Microsoft.Phone.Shell;

namespace DaltaVel
{
    public partial class PollResults : PhoneApplicationPage
    {
        public PollResults()
        {
            InitializeComponent();
            GetPoll();
        }
        public void GetPoll()
        {
            // Exceptions raised while starting the request are caught and discarded, leaving the
            // page unfilled with the progress indicator still shown.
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
        void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {


                string response = e.Result;

                XDocument xmlfeed = XDocument.Parse(response);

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
                // As on the voting page, a feed with several polls leaves the last one displayed.
                // Fewer than four answers or a missing question throws into the catch block.
                foreach (PollClass.PollMain item in ItemQuery)
                {

                    txtPollQuestion.Text = item.Question.ToString();

                    // The invariant culture makes a value like 42.5 parse the same on any phone
                    // language setting. A value written with a comma, or a null result, throws and
                    // skips the rest of the display.
                    Opt1.Value = double.Parse(item.Poll_Responses[0].Reponse_resultat, CultureInfo.InvariantCulture);
                    Opt2.Value = double.Parse(item.Poll_Responses[1].Reponse_resultat, CultureInfo.InvariantCulture);
                    Opt3.Value = double.Parse(item.Poll_Responses[2].Reponse_resultat, CultureInfo.InvariantCulture);
                    Opt4.Value = double.Parse(item.Poll_Responses[3].Reponse_resultat, CultureInfo.InvariantCulture);

                    // The value is rounded to two decimals, so 33.3333 becomes 33.33. Joining the
                    // double to the string uses the current culture, so a French-language phone
                    // shows 33,33. The label reads that number, the percent sign and the answer
                    // text.
                    txt1.Text = Math.Round((double.Parse(item.Poll_Responses[0].Reponse_resultat, CultureInfo.InvariantCulture)), 2) + " % : " + item.Poll_Responses[0].Reponse_txt;
                    txt2.Text = Math.Round((double.Parse(item.Poll_Responses[1].Reponse_resultat, CultureInfo.InvariantCulture)), 2) + "% : " + item.Poll_Responses[1].Reponse_txt;
                    txt3.Text = Math.Round((double.Parse(item.Poll_Responses[2].Reponse_resultat, CultureInfo.InvariantCulture)), 2) + "% : " + item.Poll_Responses[2].Reponse_txt;
                    txt4.Text = Math.Round((double.Parse(item.Poll_Responses[3].Reponse_resultat, CultureInfo.InvariantCulture)), 2) + "% : " + item.Poll_Responses[3].Reponse_txt;

                }
                // Reached only after all four answers were shown; on failure the progress
                // indicator keeps running.
                prgs.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();

                // Only the no-network case is reported to the user; other failures leave the page
                // partly filled without a message.
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                }
                else
                {
                    MessageBox.Show("Internet Not Availabe", "DaltaVel", MessageBoxButton.OK);
                    return;
                }
            }
        }
    }
}
