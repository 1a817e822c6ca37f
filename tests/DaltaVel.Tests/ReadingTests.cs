/*
 * Checks what each reading page shows as a user moves through it. Show lists named controls as
 * "name: value" lines and list rows as "[index] text". Dates take a different form on each page:
 * dd-MM-yyyy HH:mm:ss on detail pages, yyyy-MM-dd HH:mm:ss on article comments, and "dd MM yyyy
 * HH:mm:ss" in forum rows. The last test runs Start twice, so the second run reads the lists
 * cached by the first.
 */
using Xunit;

namespace DaltaVel.Tests
{
    /// <summary>
    /// The reading jobs, from MainPage's lists through each page, as a user taps through them.
    /// </summary>
    public class ReadingTests
    {
        /// <summary>
        /// The comment with the later date, Récent, is at [0] ahead of Ancien.
        /// </summary>
        [Fact]
        public void AnArticleShowsItsFieldsAndItsCommentsNewestFirst()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstHome 0");
                string detail = phone.Show();
                Assert.StartsWith("DaltaVel.Detail", detail);
                Assert.Contains("txtTile: Ville", detail);
                Assert.Contains("txtHeader: Article un", detail);
                Assert.Contains("txtDate: 05-03-2026 14:07:09", detail);
                Assert.Contains("img: http://img.test.example/un.jpg", detail);
                Assert.Contains("txtThumbTitle: Légende un", detail);
                Assert.Contains("txtDescription: Texte complet un", detail);
                Assert.Contains("txtccount: (2)", detail);

                phone.Do("tap Commentaires");
                string comments = phone.Show();
                Assert.Contains("[0] Récent | 2026-03-06 09:00:00 | Second avis", comments);
                Assert.Contains("[1] Ancien", comments);
            }
        }

        /// <summary>
        /// A file has its own labels (txtThumb rather than txtThumbTitle) and a bar with an ok
        /// button.
        /// </summary>
        [Fact]
        public void AFileShowsItsFieldsItsCommentsAndItsBarButton()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstFiles 0");
                string file = phone.Show();
                Assert.Contains("txtTile: Sorties", file);
                Assert.Contains("txtHeader: Dossier un", file);
                Assert.Contains("txtDate: 01-02-2026 08:00:00", file);
                Assert.Contains("txtThumb: Légende dossier", file);
                Assert.Contains("txtDescription: Résumé du dossier", file);
                Assert.Contains("barre : [ok]", file);

                phone.Do("click ok");
                // Clicking ok removes the bar from the page entirely.
                Assert.DoesNotContain("barre", phone.Show());

                phone.Do("tap Commentaires");
                // The comments page is opened with the file's id and pagename=Files in its query
                // string.
                Assert.Contains("/comments.xaml?id=21&pagename=Files", phone.Printed);
                Assert.Contains("[0] Lecteur | 2026-02-02 10:00:00 | Avis sur le dossier", phone.Show());
            }
        }

        /// <summary>
        /// Thread comments are newest first, both on the thread page and on the comments page of
        /// the thread's article.
        /// </summary>
        [Fact]
        public void AForumThreadShowsItsCommentsNewestFirstAndItsArticle()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstForum 0");
                string thread = phone.Show();
                Assert.Contains("[0] Déposé par :  Eva  le 11 01 2026  08:30:00 | Réponse récente", thread);
                Assert.Contains("[1] Déposé par :  Tom", thread);

                phone.Do("click Article");
                string article = phone.Show();
                Assert.StartsWith("DaltaVel.Forumarticle", article);
                Assert.Contains("txtHeader: Sujet un", article);
                Assert.Contains("txtDescription: Question du sujet", article);
                Assert.Contains("txtDate: 10-01-2026 18:00:00", article);

                phone.Do("tap Commentaires");
                Assert.Contains("[0] Déposé par :  Eva  le 11 01 2026  08:30:00 | Réponse récente", phone.Show());
            }
        }

        /// <summary>
        /// Covers the path from a film to its cinemas and then to one cinema's show times.
        /// </summary>
        [Fact]
        public void AFilmLeadsToItsCinemasAndTheirShowTimes()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstCinema 0");
                string film = phone.Show();
                Assert.Contains("txtTitle: Film un", film);
                Assert.Contains("txtRea: Réalisatrice", film);
                Assert.Contains("txtActors: Acteur A", film);
                Assert.Contains("txtDuration: 1 h 40", film);
                Assert.Contains("txtSynop: Synopsis du film", film);

                phone.Do("click Cinémas");
                Assert.Contains("[1] Salle B", phone.Show());

                phone.Do("select lstTheatres 1");
                string timings = phone.Show();
                Assert.Contains("txtTitle: Film un", timings);
                // The show times are joined with commas, with "&" before the last one.
                Assert.Contains("18h00, 21h00 & 23h00", timings);

                phone.Do("back");
                // Coming back from the times does not add a second copy of the two cinemas, so
                // there is no row [2].
                Assert.DoesNotContain("[2]", phone.Show());
                phone.Do("select lstTheatres 1");
                Assert.StartsWith("DaltaVel.TTimings", phone.Show());
            }
        }

        /// <summary>
        /// The first Start stores the lists, and once the site is down the second Start shows those
        /// stored rows.
        /// </summary>
        [Fact]
        public void WithTheSiteDownTheListsOfTheLastRunComeBack()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.SiteDown();

                phone.Start();
                string main = phone.Show();
                Assert.Contains("[0] Article un", main);
                Assert.Contains("[0] Dossier un", main);
                Assert.Contains("[0] Sujet un", main);
            }
        }
    }
}
