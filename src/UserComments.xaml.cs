/*
 * Shows the comments stored for one forum entry and lets the user post a new one, either under a
 * nickname or after signing in or registering with a remote service. The entry id comes from the
 * navigation query and is reused when posting. Sign-in state lives in App.appSettings under
 * "accoutid": the value "test" marks no account, and any other value is an account id returned by
 * the server. userlogin and userregister save that id, and btnLogout and the app bar button reset
 * it. Each network call is a PostClient whose completion handler opens or closes the page's
 * popups, so the next popup depends on the server reply.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


namespace DaltaVel
{
    public partial class UserComments : PhoneApplicationPage
    {
        /// <summary>
        /// Email check used before registering: letters, digits, underscore, dot or hyphen before
        /// @, then a domain label, then one or more dot suffixes of at least two word characters. A
        /// domain with no suffix, or one ending in a one-character suffix, fails.
        /// </summary>
        private Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        private string id = string.Empty;
        private App app = Application.Current as App;

        public UserComments()
        {
                try
                {
                    InitializeComponent();
                }
                catch (Exception e)
                {
                    
                     e.Message.ToString();
                }
        }
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                List<Cinema.ForumComments> list = new List<Cinema.ForumComments>();

                // Comments of every forum entry whose Id matches are gathered; each author line
                // combines the name with the comment date reparsed and written as day, month, year
                // and time.
                NavigationContext.QueryString.TryGetValue("id", out id);
                for (int i = 0; i < app.lst_Forum.Count(); i++)
                {
                    if (app.lst_Forum[i].Id == id)
                    {
                        for (int kp = 0; kp < app.lst_Forum[i].forum_comments.Count(); kp++)
                        {
                            // DateTime.Parse throws on a date it cannot read, which ends the
                            // method in the catch before the list is bound or the logout button is
                            // shown.
                            list.Add(new Cinema.ForumComments
                            {
                                Comment_name = "Déposé par :  " + app.lst_Forum[i].forum_comments[kp].Comment_name + "  le " + DateTime.Parse(app.lst_Forum[i].forum_comments[kp].comment_date).ToString("dd MM yyyy  HH:mm:ss"),
                                Comment_text = app.lst_Forum[i].forum_comments[kp].Comment_text
                            });
                        }
                    }
                }

                // Reversed so the comments display in the opposite order to the stored list.
                list.Reverse();
                lstForum.ItemsSource = list;
                                
                // The logout button only appears when a real account id is stored; "test" means
                // none.
                if (App.appSettings["accoutid"].ToString() != "test")
                {
                    btnLogout.Visibility = System.Windows.Visibility.Visible;
                }


            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
           
        }
        /// <summary>
        /// Registers an account from the register popup fields, sending the password as Base64 of
        /// its UTF-8 bytes. The reserved-or-incorrect username reply sends the user to popLogins.
        /// Any other reply is stored as the account id, clears the comment box and shows the alert
        /// and the logout button. A failed request changes nothing on screen.
        /// </summary>
        public void userregister()
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("username",txtUserName.Text);
            string encodedPassword = Base64Encode(txtPasswor.Password);
            parameters.Add("email",txtEmail.Text);
            parameters.Add("password",encodedPassword);
            var client = new WindowsPhonePostClient.PostClient(parameters);
            client.DownloadStringCompleted += (sender, e) =>
            {
                
                if (e.Error == null)
                {
                    string result = e.Result;
                    
                    if (result == "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.")
                    {
                        popLogins.IsOpen = true;
                        popAlert.IsOpen = false;
                        popRigister.IsOpen = false;
                        poplogout.IsOpen = false;
                        popNickName.IsOpen = false;
                    }
                    
                    else
                    {
                        popAlert.IsOpen = true;
                        popRigister.IsOpen = false;
                        // The whole reply body becomes the account id, so later posts send it as
                        // account_id.
                        App.appSettings["accoutid"] = result;
                        App.appSettings.Save();
                        txtUserComments.Text = "";

                        btnLogout.Visibility = System.Windows.Visibility.Visible;
                    }

                   

                }

            };
            client.DownloadStringAsync(new Uri(" https://www.citymagazine.example/win8/register"));

        }
        /// <summary>
        /// Encodes the UTF-8 bytes of the text as Base64; for example "ab" becomes "YWI=". A null
        /// argument makes GetBytes throw.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        /// <summary>
        /// Signs in with the login popup fields; the password gets a fixed two-character prefix
        /// before Base64 encoding, unlike in userregister.
        /// </summary>
        public void userlogin()
        {
            var parameters = new Dictionary<string, object>();
            parameters.Add("login", txtUsernamePassword.Text);
            string password = "k9" + txtPasswordPassword.Password;
            string encodedPassword = Base64Encode(password);
            parameters.Add("password", encodedPassword);
           
           
            var client = new WindowsPhonePostClient.PostClient(parameters);
            client.DownloadStringCompleted += (sender, e) =>
            {
                
                if (e.Error == null)
                {
                    string result = e.Result;
                    
                    // Any reply other than "ko" is taken as the account id. It is saved before
                    // postforum runs, so postforum takes its signed-in branch and sends this id.
                    if (result != "ko")
                    {
                        App.appSettings["accoutid"] = result;
                        App.appSettings.Save();
                        
                        popLogin.IsOpen = false;
                        popNickName.IsOpen = true;
                        popSubmit.IsOpen = false;

                        btnLogout.Visibility = System.Windows.Visibility.Visible;

                        postforum();
                    }
                    else
                    {
                        // On failure the nickname is copied into the register username field, so
                        // the register popup starts with it.
                        txtUserName.Text = txtNickName.Text;
                        popLoginFailed.IsOpen = true;
                        popNickName.IsOpen = false;
                    }

                }

            };
            client.DownloadStringAsync(new Uri("https://www.citymagazine.example/win8/login"));

        }

        /// <summary>
        /// Posts txtUserComments as a comment on this entry. With an account stored, the name sent
        /// is the saved username unless it is "testuser", in which case the nickname is used.
        /// Without an account, the nickname is sent with an empty account_id. Both branches send
        /// the reserved-name reply to popLogins; success opens popSecond for account users and
        /// popSubmit for anonymous ones.
        /// </summary>
        public void postforum()
        {
            
            if (App.appSettings["accoutid"].ToString() != "test")
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("action", "add_comment");
                parameters.Add("id", id);
                parameters.Add("type", "article");
                if (App.appSettings["username"].ToString() != "testuser")
                {
                    parameters.Add("name", App.appSettings["username"].ToString());
                }
                else
                {
                    parameters.Add("name", txtNickName.Text);
                }
                if (App.appSettings["accoutid"].ToString() == "test")
                {
                    parameters.Add("account_id", "");
                }
                else
                {
                    parameters.Add("account_id", App.appSettings["accoutid"]);
                }
                parameters.Add("text", txtUserComments.Text);
                var client = new WindowsPhonePostClient.PostClient(parameters);
                client.DownloadStringCompleted += (sender, e) =>
                {

                    if (e.Error == null)
                    {
                        string result = e.Result;
                        
                        if (result == "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.")
                        {
                            popLogins.IsOpen = true;

                            popNickName.IsOpen = false;
                        }
                        else
                        {
                            popNickName.IsOpen = false;
                            popLogin.IsOpen = false;
                            popRigister.IsOpen = false;
                            popLogins.IsOpen = false;
                            popSecond.IsOpen = true;
                        }

                    }

                };
                client.DownloadStringAsync(new Uri("http://www.citymagazine.example/win8/comment"));

            }
            else
            {
                var parameters = new Dictionary<string, object>();
                parameters.Add("action", "add_comment");
                parameters.Add("id", id);
                parameters.Add("type", "article");
                parameters.Add("name", txtNickName.Text);
                if (App.appSettings["accoutid"].ToString() == "test")
                {
                    parameters.Add("account_id", "");
                }
                else
                {
                    parameters.Add("account_id", App.appSettings["accoutid"]);
                }
                parameters.Add("text", txtUserComments.Text);
                var client = new WindowsPhonePostClient.PostClient(parameters);
                client.DownloadStringCompleted += (sender, e) =>
                {

                    if (e.Error == null)
                    {
                        string result = e.Result;
                        
                        if (result == "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.")
                        {
                            popLogins.IsOpen = true;

                            popNickName.IsOpen = false;
                        }
                        else
                        {
                            popSubmit.IsOpen = true;
                            popNickName.IsOpen = false;
                        }

                    }

                };
                client.DownloadStringAsync(new Uri("http://www.citymagazine.example/win8/comment"));

            }
        }

        private void btnMainSubmit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
           popLogin.IsOpen = true;
            
        }

        private void btnCancl_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popNickName.IsOpen = false;
            popNickName.IsOpen = false;
            popLogins.IsOpen = false;
            popRigister.IsOpen = false;
        }
        
        /// <summary>
        /// A nickname is required only here; an empty one shows a message and nothing is posted.
        /// </summary>
        private void btnEnter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (txtNickName.Text != "")
            {
                
                postforum();
            }
            else
            {
                MessageBox.Show("Vous devez saisir un pseudo !");
            }
        }

        /// <summary>
        /// Hides the application bar and drops the stored account. The catch repeats the reset, so
        /// the account is cleared even when hiding the bar throws.
        /// </summary>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.ApplicationBar.IsVisible = false;
                App.appSettings["accoutid"] = "test";
                App.appSettings.Save();
            }
            catch (Exception ex)
            {
                this.ApplicationBar.IsVisible = false;

                App.appSettings["accoutid"] = "test";
                App.appSettings.Save();
                ex.Message.ToString();


            }
        }

        /// <summary>
        /// Moves from the post-success popup to registration, prefilling both the register and the
        /// login username fields with the nickname just used.
        /// </summary>
        private void btnLogin_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popRigister.IsOpen = true;
            popRigister.Visibility = System.Windows.Visibility.Visible;
            popSubmit.IsOpen = false;
            txtUserName.Text = txtNickName.Text;
            txtUsernamePassword.Text = txtNickName.Text;
        }

        /// <summary>
        /// Resets the popups to the nickname step and then leaves the page.
        /// </summary>
        private void btnTryAgain_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popLogin.IsOpen = false;
            popNickName.IsOpen = true;
            popSubmit.IsOpen = false;
            popRigister.IsOpen = false;
            NavigationService.GoBack();
        }

        private void btnLoginCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popLogin.IsOpen = false;
        }

        private void btnLoginUser_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            userlogin();
        }

        /// <summary>
        /// Signed-in users post at once; others first enter a nickname in popNickName, whose Enter
        /// button calls postforum.
        /// </summary>
        private void btnSubmit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (App.appSettings["accoutid"].ToString() != "test")
            {
                postforum();
            }
            else
            {
                popNickName.IsOpen = true;
            }
        }

        private void btnArticle_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // id is appended unescaped, so it must be plain query-safe text.
            NavigationService.Navigate(new Uri("/Forumarticle.xaml?id=" + id, UriKind.Relative));
        }

        private void btnCancelRegister_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popRigister.IsOpen = false;
            popLogin.IsOpen = false;
            popNickName.IsOpen = false;
            popSubmit.IsOpen = false;
        }

        /// <summary>
        /// Registration only starts when the trimmed email matches regex; otherwise popEMail
        /// explains the problem and popValidEmail_Click closes it.
        /// </summary>
        private void btnRegister_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popNickName.IsOpen = false;
            if (regex.Match(txtEmail.Text.Trim()).Success)
            {

                userregister();
            }
            else
            {
                popEMail.IsOpen = true;
            }
        }

        private void imgRefresh_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/postforum.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Logging out only resets the stored id to "test"; nothing is sent to the server.
        /// </summary>
        private void btnLogout_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            App.appSettings["accoutid"] = "test";
            App.appSettings.Save();
            poplogout.IsOpen = true;
            btnLogout.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// From the reserved-name popup, this goes back to choosing another nickname.
        /// </summary>
        private void btnTrynew_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popNickName.IsOpen = true;
            popLogins.IsOpen = false;
        }

        /// <summary>
        /// Or signs in with that name, prefilling the login field.
        /// </summary>
        private void btnLoginnew_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            txtUsernamePassword.Text = txtNickName.Text;
            popLogins.IsOpen = false;
            popLogin.IsOpen = true;
            popNickName.IsOpen = false;
        }

        private void btnAlert_Click(object sender, System.Windows.RoutedEventArgs e)
        {
          
            popAlert.IsOpen = false;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            poplogout.IsOpen = false;
        }

        /// <summary>
        /// Closes the post-success popup by leaving the page.
        /// </summary>
        private void btnCloseSecond_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NavigationService.GoBack();
        }

        private void popValidEmail_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popEMail.IsOpen = false;
        }

        private void btnFermerloginfailed_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popLoginFailed.IsOpen = false;
        }
    }
}
