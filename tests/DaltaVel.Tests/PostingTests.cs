/*
 * Drives posting end to end through Phone. Each test starts the app, scripts taps, typing and
 * clicks with Do, then checks the screen dump from Show, the Printed log, or App.appSettings.
 * Login state is read from App.appSettings["accoutid"], which holds "test" while no one is logged
 * in and an account number after a login or a registration, so the tests assert it after each step
 * that should change it. A nickname that belongs to an account leads to popLogins, and a free one
 * is posted straight away.
 */
using Xunit;

namespace DaltaVel.Tests
{
    /// <summary>
    /// Comments, forum threads and accounts, from MainPage through the pages and PostClient to the
    /// site stand-in; content.xml has the account Alice (password "secret").
    /// </summary>
    public class PostingTests
    {
        /// <summary>
        /// The first file already has one comment, so after posting under a free nickname and
        /// reopening the file the count reads (2), and the new comment sits at [0].
        /// </summary>
        [Fact]
        public void ACommentUnderANicknameIsInTheFileCommentsOnceTheFeedsAreReadAgain()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstFiles 0", "tap Commentaires", "type txtComment Bravo", "click Envoyer",
                    "type txtNickName Zoé", "click Valider", "wait 500");
                Assert.Contains("[popup popSubmit]", phone.Show());

                phone.Do("click btnTryAgain", "back", "wait 500", "select lstFiles 0");
                Assert.Contains("txtccount: (2)", phone.Show());
                phone.Do("tap Commentaires");
                // The pattern accepts any yyyy-MM-dd HH:mm:ss timestamp, because the post time is
                // not fixed.
                Assert.Matches(@"\[0\] Zoé \| \d{4}-\d\d-\d\d \d\d:\d\d:\d\d \| Bravo", phone.Show());
            }
        }

        /// <summary>
        /// The account Alice is reserved, so Valider opens popLogins instead of sending, and Se
        /// connecter carries the typed nickname over into txtUsernamePassword.
        /// </summary>
        [Fact]
        public void AReservedNicknameLogsInAndPostsTheCommentAsThatAccount()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstHome 0", "tap Commentaires", "type txtComment Mon avis", "click Envoyer",
                    "type txtNickName Alice", "click Valider", "wait 500");
                Assert.Contains("[popup popLogins]", phone.Show());

                phone.Do("click Se connecter");
                Assert.Contains("txtUsernamePassword: Alice", phone.Show());
                phone.Do("type txtPasswordPassword secret", "click Connexion", "wait 500");
                string sent = phone.Show();
                Assert.Contains("[popup popSecond]", sent);
                Assert.Contains("btnLogout: [Déconnexion]", sent);
                // After a successful login, accoutid holds that account's id, here "5", in place
                // of "test".
                Assert.Equal("5", App.appSettings["accoutid"]);

                phone.Do("click btnCloseSecond", "back", "wait 500", "select lstHome 0", "tap Commentaires");
                // The comment is sent after login, under the account name, and is listed first.
                Assert.Contains("[0] Alice", phone.Show());
            }
        }

        /// <summary>
        /// Covers registering, which also logs in, then posting while logged in, logging out, and
        /// logging back in with the new password.
        /// </summary>
        [Fact]
        public void RegisteringLogsInCommentsGoStraightOutAndLoggingOutEndsIt()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstHome 0", "tap Commentaires", "type txtComment Un", "click Envoyer",
                    "type txtNickName Zoé", "click Valider", "wait 500", "click Créer un compte",
                    "type txtEmail zoe@test.fr", "type txtPasswor motdepasse", "click btnRegister", "wait 500");
                string registered = phone.Show();
                Assert.Contains("[popup popAlert]", registered);
                Assert.Contains("btnLogout: [Déconnexion]", registered);
                // Registration stores the new account's id "6" and shows the logout button, just
                // as a login does.
                Assert.Equal("6", App.appSettings["accoutid"]);

                // Once the user is logged in, Envoyer goes straight to popSecond with no nickname
                // prompt.
                phone.Do("click popafterregistration", "type txtComment Deux", "click Envoyer", "wait 500");
                Assert.Contains("[popup popSecond]", phone.Show());

                phone.Do("click Déconnexion");
                Assert.Contains("[popup poplogout]", phone.Show());
                // Logout puts accoutid back to "test", the same value a first launch seeds.
                Assert.Equal("test", App.appSettings["accoutid"]);

                // After logout the nickname prompt returns, and Zoé is now a registered name, so
                // Valider asks for a login and the password set at registration restores id "6".
                phone.Do("click BtnLogoutNew", "back", "tap Commentaires", "type txtComment Trois",
                    "click Envoyer", "type txtNickName Zoé", "click Valider", "wait 500", "click Se connecter",
                    "type txtPasswordPassword motdepasse", "click Connexion", "wait 500");
                Assert.Contains("[popup popSecond]", phone.Show());
                Assert.Equal("6", App.appSettings["accoutid"]);
            }
        }

        /// <summary>
        /// Each refusal is checked in turn on one comment: the empty nickname, the malformed email,
        /// the taken username, the wrong password and the resend after a failure.
        /// </summary>
        [Fact]
        public void TheSiteAndThePageRefuseWhatTheyMust()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstHome 0", "tap Commentaires", "type txtComment Avis", "click Envoyer", "click Valider");
                // An empty nickname is stopped by a MessageBox before any request, so no popup
                // opens.
                Assert.Contains("MessageBox: Vous devez saisir un pseudo !", phone.Printed);

                phone.Do("type txtNickName Zoé", "click Valider", "wait 500", "click Créer un compte", "type txtEmail pas-un-mail",
                    "click btnRegister");
                // The malformed email is refused locally with popEMail, and no wait step is needed
                // before the check.
                Assert.Contains("[popup popEMail]", phone.Show());

                // Registering under the existing username Alice is turned into a prompt to log in
                // instead.
                phone.Do("click popValidEmail", "type txtUserName Alice", "type txtEmail alice@test.fr", "click btnRegister", "wait 500");
                Assert.Contains("[popup popLogins]", phone.Show());

                phone.Do("click Se connecter", "type txtUsernamePassword Alice", "type txtPasswordPassword faux", "click Connexion", "wait 500");
                // A wrong password shows popLoginFailed and leaves accoutid at "test".
                Assert.Contains("[popup popLoginFailed]", phone.Show());
                Assert.Equal("test", App.appSettings["accoutid"]);

                // After the failed login, sending again goes back to the nickname prompt.
                phone.Do("click btnFermerloginfailed", "click Envoyer");
                Assert.Contains("[popup popNickName]", phone.Show());
            }
        }

        /// <summary>
        /// Forum comments follow the same nickname rules as article comments, but they are posted
        /// from the thread page itself.
        /// </summary>
        [Fact]
        public void AForumCommentUnderANicknameIsInTheThreadAndAReservedOneAsksToLogIn()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstForum 0", "type txtUserComments Je passe", "click Envoyer", "type txtNickName Alice",
                    "click Valider", "wait 500");
                Assert.Contains("[popup popLogins]", phone.Show());

                phone.Do("click Autre pseudo", "type txtNickName Zoé", "click Valider", "wait 500");
                Assert.Contains("[popup popSubmit]", phone.Show());

                phone.Do("click Retour", "wait 500", "select lstForum 0");
                // Forum rows have the form "Déposé par :  name  le date", with two spaces around
                // the name.
                Assert.Contains("[0] Déposé par :  Zoé  le ", phone.Show());
            }
        }

        /// <summary>
        /// Opening a thread and then coming back exposes imgRefresh, which leads to the page for a
        /// new thread.
        /// </summary>
        [Fact]
        public void AForumThreadLogsInFromItsReservedNicknamePostsAsTheAccountAndLogsOut()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstForum 0", "click Article", "back", "tap imgRefresh");
                Assert.StartsWith("DaltaVel.postforum", phone.Show());

                phone.Do("type txtTitle Nouveau", "type txtSubject Texte", "click Envoyer", "type txtNickName Alice",
                    "click Valider", "wait 500", "click Se connecter", "type txtPasswordPassword secret", "click Connexion", "wait 500");
                // After the login, the new thread is sent and popSecondsss is shown.
                Assert.Contains("[popup popSecondsss]", phone.Show());

                phone.Do("click Envoyer", "wait 500", "click Déconnexion");
                Assert.Contains("[popup poplogout]", phone.Show());
                Assert.Equal("test", App.appSettings["accoutid"]);

                // The new thread is at [0] of the forum list, and its article shows the account
                // name Alice in txtThumbTitle.
                phone.Do("click Fermer", "back", "wait 500", "select lstForum 0", "click Article");
                string article = phone.Show();
                Assert.Contains("txtHeader: Nouveau", article);
                Assert.Contains("txtThumbTitle: Alice", article);

                // With the site down, the nickname check cannot complete, so the popNickName
                // prompt stays open.
                phone.SiteDown();
                phone.Do("back", "tap imgRefresh", "type txtTitle Hors ligne", "type txtSubject Texte", "click Envoyer",
                    "type txtNickName Zoé", "click Valider", "wait 500");
                Assert.Contains("[popup popNickName]", phone.Show());
            }
        }

        /// <summary>
        /// A new thread needs both a title and a text, and an anonymous thread can still be
        /// followed by a registration.
        /// </summary>
        [Fact]
        public void ABlankThreadIsRefusedAndAnAnonymousOneIsInTheForum()
        {
            using (var phone = new Phone())
            {
                phone.Start();
                phone.Do("select lstForum 0", "tap imgRefresh", "type txtTitle Sans texte", "click Envoyer");
                // A title with no text is refused with the blank popup.
                Assert.Contains("[popup blank]", phone.Show());

                phone.Do("click OK", "type txtSubject Le texte", "click Envoyer", "type txtNickName Zoé", "click Valider", "wait 500");
                Assert.Contains("[popup popSubmit]", phone.Show());

                // Registering from the popSubmit shown after the anonymous post also logs in, so
                // accoutid becomes "6".
                phone.Do("click Créer un compte", "type txtEmail zoe@test.info", "type txtPasswor pw", "click S'inscrire", "wait 500");
                Assert.Contains("[popup popAlert]", phone.Show());
                Assert.Equal("6", App.appSettings["accoutid"]);

                // Two backs return to the forum list, where the new thread is at [0].
                phone.Do("back", "back", "wait 500");
                Assert.Contains("[0] Sans texte", phone.Show());
            }
        }
    }
}
