/*
 * Covers the social page: voting in the poll and reading its results, opening the social network
 * page in a browser task, and sharing a forum thread. Checks read both the screen from Show and
 * the Printed log, where MessageBox texts and launcher tasks appear as "Kind: text" lines.
 */
using Xunit;

namespace DaltaVel.Tests
{
    /// <summary>
    /// The social page, its poll and the share links, from MainPage.
    /// </summary>
    public class SocialTests
    {
        /// <summary>
        /// Voting needs a checked answer; after one vote for Peut-être the results give it 100 and
        /// every other answer 0.
        /// </summary>
        [Fact]
        public void AVoteNeedsAnAnswerAndIsCountedInTheResults()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("tap Réseaux sociaux", "tap Sondage", "wait 500");
                string poll = phone.Show();
                Assert.Contains("txtPollQuestion: Question du sondage ?", poll);
                Assert.Contains("Opt4: Sans avis", poll);

                phone.Do("click Voter");
                Assert.Contains("MessageBox: Merci de sélectionner une réponse avant soumttre de votre choix", phone.Printed);

                phone.Do("check Opt3a", "click Voter", "wait 500");
                Assert.Contains("MessageBox: Merci de votre participation au sondage.", phone.Printed);

                phone.Do("click Résultats", "wait 500");
                string results = phone.Show();
                // The spacing differs between answers: "0 % : Oui" has a space before the sign and
                // "100% : Peut-être" does not.
                Assert.Contains("txt1: 0 % : Oui", results);
                Assert.Contains("txt3: 100% : Peut-être", results);
                Assert.Contains("Opt3: 100", results);

                // With the site down, the poll page still opens and accepts a check without
                // leaving the page.
                phone.SiteDown();
                phone.Do("back", "back", "tap Sondage", "wait 500", "check Opt1a");
                Assert.StartsWith("DaltaVel.Poll", phone.Show());
            }
        }

        [Fact]
        public void TheSocialPageOpensTheFacebookPage()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("tap Réseaux sociaux", "tap Page Facebook");
                Assert.Contains("WebBrowserTask: http://www.facebook.com/daltavel", phone.Printed);
            }
        }

        /// <summary>
        /// The share text carries the thread title twice, followed by the site's address.
        /// </summary>
        [Fact]
        public void SharingAForumThreadCarriesItsTitle()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstForum 0", "click Article", "tap Twitter");
                Assert.Contains("ShareLinkTask: Sujet un | Sujet un | http://www.daltavel.com/", phone.Printed);
            }
        }
    }
}
