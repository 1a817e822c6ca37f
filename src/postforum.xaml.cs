/*
 * Forum posting page that sends a title and body to a web endpoint, guiding the user through
 * popups for nickname, login and registration. The persisted "accoutid" setting is the shared
 * state: "test" marks a signed-out guest, and any other value is an account id from login or
 * register. Submit posts at once for an account holder or asks a guest for a nickname first; if
 * the server refuses that name, the user can retry, log in or register. Network calls use a
 * form-posting client whose completion handlers switch popups and update the setting.
 */
namespace DaltaVel
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Microsoft.Phone.Shell;
    using DaltaVel.Resources;
    using System.IO.IsolatedStorage;
    using System.Net.NetworkInformation;
    using System.Text.RegularExpressions;
    using System.Text;

    public partial class postforum : PhoneApplicationPage
    {
        App app = App.Current as App;
        List<Homepageclass.HomeComments> obj_comments = new List<Homepageclass.HomeComments>();
        string id = string.Empty;
        Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        public postforum()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the logout button whenever the stored id is anything but the guest marker "test";
        /// for a guest the button's visibility is left as it was.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (App.appSettings["accoutid"].ToString() != "test")
            {
                btnLogout.Visibility = System.Windows.Visibility.Visible;
            }
        }

        #region back functionality
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            popNickName.IsOpen = false;
            popNickName.IsOpen = false;
            popLogins.IsOpen = false;
            popRigister.IsOpen = false;
        }
        #endregion

        /// <summary>
        /// The nickname is compared untrimmed, so a run of spaces counts as entered.
        /// </summary>
        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            if (txtNickName.Text != "")
            {
                // call the method to the web service to retrive value 
                postforums();
            }
            else {
                MessageBox.Show("Vous devez saisir un pseudo !");
            }
        }
        /// <summary>
        /// Converts the text to UTF-8 bytes and then to Base64, so "ab" (bytes 0x61 0x62) becomes
        /// "YWI="; a null argument makes GetBytes throw.
        /// </summary>
        public static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }
        #region invok user login
        /// <summary>
        /// Posts the login name and the encoded password to the login endpoint; the reply is an
        /// account id on success or "ko" on refusal.
        /// </summary>
        public void userlogin()
        {
            Dictionary<string, object> postParameters = new Dictionary<string, object>();
            postParameters.Add("login", txtUsernamePassword.Text);
            // A fixed two-character prefix is joined to the password before encoding; userregister
            // encodes its password without a prefix.
            string password = Base64Encode("a5" + txtPasswordPassword.Password);
            postParameters.Add("password", password);
            WindowsPhonePostClient.PostClient request = new WindowsPhonePostClient.PostClient(postParameters);
            // The completion handler is attached before DownloadStringAsync starts the request, so
            // the reply has a listener; when e.Error is set, the handler changes nothing.
            request.DownloadStringCompleted += new WindowsPhonePostClient.PostClient.DownloadStringCompletedHandler((sender, e) =>
            {
                if (e.Error == null)
                {
                    string accountid = e.Result;
                    
                    if (accountid != "ko")
                    {
                        // Saving the id makes OnNavigatedTo show the logout button on later visits
                        // and makes postforums take the account branch.
                        App.appSettings["accoutid"] = accountid;
                        App.appSettings.Save();
                        popLogin.IsOpen = false;
                        popNickName.IsOpen = false;
                        popSubmit.IsOpen = false;
                        popLogins.IsOpen = false;
                        btnLogout.Visibility = System.Windows.Visibility.Visible;
                        popSecondsss.IsOpen = true;
                    }
                    else
                    {
                        txtUserName.Text = txtNickName.Text;
                        popLoginFailed.IsOpen = true;
                        popNickName.IsOpen = false;
                    }
                }   

            });
            request.DownloadStringAsync(new Uri("https://www.daltavel.example/win8/login", UriKind.Absolute));
        }
        #endregion

        #region invok post forum
        /// <summary>
        /// Sends the nickname, account id, title and body to the forum endpoint. Both branches
        /// build the same parameters and differ only in how they read the reply: with an account,
        /// any reply without an error opens the confirmation popup; as a guest, the reply text
        /// decides whether the name was refused.
        /// </summary>
        public void postforums()
        {
            if (App.appSettings["accoutid"].ToString() != "test")
            {
                Dictionary<string, object> postParameters = new Dictionary<string, object>();
                postParameters.Add("name", txtNickName.Text);
                postParameters.Add("account_id", App.appSettings["accoutid"].ToString());
                postParameters.Add("title", txtTitle.Text);
                postParameters.Add("content", txtSubject.Text);
                WindowsPhonePostClient.PostClient request = new WindowsPhonePostClient.PostClient(postParameters);
                request.DownloadStringCompleted += new WindowsPhonePostClient.PostClient.DownloadStringCompletedHandler((sender, e) =>
                {
                    if (e.Error == null)
                    {
                        
                        
                        popSecondsss.IsOpen = true;
                        popNickName.IsOpen = false;
                        popLogin.IsOpen = false;
                        popNickName.IsOpen = false;
                        popSubmit.IsOpen = false;


                    }
                });
                request.DownloadStringAsync(new Uri("http://www.daltavel.example/win8/post_forum", UriKind.Absolute));
            }
            else
            {

                Dictionary<string, object> postParameters = new Dictionary<string, object>();
                postParameters.Add("name", txtNickName.Text);
                // For a guest, the account id sent is the literal guest marker "test".
                postParameters.Add("account_id", App.appSettings["accoutid"].ToString());
                postParameters.Add("title", txtTitle.Text);
                postParameters.Add("content", txtSubject.Text);
                WindowsPhonePostClient.PostClient request = new WindowsPhonePostClient.PostClient(postParameters);
                request.DownloadStringCompleted += new WindowsPhonePostClient.PostClient.DownloadStringCompletedHandler((sender, e) =>
                {
                    if (e.Error == null)
                    {
                        string result = e.Result;
                    
                        // An exact, case-sensitive comparison with the server's French refusal
                        // message; any other reply, including a reworded refusal, is treated as a
                        // successful post.
                        if (result == "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.")
                        {
                            // A refused name opens the choice popup, from which btnTrynew_Click
                            // returns to the nickname popup and btnLoginnew_Click opens login.
                            popLogins.IsOpen = true;
                            popNickName.IsOpen = false;
                        }
                        else 
                        { 
                            popSubmit.IsOpen = true;
                            popNickName.IsOpen = false;
                        }
                    }
                });
                request.DownloadStringAsync(new Uri("http://www.daltavel.example/win8/post_forum", UriKind.Absolute));
            }
        }
        #endregion

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {

            popRigister.Visibility = System.Windows.Visibility.Visible;
            txtUserName.Text = txtNickName.Text;
            txtUsernamePassword.Text = txtNickName.Text;
            popRigister.IsOpen = true;
            popNickName.IsOpen = false;
            popSubmit.IsOpen = false;

            txtUserName.Text = txtNickName.Text;
            txtUsernamePassword.Text = txtNickName.Text;
        }


        private void btnTrynew_Click(object sender, RoutedEventArgs e)
        {
            popNickName.IsOpen = true;
            popLogins.IsOpen = false;
        }

        /// <summary>
        /// Opens the login popup with the refused nickname prefilled as the username.
        /// </summary>
        private void btnLoginnew_Click(object sender, RoutedEventArgs e)
        {
            popLogins.IsOpen = false;
            txtUsernamePassword.Text = txtNickName.Text;
            popLogin.IsOpen = true;

        }

        #region cancel register
        private void btnCamcelRegister_Click(object sender, RoutedEventArgs e)
        {
            popRigister.IsOpen = false;
            popLogin.IsOpen = false;
            popLogins.IsOpen = false;
            txtUsernamePassword.Text = txtNickName.Text;
            popNickName.IsOpen = false;
            popSubmit.IsOpen = false;
        }

        #endregion

        /// <summary>
        /// Leaves the page by going back in the navigation stack instead of reopening a popup.
        /// </summary>
        private void btnTryAgain_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }

        #region CancelLoginPopup
        private void btnLoginCancel_Click(object sender, RoutedEventArgs e)
        {

            popLogin.IsOpen = false;
        }
        #endregion

        /// <summary>
        /// Closes the choice popup and then sends the credentials; the reply decides which popup
        /// opens next.
        /// </summary>
        private void btnLoginUser_Click(object sender, RoutedEventArgs e)
        {
            popLogins.IsOpen = false;
            userlogin();
        }

        #region post submit button coding
        /// <summary>
        /// Title and body are trimmed before the emptiness check, so input made only of spaces
        /// opens the blank-field popup. A guest is first asked for a nickname, and the Enter button
        /// in that popup later calls postforums; an account holder posts at once.
        /// </summary>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (txtTitle.Text.Trim() == "" || txtSubject.Text.Trim() == "")
                blank.IsOpen = true;
            else
            {
                if (App.appSettings["accoutid"].ToString() == "test")
                    popNickName.IsOpen = true;
                else
                    postforums();
            }
        }
        #endregion
        #region Register
        /// <summary>
        /// Posts the username, email and encoded password to the register endpoint. A reply equal
        /// to the refusal message leads to the login-choice popup; any other reply without an error
        /// is stored as the new account id, which signs the user in for later posts.
        /// </summary>
        public void userregister()
        {
            Dictionary<string, object> postParameters = new Dictionary<string, object>();
            postParameters.Add("username", txtUserName.Text);
            string password = Base64Encode(txtPasswor.Password);
            postParameters.Add("email", txtEmail.Text);
            postParameters.Add("password",password);
            WindowsPhonePostClient.PostClient request = new WindowsPhonePostClient.PostClient(postParameters);
            request.DownloadStringCompleted += new WindowsPhonePostClient.PostClient.DownloadStringCompletedHandler((sender, e) =>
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
                        popRigister.IsOpen = false;
                        popAlert.IsOpen = true;
                        App.appSettings["accoutid"] = result;
                        App.appSettings.Save();

                    }
                }
            });
            request.DownloadStringAsync(new Uri(" https://www.daltavel.example/win8/register", UriKind.Absolute));
        }


        #endregion

        #region Register
        /// <summary>
        /// The nickname popup closes whatever the email check decides; a matching address starts
        /// registration, and otherwise the invalid-email popup opens.
        /// </summary>
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            popNickName.IsOpen = false;
            if (regex.Match(txtEmail.Text.Trim()).Success)
            {
                userregister();
            }
            else
                popEMail.IsOpen = true;
        }

        #endregion

        private void btnCancelRegister_Click(object sender, RoutedEventArgs e)
        {
            popLogin.IsOpen = false;
            popNickName.IsOpen = false;
            popRigister.IsOpen = false;
        }
        private void popafterlogout_Click(object sender, RoutedEventArgs e)
        {
            App.appSettings["accoutid"] = "test";
            App.appSettings.Save();
            poplogout.IsOpen = false;
            btnLogout.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void btnpopupforblank_Click(object sender, RoutedEventArgs e)
        {
            blank.IsOpen = false;
        }
        #region Logout button journey button
        /// <summary>
        /// Signing out only resets the stored id to the guest marker; no request goes to the
        /// server, and the logout popup then confirms it.
        /// </summary>
        private void btnLogout_Click(object sender, RoutedEventArgs e)
        {
            btnLogout.Visibility = System.Windows.Visibility.Collapsed;
            App.appSettings["accoutid"] = "test";
            App.appSettings.Save();
            poplogout.IsOpen = true;
        }
        #endregion

        #region Popup Second Close
        /// <summary>
        /// The confirmation popup's close button leaves the page by going back.
        /// </summary>
        private void btnCloseSecond_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.GoBack();
        }
        #endregion

        private void btnCLosein_Click(object sender, RoutedEventArgs e)
        {
            popAlert.IsOpen = false;
        }

        private void popValidEmail_Click(object sender, RoutedEventArgs e)
        {
            popEMail.IsOpen = false;
        }

        private void btnFermerloginfailed_Click(object sender, RoutedEventArgs e)
        {
            popLoginFailed.IsOpen = false;
        }
    }
}
