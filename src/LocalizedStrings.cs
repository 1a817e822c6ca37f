using DaltaVel.Resources;

namespace DaltaVel
{
    /// <summary>
    /// Provides access to string resources.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// One shared instance serves every LocalizedStrings object, so bindings all read the same
        /// resources.
        /// </summary>
        private static AppResources _localizedResources = new AppResources();

        public AppResources LocalizedResources { get { return _localizedResources; } }
    }
}
