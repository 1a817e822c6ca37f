/*
 * Checks what a launch does before the main page appears. It seeds default settings, restores the
 * home, files and forum lists saved to isolated storage, survives an unreadable cache, and opens
 * the splash page, which moves on to MainPage after a delay.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using Xunit;

namespace DaltaVel.Tests
{
    public class StartTests
    {
        /// <summary>
        /// A first launch seeds accoutid "test" and username "testuser", and a saved "7" survives
        /// the next launch, so seeding does not overwrite existing keys.
        /// </summary>
        [Fact]
        public void FirstLaunchSeedsTheSettingsAndLaterLaunchesKeepThem()
        {
            using (var phone = new Phone())
            {
                phone.Launch();
                Assert.Equal("test", App.appSettings["accoutid"]);
                Assert.Equal("testuser", App.appSettings["username"]);
                App.appSettings["accoutid"] = "7";
                App.appSettings.Save();

                phone.Launch();
                Assert.Equal("7", App.appSettings["accoutid"]);
            }
        }

        /// <summary>
        /// The nested forum_comments list comes back with its thread, not only the top-level items.
        /// </summary>
        [Fact]
        public void SavedListsComeBackAtTheNextLaunch()
        {
            using (var phone = new Phone())
            {
                App app = phone.Launch();
                app.data = new List<Homepageclass.Person> { new Homepageclass.Person { Id = "1", Title = "Accueil" } };
                app.datafiles = new List<Homepageclass.Person> { new Homepageclass.Person { Id = "2", Title = "Dossier" } };
                app.dataforum = new List<Cinema.Person_Files> { new Cinema.Person_Files { Id = "3", Title = "Sujet",
                    forum_comments = new List<Cinema.ForumComments> { new Cinema.ForumComments { Comment_name = "Paul" } } } };
                app.savehome();
                app.savefiles();
                app.saveforum();

                app = phone.Launch();
                Assert.Equal("Accueil", Assert.Single(app.data).Title);
                Assert.Equal("Dossier", Assert.Single(app.datafiles).Title);
                Assert.Equal("Paul", Assert.Single(Assert.Single(app.dataforum).forum_comments).Comment_name);
            }
        }

        [Fact]
        public void AnUnreadableHomeCacheShowsItsErrorAndTheAppStillStarts()
        {
            using (var phone = new Phone())
            {
                // The home.dat file is filled with text that does not read back as a list.
                using (var file = new StreamWriter(IsolatedStorageFile.GetUserStoreForApplication().OpenFile("home.dat", FileMode.Create)))
                    file.Write("pas une liste");

                App app = phone.Launch();

                // The unreadable file is reported, the home list is left empty, and the launch
                // still reaches Splash.
                Assert.Contains("MessageBox: Error loading Albums data from Isolated Storage!", phone.Printed);
                Assert.Empty(app.data);
                Assert.Contains("Navigated: /Splash.xaml", phone.Printed);
            }
        }

        /// <summary>
        /// The splash page waits more than 1500 ms and less than 2500 ms before it navigates to
        /// MainPage.
        /// </summary>
        [Fact]
        public void SplashOpensTheMainPageAfterItsDelay()
        {
            using (var phone = new Phone())
            {
                phone.Launch();
                phone.Do("wait 1500");
                Assert.DoesNotContain("/MainPage.xaml", phone.Printed);
                phone.Do("wait 1000");
                Assert.Contains("Navigated: /MainPage.xaml", phone.Printed);
            }
        }
    }
}
