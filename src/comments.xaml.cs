/*
 * Lists the comments of one item and lets the user post a new comment, log in or register, all
 * through popups on the same page. OnNavigatedTo copies the comments for the query id from either
 * app.lst_Home or app.lst_files, depending on whether a pagename was passed, and shows them in
 * reverse of their stored order. The "accoutid" entry in App.appSettings is state shared by every
 * handler: "test" marks a signed-out user, and login, registration and logout overwrite it.
 * Posting, login and registration each send form fields through PostClient and react in the
 * completion callback by opening or closing popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Text.RegularExpressions;
using static DaltaVel.Homepageclass;
using WindowsPhonePostClient;
using System.Text;


namespace DaltaVel
{
    public partial class comments : PhoneApplicationPage
    {
        Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
        string id = string.Empty;
        string pagename = string.Empty;
        App app = Application.Current as App;
        /// <summary>
        /// Reused across navigations to this page and cleared at the start of each OnNavigatedTo,
        /// so comments are not appended twice.
        /// </summary>
        List<HomeComments> obj_comments = new List<HomeComments>();
        public comments()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ac)
            { ac.Message.ToString();
            }
        }

       

        /// <summary>
        /// A signed-in user posts immediately; a signed-out user first gets the nickname popup,
        /// whose Enter button posts.
        /// </summary>
        void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            if(App.appSettings["accoutid"].ToString() != "test")
            {
                postforum();
            }
            else
            {
                popNickName.IsOpen = true;
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                NavigationContext.QueryString.TryGetValue("id", out id);
                // When pagename is missing it is null, which selects the home list below; any
                // value selects the files list.
                NavigationContext.QueryString.TryGetValue("pagename", out pagename);
                obj_comments.Clear();


           

                if (pagename == null)
                {
                    for (int i = 0; i < app.lst_Home.Count(); i++)
                    {
                        if (app.lst_Home[i].Id == id)
                        {

                            // Each comment is copied into a new HomeComments object with its date,
                            // id, name and text.
                            for (int j = 0; j < app.lst_Home[i].Home_comments.Count(); j++)
                            {
                                obj_comments.Add(new HomeComments { Comment_date = app.lst_Home[i].Home_comments[j].Comment_date, Comment_id = app.lst_Home[i].Home_comments[j].Comment_id, Comment_name = app.lst_Home[i].Home_comments[j].Comment_name, Comment_text = app.lst_Home[i].Home_comments[j].Comment_text });


                            }
                        }
                    }

                }

                else
                {
                    for (int i = 0; i < app.lst_files.Count(); i++)
                    {
                        if (app.lst_files[i].Id == id)
                        {

                            for (int j = 0; j < app.lst_files[i].Home_comments.Count(); j++)
                            {
                                obj_comments.Add(new HomeComments { Comment_date = app.lst_files[i].Home_comments[j].Comment_date, Comment_id = app.lst_files[i].Home_comments[j].Comment_id, Comment_name = app.lst_files[i].Home_comments[j].Comment_name, Comment_text = app.lst_files[i].Home_comments[j].Comment_text });


                            }
                        }
                    }

                }


                // A copy is reversed, so obj_comments keeps its order. Stored c1, c2, c3 display
                // as c3, c2, c1.
                var newComments = obj_comments.ToList();
                newComments.Reverse();
                lstForum.ItemsSource = newComments;

                // The logout button is only made visible here, never hidden.
                if (App.appSettings["accoutid"].ToString() != "test")
                {
                    btnLogout.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ac) 
            {
                ac.Message.ToString();
            }
         
        }



        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            popNickName.IsOpen = false;
            popLogins.IsOpen = false;
            popRigister.Visibility = Visibility.Collapsed;
        }


        /// <summary>
        /// Any non-empty nickname is accepted, including one made only of spaces.
        /// </summary>
        void btnEnter_Click(object sender, RoutedEventArgs e)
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
        /// Encodes the text as UTF-8 and then as Base64; "ab" becomes "YWI=".
        /// </summary>
        public static string Base64Encode(
string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);

        }


        /// <summary>
        /// Sends the login name and the encoded password. Any reply other than "ko" is stored as
        /// both the account id and the username, and the pending comment is then posted. A "ko"
        /// reply opens the failed-login popup. If the request errors, nothing changes.
        /// </summary>
        public void userlogin()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("login", txtUsernamePassword.Text);
            // The fixed text "a5" is put before the password and the combined string is
            // Base64-encoded; registration encodes the password without it.
            string password = "a5" + txtPasswordPassword.Password;
            string encodedPassword = Base64Encode(password);
            dic.Add("password", encodedPassword);

            PostClient client = new PostClient(dic);
            client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs e)
            {
                if (e.Error == null)
                {
                    //Get Response value string as referuence
                    string result = e.Result;
                    if (result != "ko")
                    {
                        App.appSettings["accoutid"] = result;
                        App.appSettings.Save();
                        popLogin.IsOpen = false;
                        popNickName.IsOpen = true;
                        popSubmit.IsOpen = false;
                        btnLogout.Visibility = Visibility.Visible;
                        App.appSettings["username"] = result;
                        App.appSettings.Save();
                        // accoutid is already saved at this point, so postforum takes its
                        // signed-in branch.
                        postforum();
                    }
                    else
                    {
                        // On failure the nickname is copied into the registration username box, so
                        // the user can register it from there.
                        txtUserName.Text = txtNickName.Text;
                        popRigister.Visibility = Visibility.Collapsed;
                        popLoginFailed.IsOpen = true;
                        popNickName.IsOpen = false;

                    }


                }
            };
            client.DownloadStringAsync(new Uri("https://www.daltavel.example/win8/login"));
        }

        /// <summary>
        /// Builds an add_comment request for the current id. A signed-in user posts under the
        /// stored username, or under the nickname box when the stored username is "testuser", and
        /// with the stored account id. A signed-out user posts under the nickname with an empty
        /// account id.
        /// </summary>
        public void postforum()
        {

            if (App.appSettings["accoutid"].ToString() != "test")
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("action", "add_comment");
                dic.Add("id", id);
                dic.Add("type", "article");
                if (App.appSettings["username"].ToString() != "testuser")
                {
                    dic.Add("name", App.appSettings["username"].ToString());
                }
                else
                {
                   dic.Add("name", txtNickName.Text);
                }
                if (App.appSettings["accoutid"].ToString() == "test")
                {
                    dic.Add("account_id", string.Empty);
                }
                else
                {
                    dic.Add("account_id", App.appSettings["accoutid"].ToString());
                }
                dic.Add("text", txtComment.Text);
                var client = new PostClient(dic);
                client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs e)
                {
                    if (e.Error == null)
                    {
                        //Get Response value string as referuence
                        string result = e.Result;

                        // Only this exact server reply is treated as a rejected name and opens the
                        // login prompt; any other reply counts as success.
                        if (result == "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.")
                        {
                            popLogins.IsOpen = true;
                            popNickName.IsOpen = false;
                        }
                        else
                        {
                            popNickName.IsOpen = false;
                            // A successful signed-in post opens popSecond, whose close button
                            // navigates back.
                            popSecond.IsOpen = true;
                            popNickName.IsOpen = false;
                            popLogin.IsOpen = false;
                            popRigister.Visibility = Visibility.Collapsed;
                            popLogins.IsOpen = false;
                        }

                    }
                };
                client.DownloadStringAsync(new Uri("https://www.daltavel.example/win8/comment"));

            }

            else
            {
                // Signed-out branch: the nickname box is always used as the name.
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("action", "add_comment");
                dic.Add("id", id);
                dic.Add("type", "article");
                dic.Add("name", txtNickName.Text);
                if (App.appSettings["accoutid"].ToString() == "test")
                {
                    dic.Add("account_id", string.Empty);
                }
                else
                {
                    dic.Add("account_id", App.appSettings["accoutid"]);
                }
                dic.Add("text", txtComment.Text);
                var client = new PostClient(dic);
                client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs e)
                {
                    if (e.Error == null)
                    {
                        //Get Response value string as referuence
                        string result = e.Result;

                        if (result == "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.")
                        {
                            popLogins.IsOpen = true;
                            popNickName.IsOpen = false;
                        }
                        else
                        {

                            // A successful guest post opens popSubmit instead of popSecond.
                            popSubmit.IsOpen = true;
                            popNickName.IsOpen = false;
                        }

                    }
                };
                client.DownloadStringAsync(new Uri("https://www.daltavel.example/win8/comment"));
            }

        }



        /// <summary>
        /// Opens the registration panel and pre-fills both the registration and login username
        /// boxes with the nickname.
        /// </summary>
        void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            popRigister.Visibility = Visibility.Visible;
            popNickName.IsOpen = false;
            popSubmit.IsOpen = false;
          
            txtUserName.Text = txtNickName.Text;
            txtUsernamePassword.Text = txtNickName.Text;
        }

        /// <summary>
        /// Signs the user out by storing "test" and hides the application bar; the catch repeats
        /// the same steps so the sign-out still happens after an exception.
        /// </summary>
        void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            try
            {
                ApplicationBar.IsVisible = false;
                App.appSettings["accoutid"] = "test";
                App.appSettings.Save();
            }
            catch (Exception ai)
            {
                ApplicationBar.IsVisible = false;
                App.appSettings["accoutid"] = "test";
                App.appSettings.Save();
                ai.Message.ToString();
            }
        }

        /// <summary>
        /// Closes the popups and leaves the page.
        /// </summary>
        void btnTryAgain_Click(object sender, RoutedEventArgs e)
        {
            popLogin.IsOpen = false;
            popNickName.IsOpen = false;
            popSubmit.IsOpen = false;

            popRigister.Visibility = Visibility.Collapsed;
            NavigationService.GoBack();
        }

        void btnLoginCancel_Click(object sender, RoutedEventArgs e)
        {
            popLogin.IsOpen = false;
        }

        /// <summary>
        /// Closes the nickname popup before the asynchronous login starts; the callback may reopen
        /// it on success.
        /// </summary>
        void btnLoginUser_Click(object sender, RoutedEventArgs e)
        {
            popNickName.IsOpen = false;
            userlogin();
        }



        /// <summary>
        /// Sends the username, email and Base64-encoded password. A reply other than the
        /// reserved-name text is saved as both account id and username, and popAlert confirms the
        /// registration. Exceptions raised while building or starting the request show a message
        /// only when no network is available.
        /// </summary>
        public void userregister()
        {
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("username", txtUserName.Text);
                string password = txtPasswor.Password;
                string encodedPassword = Base64Encode(password);
                dic.Add("email", txtEmail.Text);
                dic.Add("password", encodedPassword);

                PostClient client = new PostClient(dic);
                client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs e)
                {

                    if (e.Error == null)
                    {
                        //Get Response value string as referuence
                        string result = e.Result;

                        // The same reserved-name reply used by postforum sends the user to the
                        // login prompt and closes the registration panel.
                        if (result == "0 Ce nom d'utilisateur est réservé ou incorrect. Connectez-vous s'il s'agit du votre.")
                        {
                            popLogins.IsOpen = true;
                            popAlert.IsOpen = false;
                            poplogout.IsOpen = false;
                            popNickName.IsOpen = false;
                            popRigister.Visibility = Visibility.Collapsed;

                        }

                        else
                        {
                            App.appSettings["accoutid"] = result;
                            App.appSettings.Save();
                            App.appSettings["username"] = result;
                            App.appSettings.Save();
                            btnCamcelRegister.Click += btnCamcelRegister_Click;
                            popRigister.Visibility = Visibility.Collapsed;
                            popNickName.IsOpen = false;
                            btnLogout.Visibility = Visibility.Visible;
                            // The comment box is cleared after registration, so the comment is not
                            // posted automatically.
                            txtComment.Text = "";
                            popAlert.IsOpen = true;
                        }
                    }


                };
                client.DownloadStringAsync(new Uri(" https://www.daltavel.example/win8/register"));


            }

            catch (Exception ex)
            {

                if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                {
                }
                else
                {
                    MessageBox.Show("Internet Not Availabe", "DaltaVel", MessageBoxButton.OK);

                }

            }
        }

        void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            popNickName.IsOpen = false;
          
            // The trimmed email must match the regex before any request is sent; otherwise the
            // invalid-email popup opens.
            if (regex.Match(txtEmail.Text.Trim()).Success)
            {
                userregister();
            }

            else
            {
                popEMail.IsOpen = true;

            }
        }


        /// <summary>
        /// Hides the registration panel and closes every popup that could lead into it.
        /// </summary>
        void btnCamcelRegister_Click(object sender, RoutedEventArgs e)
        {
            popRigister.Visibility = Visibility.Collapsed;
            popLogin.IsOpen = false;
            popNickName.IsOpen = false;
            popSubmit.IsOpen = false;
        }

        /// <summary>
        /// Returns from the login prompt to the nickname popup to try another name.
        /// </summary>
        void btnTrynew_Click(object sender, RoutedEventArgs e)
        {
            popNickName.IsOpen = true;
            popLogins.IsOpen = false;
        }

        /// <summary>
        /// Opens the login popup with the rejected nickname pre-filled as the login name.
        /// </summary>
        void btnLoginnew_Click(object sender, RoutedEventArgs e)
        {
            popLogin.IsOpen = true;
            txtUsernamePassword.Text = txtNickName.Text;
            popLogins.IsOpen = false;

        }

        /// <summary>
        /// Storing "test" makes the next submit open the nickname popup and sends later posts
        /// through postforum's guest branch.
        /// </summary>
        void btnLogout_Click(object sender, RoutedEventArgs e)
        {
           
            App.appSettings["accoutid"] = "test";
            App.appSettings.Save();
            poplogout.IsOpen = true;
            btnLogout.Visibility = Visibility.Collapsed;

        }

        void popafterregistration_Click(object sender, RoutedEventArgs e)
        {
            popAlert.IsOpen = false;
        }

        void BtnLogoutNew_Click(object sender, RoutedEventArgs e)
        {
            poplogout.IsOpen = false;
        }

        /// <summary>
        /// Closes the post-success popup and returns to the previous page.
        /// </summary>
        void btnCloseSecond_Click(object sender, RoutedEventArgs e)
        {
            popSecond.IsOpen = false;
            NavigationService.GoBack();

        }

        void popValidEmail_Click(object sender, RoutedEventArgs e)
        {
            popEMail.IsOpen = false;
        }

        /// <summary>
        /// Dismisses the failed-login popup without reopening another prompt.
        /// </summary>
        void btnFermerloginfailed_Click(object sender, RoutedEventArgs e)
        {
            popLoginFailed.IsOpen = false;
        }

   
      
    }
}
