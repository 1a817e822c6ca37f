using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using DaltaVel.Resources;

namespace DaltaVel
{
    public partial class App : Application
    {
        /// <summary>
        /// Shared settings store; keys added here persist across launches once Save is called.
        /// </summary>
        public static readonly IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;
        public static PhoneApplicationFrame RootFrame { get; private set; }
        /// <summary>
        /// Filled elsewhere; CinemaDetail looks up films here by Id, so an empty list leaves the
        /// detail page blank.
        /// </summary>
        public ObservableCollection<Cinema.CinemaClass> lst_Cinema = new ObservableCollection<Cinema.CinemaClass>();
        public ObservableCollection<Cinema.Person_Files> lst_Forum = new ObservableCollection<Cinema.Person_Files>();
        public ObservableCollection<Homepageclass.Person> lst_Home = new ObservableCollection<Homepageclass.Person>();
        public ObservableCollection<Homepageclass.Person> lst_files = new ObservableCollection<Homepageclass.Person>();
        /// <summary>
        /// Home items written to home.dat by savehome and replaced by LoadHome at launch.
        /// </summary>
        public List<Homepageclass.Person> data = new List<Homepageclass.Person>();
        /// <summary>
        /// File items written to file.dat by savefiles and replaced by loadfile at launch.
        /// </summary>
        public List<Homepageclass.Person> datafiles = new List<Homepageclass.Person>();
        /// <summary>
        /// Forum items written to forum.dat by saveforum and replaced by LoadForum at launch.
        /// </summary>
        public List<Cinema.Person_Files> dataforum = new List<Cinema.Person_Files>();

public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Language display initialization
            InitializeLanguage();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Disable the application idle detection by setting the UserIdleDetectionMode property of the
                // application's PhoneApplicationService object to Disabled.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            // Any exception here is swallowed, so a failure in one step skips the steps after it
            // without telling the user.
            try
            {
                // Seeds default values only when the key is absent, so values already stored
                // survive later launches.
                if (!App.appSettings.Contains("accoutid"))
                {
                    App.appSettings.Add("accoutid", "test");
                    App.appSettings.Save();
                }
                if (!App.appSettings.Contains("username"))
                {
                    App.appSettings.Add("username", "testuser");
                    App.appSettings.Save();
                }

                //Load and parse stored file
                loadfile();
                // Each loader opens its own file, so the order of the three loads does not matter.
                LoadForum();
                LoadHome();
            }

            catch (Exception ex)
            {
                // The message is read and discarded; the launch continues as if nothing failed.
                ex.Message.ToString();
            }
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // After a tombstone the process starts anew without Launching: read the cached lists back.
            if (!e.IsApplicationInstancePreserved)
            {
                loadfile();
                LoadForum();
                LoadHome();
            }
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // A failed navigation is only reported under a debugger; otherwise it is ignored here.
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // The event is not marked handled, so outside a debugger the runtime's default
            // handling applies.
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        /// <summary>
        /// Writes datafiles to file.dat, replacing any earlier copy because of FileMode.Create.
        /// </summary>
        public void savefiles()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            using (IsolatedStorageFileStream fstream =
                      new IsolatedStorageFileStream("file.dat", System.IO.FileMode.Create, store))  // open the stream for output
            {
                // The serializer type must match the one in loadfile or the cache cannot be read
                // back.
                DataContractSerializer ds = new DataContractSerializer(typeof(List<Homepageclass.Person>));
                ds.WriteObject(fstream, datafiles);
            }
        }

        /// <summary>
        /// Writes dataforum to forum.dat, replacing any earlier copy; Person_Files and its nested
        /// ForumComments list are serialized together.
        /// </summary>
        public void saveforum()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            using (IsolatedStorageFileStream fstream =
                      new IsolatedStorageFileStream("forum.dat", System.IO.FileMode.Create, store))  // open the stream for output
            {
                DataContractSerializer ds = new DataContractSerializer(typeof(List<Cinema.Person_Files>));
                ds.WriteObject(fstream, dataforum);
            }
        }

        /// <summary>
        /// Writes data to home.dat, replacing any earlier copy.
        /// </summary>
        public void savehome()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            using (IsolatedStorageFileStream fstream =
                      new IsolatedStorageFileStream("home.dat", System.IO.FileMode.Create, store))  // open the stream for output
            {
                DataContractSerializer ds = new DataContractSerializer(typeof(List<Homepageclass.Person>));
                ds.WriteObject(fstream, data);
            }
        }

        /// <summary>
        /// Restores datafiles from file.dat; runs at launch and when the app is reactivated after a
        /// tombstone.
        /// </summary>
        private void loadfile()
        {
            // Access the store for the application
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            // OpenOrCreate makes a first run create an empty file instead of throwing.
            using (IsolatedStorageFileStream fstream =
               new IsolatedStorageFileStream("file.dat", System.IO.FileMode.OpenOrCreate, store))
            {
                // A zero-length file means nothing was saved yet, so datafiles keeps its empty
                // initial list.
                if (fstream.Length > 0)
                {
                    try
                    {
                        DataContractSerializer ds =
                           new DataContractSerializer(typeof(List<Homepageclass.Person>));

                        // If the stored root is not this list type, the as-cast leaves datafiles
                        // null.
                        datafiles = ds.ReadObject(fstream) as List<Homepageclass.Person>;

                        Debug.WriteLine("Album Songs data is loaded from IsolatedStorage");
                    }
                    catch (SerializationException)
                    {
                        // Only serialization errors are shown here; other I/O errors reach the
                        // catch in Application_Launching.
                        MessageBox.Show("Error loading Albums data from Isolated Storage!");
                    }
                }
            }
        }

        /// <summary>
        /// Restores dataforum from forum.dat with the same empty-file and error rules as loadfile.
        /// </summary>
        private void LoadForum()
        {
            // Access the store for the application
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            using (IsolatedStorageFileStream fstream =
               new IsolatedStorageFileStream("forum.dat", System.IO.FileMode.OpenOrCreate, store))
            {
                // An empty file leaves dataforum as its empty initial list.
                if (fstream.Length > 0)
                {
                    try
                    {
                        DataContractSerializer ds =
                           new DataContractSerializer(typeof(List<Cinema.Person_Files>));

                        dataforum = ds.ReadObject(fstream) as List<Cinema.Person_Files>;

                        Debug.WriteLine("Album Songs data is loaded from IsolatedStorage");
                    }
                    catch (SerializationException)
                    {
                        MessageBox.Show("Error loading Albums data from Isolated Storage!");
                    }
                }
            }
        }

        /// <summary>
        /// Restores data from home.dat with the same empty-file and error rules as loadfile.
        /// </summary>
        private void LoadHome()
        {
            // Access the store for the application
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();

            using (IsolatedStorageFileStream fstream =
               new IsolatedStorageFileStream("home.dat", System.IO.FileMode.OpenOrCreate, store))
            {
                // An empty file leaves data as its empty initial list.
                if (fstream.Length > 0)
                {
                    try
                    {
                        DataContractSerializer ds =
                           new DataContractSerializer(typeof(List<Homepageclass.Person>));

                        data = ds.ReadObject(fstream) as List<Homepageclass.Person>;

                        Debug.WriteLine("Album Songs data is loaded from IsolatedStorage");
                    }
                    catch (SerializationException)
                    {
                        MessageBox.Show("Error loading Albums data from Isolated Storage!");
                    }
                }
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // The frame becomes the root visual only after its first navigation, keeping the
            // splash screen up until then.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Handle reset requests for clearing the backstack
            RootFrame.Navigated += CheckForResetNavigation;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        /// <summary>
        /// A Reset navigation arms a one-shot handler that clears the back stack on the next
        /// navigation.
        /// </summary>
        private void CheckForResetNavigation(object sender, NavigationEventArgs e)
        {
            // If the app has received a 'reset' navigation, then we need to check
            // on the next navigation to see if the page stack should be reset
            if (e.NavigationMode == NavigationMode.Reset)
                RootFrame.Navigated += ClearBackStackAfterReset;
        }

        /// <summary>
        /// Runs once after a Reset; it unregisters itself before anything else so it fires only
        /// once.
        /// </summary>
        private void ClearBackStackAfterReset(object sender, NavigationEventArgs e)
        {
            // Unregister the event so it doesn't get called again
            RootFrame.Navigated -= ClearBackStackAfterReset;

            // Only clear the stack for 'new' (forward) and 'refresh' navigations
            if (e.NavigationMode != NavigationMode.New && e.NavigationMode != NavigationMode.Refresh)
                return;

            // For UI consistency, clear the entire page stack
            while (RootFrame.RemoveBackEntry() != null)
            {
                // RemoveBackEntry returns null once the stack is empty, which ends the loop.
                ; // do nothing
            }
        }
        #endregion

        // Initialize the app's font and flow direction as defined in its localized resource strings.
        //
        // To ensure that the font of your application is aligned with its supported languages and that the
        // FlowDirection for each of those languages follows its traditional direction, ResourceLanguage
        // and ResourceFlowDirection should be initialized in each resx file to match these values with that
        // file's culture. For example:
        //
        // AppResources.es-ES.resx
        //    ResourceLanguage's value should be "es-ES"
        //    ResourceFlowDirection's value should be "LeftToRight"
        //
        // AppResources.ar-SA.resx
        //     ResourceLanguage's value should be "ar-SA"
        //     ResourceFlowDirection's value should be "RightToLeft"
        //
        // For more info on localizing Windows Phone apps see http://go.microsoft.com/fwlink/?LinkId=262072.
        //
        private void InitializeLanguage()
        {
            try
            {
                // Set the font to match the display language defined by the
                // ResourceLanguage resource string for each supported language.
                //
                // Fall back to the font of the neutral language if the Display
                // language of the phone is not supported.
                //
                // If a compiler error is hit then ResourceLanguage is missing from
                // the resource file.
                RootFrame.Language = XmlLanguage.GetLanguage(AppResources.ResourceLanguage);

                // Set the FlowDirection of all elements under the root frame based
                // on the ResourceFlowDirection resource string for each
                // supported language.
                //
                // If a compiler error is hit then ResourceFlowDirection is missing from
                // the resource file.
                FlowDirection flow = (FlowDirection)Enum.Parse(typeof(FlowDirection), AppResources.ResourceFlowDirection);
                RootFrame.FlowDirection = flow;
            }
            catch
            {
                // If an exception is caught here it is most likely due to either
                // ResourceLangauge not being correctly set to a supported language
                // code or ResourceFlowDirection is set to a value other than LeftToRight
                // or RightToLeft.

                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                // Rethrows so that a bad language or flow-direction resource stops start-up rather
                // than running half-configured.
                throw;
            }
        }
    }
}
